/*
 * Adds the required Boolean columns EnableAlarmBat, EnableAlarmPower and EnableAlarmTamper to
 * dbo.TrMonitorModules, and Down removes them.
 */
namespace DatabaseLibrary.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class batTampPwr : DbMigration
    {
        public override void Up()
        {
            // Because each column is non-nullable, every existing row must receive a value when it
            // is added.
            AddColumn("dbo.TrMonitorModules", "EnableAlarmBat", c => c.Boolean(nullable: false));
            AddColumn("dbo.TrMonitorModules", "EnableAlarmPower", c => c.Boolean(nullable: false));
            AddColumn("dbo.TrMonitorModules", "EnableAlarmTamper", c => c.Boolean(nullable: false));
        }
        
        public override void Down()
        {
            // Columns are dropped in the reverse of the order Up added them.
            DropColumn("dbo.TrMonitorModules", "EnableAlarmTamper");
            DropColumn("dbo.TrMonitorModules", "EnableAlarmPower");
            DropColumn("dbo.TrMonitorModules", "EnableAlarmBat");
        }
    }
}
