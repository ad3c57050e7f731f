/*
 * Adds four columns to dbo.TrMonitorModules for the time data was last stored and the last
 * reported sensor tag and component type. Down drops them in reverse order.
 */
namespace DatabaseLibrary.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class latestloggerdatra : DbMigration
    {
        public override void Up()
        {
            // Nullable, so existing rows have no stored time until one is written.
            AddColumn("dbo.TrMonitorModules", "TimeWhereDataLastWasStored", c => c.DateTime());
            // The tag id and component type are non-nullable integers, unlike the nullable time
            // and name columns.
            AddColumn("dbo.TrMonitorModules", "LastReportedSensorTagId", c => c.Int(nullable: false));
            AddColumn("dbo.TrMonitorModules", "LastReportedComponentType", c => c.Int(nullable: false));
            AddColumn("dbo.TrMonitorModules", "LastReportedSensorTagName", c => c.String(maxLength: 512));
        }
        
        public override void Down()
        {
            DropColumn("dbo.TrMonitorModules", "LastReportedSensorTagName");
            DropColumn("dbo.TrMonitorModules", "LastReportedComponentType");
            DropColumn("dbo.TrMonitorModules", "LastReportedSensorTagId");
            DropColumn("dbo.TrMonitorModules", "TimeWhereDataLastWasStored");
        }
    }
}
