/*
 * Adds a required, non-nullable boolean column DoNotUseDstInfo to UserSettings; Down drops it
 * along with any stored values.
 */
namespace DatabaseLibrary.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class merge_With_main : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.UserSettings", "DoNotUseDstInfo", c => c.Boolean(nullable: false));
        }
        
        public override void Down()
        {
            DropColumn("dbo.UserSettings", "DoNotUseDstInfo");
        }
    }
}
