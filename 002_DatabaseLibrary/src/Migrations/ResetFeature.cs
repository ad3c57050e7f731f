/*
 * Migration that adds three numbered reset schedules to the SystemSettings table, each with a week
 * day, a start hour, a start minute and an enabled flag. Up creates twelve columns and Down drops
 * the same twelve in reverse order. The time parts are nullable integers and each enabled flag is
 * a required boolean, so a schedule slot can exist with no time set.
 */
namespace DatabaseLibrary.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class ResetFeature : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.SystemSettings", "Reset1WeekDay", c => c.Int());
            AddColumn("dbo.SystemSettings", "Reset1StartHour", c => c.Int());
            // The removeMinute migration later drops this column and the matching minute columns
            // of schedules two and three.
            AddColumn("dbo.SystemSettings", "Reset1StartMinute", c => c.Int());
            // The column is non-nullable, so existing SystemSettings rows must receive a value
            // when it is added.
            AddColumn("dbo.SystemSettings", "Reset1Enabled", c => c.Boolean(nullable: false));
            AddColumn("dbo.SystemSettings", "Reset2WeekDay", c => c.Int());
            AddColumn("dbo.SystemSettings", "Reset2StartHour", c => c.Int());
            AddColumn("dbo.SystemSettings", "Reset2StartMinute", c => c.Int());
            AddColumn("dbo.SystemSettings", "Reset2Enabled", c => c.Boolean(nullable: false));
            AddColumn("dbo.SystemSettings", "Reset3WeekDay", c => c.Int());
            AddColumn("dbo.SystemSettings", "Reset3StartHour", c => c.Int());
            AddColumn("dbo.SystemSettings", "Reset3StartMinute", c => c.Int());
            AddColumn("dbo.SystemSettings", "Reset3Enabled", c => c.Boolean(nullable: false));
        }
        
        public override void Down()
        {
            DropColumn("dbo.SystemSettings", "Reset3Enabled");
            DropColumn("dbo.SystemSettings", "Reset3StartMinute");
            DropColumn("dbo.SystemSettings", "Reset3StartHour");
            DropColumn("dbo.SystemSettings", "Reset3WeekDay");
            DropColumn("dbo.SystemSettings", "Reset2Enabled");
            DropColumn("dbo.SystemSettings", "Reset2StartMinute");
            DropColumn("dbo.SystemSettings", "Reset2StartHour");
            DropColumn("dbo.SystemSettings", "Reset2WeekDay");
            DropColumn("dbo.SystemSettings", "Reset1Enabled");
            DropColumn("dbo.SystemSettings", "Reset1StartMinute");
            DropColumn("dbo.SystemSettings", "Reset1StartHour");
            DropColumn("dbo.SystemSettings", "Reset1WeekDay");
        }
    }
}
