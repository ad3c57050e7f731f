/*
 * Entity Framework migration that adds a nullable double column EdcDepolStructure to
 * InstantLogLines; Down drops it again, discarding any stored values.
 */
namespace DatabaseLibrary.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public sealed partial class AddColumn_EdcDepolStructure_InstantLoglines : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.InstantLogLines", "EdcDepolStructure", c => c.Double());
        }
        
        public override void Down()
        {
            DropColumn("dbo.InstantLogLines", "EdcDepolStructure");
        }
    }
}
