/*
 * Adds seven EdcAlarm columns to dbo.GaSensorTagAlarms on upgrade, and on downgrade drops the same
 * seven columns in the reverse order of their addition.
 */
namespace DatabaseLibrary.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class ijalarms5 : DbMigration
    {
        public override void Up()
        {

            // Both Boolean flags are non-nullable, so existing rows get the default of false. The
            // five columns after them are nullable and stay null on existing rows.
            AddColumn("dbo.GaSensorTagAlarms", "EdcAlarmEnabled", c => c.Boolean(nullable: false, defaultValue: false));
            AddColumn("dbo.GaSensorTagAlarms", "EdcAlarmIsReset", c => c.Boolean(nullable: false, defaultValue: false));
            AddColumn("dbo.GaSensorTagAlarms", "EdcAlarmIsResetDate", c => c.DateTime());
            AddColumn("dbo.GaSensorTagAlarms", "EdcAlarm", c => c.Double());
            AddColumn("dbo.GaSensorTagAlarms", "EdcAlarm1", c => c.Double());
            AddColumn("dbo.GaSensorTagAlarms", "EdcAlarmComment", c => c.String());
            AddColumn("dbo.GaSensorTagAlarms", "EdcAlarmEmailDate", c => c.DateTime());
        }
        
        public override void Down()
        {
            // Each column that Up added is dropped here, starting with the last one added and
            // ending with EdcAlarmEnabled.
            DropColumn("dbo.GaSensorTagAlarms", "EdcAlarmEmailDate");
            DropColumn("dbo.GaSensorTagAlarms", "EdcAlarmComment");
            DropColumn("dbo.GaSensorTagAlarms", "EdcAlarm1");
            DropColumn("dbo.GaSensorTagAlarms", "EdcAlarm");
            DropColumn("dbo.GaSensorTagAlarms", "EdcAlarmIsResetDate");
            DropColumn("dbo.GaSensorTagAlarms", "EdcAlarmIsReset");
            DropColumn("dbo.GaSensorTagAlarms", "EdcAlarmEnabled");
        }
    }
}
