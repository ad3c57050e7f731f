/*
 * Adds a nullable TimeForUpload date-time column to the PacketsForFwUpdates table, and drops it on
 * rollback.
 */
namespace DatabaseLibrary.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class TimeForUpload : DbMigration
    {
        public override void Up()
        {
            // Being nullable, the column lets existing packet rows remain valid without a default
            // value.
            AddColumn("dbo.PacketsForFwUpdates", "TimeForUpload", c => c.DateTime());
        }
        
        public override void Down()
        {
            DropColumn("dbo.PacketsForFwUpdates", "TimeForUpload");
        }
    }
}
