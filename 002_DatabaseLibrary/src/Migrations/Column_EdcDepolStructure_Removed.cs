/*
 * Migration that removes the nullable double column EdcDepolStructure from InstantLogLines. Down
 * adds the column back, but not the values it held.
 */
namespace DatabaseLibrary.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class Column_EdcDepolStructure_Removed : DbMigration
    {
        public override void Up()
        {
            DropColumn("dbo.InstantLogLines", "EdcDepolStructure");
        }
        
        public override void Down()
        {
            AddColumn("dbo.InstantLogLines", "EdcDepolStructure", c => c.Double());
        }
    }
}
