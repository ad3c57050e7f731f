/*
 * Adds two parallel groups of columns, Uac and Edc, to the sensor tag alarm table. Each group
 * holds an enabled flag, a reset flag with its reset date, a numeric alarm value, a comment and an
 * email date, and the Edc group has a second numeric value, EdcAlarm1. Up adds all thirteen
 * columns and Down removes them, so the two must change together. The metadata half of this
 * partial class gives the Id that sets where this step runs among the migrations.
 */
namespace DatabaseLibrary.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class UacAlarm : DbMigration
    {
        public override void Up()
        {
            // The four Enabled and IsReset flags are the only non-nullable columns; every date,
            // number and comment column accepts null.
            AddColumn("dbo.CaSensorTagAlarms", "UacAlarmEnabled", c => c.Boolean(nullable: false));
            AddColumn("dbo.CaSensorTagAlarms", "UacAlarmIsReset", c => c.Boolean(nullable: false));
            AddColumn("dbo.CaSensorTagAlarms", "UacAlarmIsResetDate", c => c.DateTime());
            AddColumn("dbo.CaSensorTagAlarms", "UacAlarm", c => c.Double());
            AddColumn("dbo.CaSensorTagAlarms", "UacAlarmComment", c => c.String());
            AddColumn("dbo.CaSensorTagAlarms", "EdcAlarmEnabled", c => c.Boolean(nullable: false));
            AddColumn("dbo.CaSensorTagAlarms", "EdcAlarmIsReset", c => c.Boolean(nullable: false));
            AddColumn("dbo.CaSensorTagAlarms", "EdcAlarmIsResetDate", c => c.DateTime());
            AddColumn("dbo.CaSensorTagAlarms", "EdcAlarm", c => c.Double());
            AddColumn("dbo.CaSensorTagAlarms", "EdcAlarm1", c => c.Double());
            AddColumn("dbo.CaSensorTagAlarms", "EdcAlarmComment", c => c.String());
            AddColumn("dbo.CaSensorTagAlarms", "UacAlarmEmailDate", c => c.DateTime());
            AddColumn("dbo.CaSensorTagAlarms", "EdcAlarmEmailDate", c => c.DateTime());
        }
        
        public override void Down()
        {
            // Columns are dropped in the reverse of Up's order, and each one matches a column Up
            // added.
            DropColumn("dbo.CaSensorTagAlarms", "EdcAlarmEmailDate");
            DropColumn("dbo.CaSensorTagAlarms", "UacAlarmEmailDate");
            DropColumn("dbo.CaSensorTagAlarms", "EdcAlarmComment");
            DropColumn("dbo.CaSensorTagAlarms", "EdcAlarm1");
            DropColumn("dbo.CaSensorTagAlarms", "EdcAlarm");
            DropColumn("dbo.CaSensorTagAlarms", "EdcAlarmIsResetDate");
            DropColumn("dbo.CaSensorTagAlarms", "EdcAlarmIsReset");
            DropColumn("dbo.CaSensorTagAlarms", "EdcAlarmEnabled");
            DropColumn("dbo.CaSensorTagAlarms", "UacAlarmComment");
            DropColumn("dbo.CaSensorTagAlarms", "UacAlarm");
            DropColumn("dbo.CaSensorTagAlarms", "UacAlarmIsResetDate");
            DropColumn("dbo.CaSensorTagAlarms", "UacAlarmIsReset");
            DropColumn("dbo.CaSensorTagAlarms", "UacAlarmEnabled");
        }
    }
}
