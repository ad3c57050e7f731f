/*
 * Extends the IJ sensor schema with one nullable Edc1 value column on the calculated-data table
 * and two alarm groups, Uac and Edc, on the alarm table. Each group has an enabled flag, a reset
 * flag, a reset timestamp, threshold value columns and a comment, the same shape as the Eoff group
 * on CaSensorTagAlarms. Down reverses Up column for column.
 */
namespace DatabaseLibrary.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class ijalarms : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.CalculatedDataForIjSensorTags", "Edc1", c => c.Double());
            // The non-nullable flags default to false, so rows already in IjSensorTagAlarms stay
            // valid when the columns appear.
            AddColumn("dbo.IjSensorTagAlarms", "UacAlarmEnabled", c => c.Boolean(nullable: false, defaultValue: false));
            AddColumn("dbo.IjSensorTagAlarms", "UacAlarmIsReset", c => c.Boolean(nullable: false, defaultValue: false));
            AddColumn("dbo.IjSensorTagAlarms", "UacAlarmIsResetDate", c => c.DateTime());
            // The value, date and comment columns are nullable, so existing rows hold NULL until a
            // value is written.
            AddColumn("dbo.IjSensorTagAlarms", "UacAlarm", c => c.Double());
            AddColumn("dbo.IjSensorTagAlarms", "UacAlarmComment", c => c.String(maxLength: 4000));
            AddColumn("dbo.IjSensorTagAlarms", "EdcAlarmEnabled", c => c.Boolean(nullable: false, defaultValue: false));
            AddColumn("dbo.IjSensorTagAlarms", "EdcAlarmIsReset", c => c.Boolean(nullable: false, defaultValue: false));
            AddColumn("dbo.IjSensorTagAlarms", "EdcAlarmIsResetDate", c => c.DateTime());
            AddColumn("dbo.IjSensorTagAlarms", "EdcAlarm", c => c.Double());
            // Edc gets a second threshold column, while Uac has only the one in UacAlarm.
            AddColumn("dbo.IjSensorTagAlarms", "EdcAlarm1", c => c.Double());
            AddColumn("dbo.IjSensorTagAlarms", "EdcAlarmComment", c => c.String(maxLength: 4000));
            // The email timestamp for the Uac group is added here. The matching EdcAlarmEmailDate
            // column is added by the ijalarms1 migration.
            AddColumn("dbo.IjSensorTagAlarms", "UacAlarmEmailDate", c => c.DateTime());
        }
        
        public override void Down()
        {
            // The drops run in the reverse order of the adds, so Edc1 on the calculated-data table
            // is removed last.
            DropColumn("dbo.IjSensorTagAlarms", "UacAlarmEmailDate");
            DropColumn("dbo.IjSensorTagAlarms", "EdcAlarmComment");
            DropColumn("dbo.IjSensorTagAlarms", "EdcAlarm1");
            DropColumn("dbo.IjSensorTagAlarms", "EdcAlarm");
            DropColumn("dbo.IjSensorTagAlarms", "EdcAlarmIsResetDate");
            DropColumn("dbo.IjSensorTagAlarms", "EdcAlarmIsReset");
            DropColumn("dbo.IjSensorTagAlarms", "EdcAlarmEnabled");
            DropColumn("dbo.IjSensorTagAlarms", "UacAlarmComment");
            DropColumn("dbo.IjSensorTagAlarms", "UacAlarm");
            DropColumn("dbo.IjSensorTagAlarms", "UacAlarmIsResetDate");
            DropColumn("dbo.IjSensorTagAlarms", "UacAlarmIsReset");
            DropColumn("dbo.IjSensorTagAlarms", "UacAlarmEnabled");
            DropColumn("dbo.CalculatedDataForIjSensorTags", "Edc1");
        }
    }
}
