/*
 * Adds a required integer column and a required Boolean column to dbo.TrMonitorModules, and Down
 * drops them in reverse order.
 */
namespace DatabaseLibrary.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class TRmHw : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.TrMonitorModules", "PwrConvertFactor", c => c.Int(nullable: false));
            AddColumn("dbo.TrMonitorModules", "SecondaryPwrEnabled", c => c.Boolean(nullable: false));
        }
        
        public override void Down()
        {
            DropColumn("dbo.TrMonitorModules", "SecondaryPwrEnabled");
            // PwrConvertFactor is dropped again by batTampPwr1, so that migration must be reverted
            // before this Down runs.
            DropColumn("dbo.TrMonitorModules", "PwrConvertFactor");
        }
    }
}
