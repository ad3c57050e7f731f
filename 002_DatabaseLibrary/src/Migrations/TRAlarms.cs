/*
 * Adds a set of alarm-configuration columns to the dbo.TrSensorTagAlarms table in Entity Framework
 * 6 and removes them again on rollback. The migrations runner calls Up when the database moves
 * forward past this migration and Down when it is rolled back to an earlier one. The class is
 * partial, and its other part supplies the migration id and the stored model snapshot through
 * IMigrationMetadata. Seven column families are added: Uac, Edc, EoffStructure, ItrDc, ItrAc,
 * VtrDc and VtrAc. Each family has an enabled flag, a reset flag, a reset date, an email date, one
 * or two double values and a comment, for 48 columns in all.
 */
namespace DatabaseLibrary.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class TRAlarms : DbMigration
    {
        /// <summary>
        /// Every column is added to existing rows, so each one must be either nullable or have a
        /// default. The Boolean flags use nullable: false with defaultValue: false, so existing
        /// rows start out disabled and not reset. The DateTime, Double and String columns are
        /// nullable by default and start as NULL. Uac gets six columns because it has a single
        /// double, UacAlarm, while each of the other six families also gets a second double with
        /// the suffix 1 and so has seven, giving 6 + 6 × 7 = 48 AddColumn calls.
        /// </summary>
        public override void Up()
        {
            // Without defaultValue: false, adding a non-nullable bit column to a table that
            // already has rows would fail. The same applies to every IsReset and Enabled flag
            // below.
            AddColumn("dbo.TrSensorTagAlarms", "UacAlarmEnabled", c => c.Boolean(nullable: false, defaultValue: false));
            AddColumn("dbo.TrSensorTagAlarms", "UacAlarmIsReset", c => c.Boolean(nullable: false, defaultValue: false));
            AddColumn("dbo.TrSensorTagAlarms", "UacAlarmIsResetDate", c => c.DateTime());
            AddColumn("dbo.TrSensorTagAlarms", "UacAlarm", c => c.Double());
            // maxLength: 256 limits the comment length. The column stays nullable because nullable
            // is not set to false.
            AddColumn("dbo.TrSensorTagAlarms", "UacAlarmComment", c => c.String(maxLength: 256));
            AddColumn("dbo.TrSensorTagAlarms", "EdcAlarmEnabled", c => c.Boolean(nullable: false, defaultValue: false));
            AddColumn("dbo.TrSensorTagAlarms", "EdcAlarmIsReset", c => c.Boolean(nullable: false, defaultValue: false));
            AddColumn("dbo.TrSensorTagAlarms", "EdcAlarmIsResetDate", c => c.DateTime());
            AddColumn("dbo.TrSensorTagAlarms", "EdcAlarm", c => c.Double());
            // The second double for this family is stored under the same name with the suffix 1,
            // next to EdcAlarm. Uac has no such second column.
            AddColumn("dbo.TrSensorTagAlarms", "EdcAlarm1", c => c.Double());
            AddColumn("dbo.TrSensorTagAlarms", "EdcAlarmComment", c => c.String(maxLength: 256));
            // The email-date columns for Uac and Edc are added after the Edc value columns. The
            // later families instead add their email date right after their reset date. Down
            // mirrors this order.
            AddColumn("dbo.TrSensorTagAlarms", "UacAlarmEmailDate", c => c.DateTime());
            AddColumn("dbo.TrSensorTagAlarms", "EdcAlarmEmailDate", c => c.DateTime());
            // From this family on, each group of seven columns is added in the same order:
            // Enabled, IsReset, IsResetDate, EmailDate, the value, the value with suffix 1, and
            // Comment.
            AddColumn("dbo.TrSensorTagAlarms", "EoffStructureAlarmEnabled", c => c.Boolean(nullable: false, defaultValue: false));
            AddColumn("dbo.TrSensorTagAlarms", "EoffStructureAlarmIsReset", c => c.Boolean(nullable: false, defaultValue: false));
            AddColumn("dbo.TrSensorTagAlarms", "EoffStructureAlarmIsResetDate", c => c.DateTime());
            AddColumn("dbo.TrSensorTagAlarms", "EoffStructureAlarmEmailDate", c => c.DateTime());
            AddColumn("dbo.TrSensorTagAlarms", "EoffStructureAlarm", c => c.Double());
            AddColumn("dbo.TrSensorTagAlarms", "EoffStructureAlarm1", c => c.Double());
            AddColumn("dbo.TrSensorTagAlarms", "EoffStructureAlarmComment", c => c.String(maxLength: 256));
            AddColumn("dbo.TrSensorTagAlarms", "ItrDcAlarmEnabled", c => c.Boolean(nullable: false, defaultValue: false));
            AddColumn("dbo.TrSensorTagAlarms", "ItrDcAlarmIsReset", c => c.Boolean(nullable: false, defaultValue: false));
            AddColumn("dbo.TrSensorTagAlarms", "ItrDcAlarmIsResetDate", c => c.DateTime());
            AddColumn("dbo.TrSensorTagAlarms", "ItrDcAlarmEmailDate", c => c.DateTime());
            AddColumn("dbo.TrSensorTagAlarms", "ItrDcAlarm", c => c.Double());
            AddColumn("dbo.TrSensorTagAlarms", "ItrDcAlarm1", c => c.Double());
            AddColumn("dbo.TrSensorTagAlarms", "ItrDcAlarmComment", c => c.String(maxLength: 256));
            AddColumn("dbo.TrSensorTagAlarms", "ItrAcAlarmEnabled", c => c.Boolean(nullable: false, defaultValue: false));
            AddColumn("dbo.TrSensorTagAlarms", "ItrAcAlarmIsReset", c => c.Boolean(nullable: false, defaultValue: false));
            AddColumn("dbo.TrSensorTagAlarms", "ItrAcAlarmIsResetDate", c => c.DateTime());
            AddColumn("dbo.TrSensorTagAlarms", "ItrAcAlarmEmailDate", c => c.DateTime());
            AddColumn("dbo.TrSensorTagAlarms", "ItrAcAlarm", c => c.Double());
            AddColumn("dbo.TrSensorTagAlarms", "ItrAcAlarm1", c => c.Double());
            AddColumn("dbo.TrSensorTagAlarms", "ItrAcAlarmComment", c => c.String(maxLength: 256));
            AddColumn("dbo.TrSensorTagAlarms", "VtrDcAlarmEnabled", c => c.Boolean(nullable: false, defaultValue: false));
            AddColumn("dbo.TrSensorTagAlarms", "VtrDcAlarmIsReset", c => c.Boolean(nullable: false, defaultValue: false));
            AddColumn("dbo.TrSensorTagAlarms", "VtrDcAlarmIsResetDate", c => c.DateTime());
            AddColumn("dbo.TrSensorTagAlarms", "VtrDcAlarmEmailDate", c => c.DateTime());
            AddColumn("dbo.TrSensorTagAlarms", "VtrDcAlarm", c => c.Double());
            AddColumn("dbo.TrSensorTagAlarms", "VtrDcAlarm1", c => c.Double());
            AddColumn("dbo.TrSensorTagAlarms", "VtrDcAlarmComment", c => c.String(maxLength: 256));
            AddColumn("dbo.TrSensorTagAlarms", "VtrAcAlarmEnabled", c => c.Boolean(nullable: false, defaultValue: false));
            AddColumn("dbo.TrSensorTagAlarms", "VtrAcAlarmIsReset", c => c.Boolean(nullable: false, defaultValue: false));
            AddColumn("dbo.TrSensorTagAlarms", "VtrAcAlarmIsResetDate", c => c.DateTime());
            AddColumn("dbo.TrSensorTagAlarms", "VtrAcAlarmEmailDate", c => c.DateTime());
            AddColumn("dbo.TrSensorTagAlarms", "VtrAcAlarm", c => c.Double());
            AddColumn("dbo.TrSensorTagAlarms", "VtrAcAlarm1", c => c.Double());
            // This is the last of the 48 columns. Every name added here has a matching DropColumn
            // in Down.
            AddColumn("dbo.TrSensorTagAlarms", "VtrAcAlarmComment", c => c.String(maxLength: 256));
        }
        
        /// <summary>
        /// Down removes exactly the 48 columns that Up adds, in reverse order, so the table returns
        /// to its shape before this migration. Any data in these columns is lost. The reverse order
        /// only mirrors Up, because none of the columns depend on each other. Any column added to
        /// or removed from Up needs the same change here, or a rollback will fail or leave columns
        /// behind.
        /// </summary>
        public override void Down()
        {
            DropColumn("dbo.TrSensorTagAlarms", "VtrAcAlarmComment");
            DropColumn("dbo.TrSensorTagAlarms", "VtrAcAlarm1");
            DropColumn("dbo.TrSensorTagAlarms", "VtrAcAlarm");
            DropColumn("dbo.TrSensorTagAlarms", "VtrAcAlarmEmailDate");
            DropColumn("dbo.TrSensorTagAlarms", "VtrAcAlarmIsResetDate");
            DropColumn("dbo.TrSensorTagAlarms", "VtrAcAlarmIsReset");
            DropColumn("dbo.TrSensorTagAlarms", "VtrAcAlarmEnabled");
            DropColumn("dbo.TrSensorTagAlarms", "VtrDcAlarmComment");
            DropColumn("dbo.TrSensorTagAlarms", "VtrDcAlarm1");
            DropColumn("dbo.TrSensorTagAlarms", "VtrDcAlarm");
            DropColumn("dbo.TrSensorTagAlarms", "VtrDcAlarmEmailDate");
            DropColumn("dbo.TrSensorTagAlarms", "VtrDcAlarmIsResetDate");
            DropColumn("dbo.TrSensorTagAlarms", "VtrDcAlarmIsReset");
            DropColumn("dbo.TrSensorTagAlarms", "VtrDcAlarmEnabled");
            DropColumn("dbo.TrSensorTagAlarms", "ItrAcAlarmComment");
            DropColumn("dbo.TrSensorTagAlarms", "ItrAcAlarm1");
            DropColumn("dbo.TrSensorTagAlarms", "ItrAcAlarm");
            DropColumn("dbo.TrSensorTagAlarms", "ItrAcAlarmEmailDate");
            DropColumn("dbo.TrSensorTagAlarms", "ItrAcAlarmIsResetDate");
            DropColumn("dbo.TrSensorTagAlarms", "ItrAcAlarmIsReset");
            DropColumn("dbo.TrSensorTagAlarms", "ItrAcAlarmEnabled");
            DropColumn("dbo.TrSensorTagAlarms", "ItrDcAlarmComment");
            DropColumn("dbo.TrSensorTagAlarms", "ItrDcAlarm1");
            DropColumn("dbo.TrSensorTagAlarms", "ItrDcAlarm");
            DropColumn("dbo.TrSensorTagAlarms", "ItrDcAlarmEmailDate");
            DropColumn("dbo.TrSensorTagAlarms", "ItrDcAlarmIsResetDate");
            DropColumn("dbo.TrSensorTagAlarms", "ItrDcAlarmIsReset");
            DropColumn("dbo.TrSensorTagAlarms", "ItrDcAlarmEnabled");
            DropColumn("dbo.TrSensorTagAlarms", "EoffStructureAlarmComment");
            DropColumn("dbo.TrSensorTagAlarms", "EoffStructureAlarm1");
            DropColumn("dbo.TrSensorTagAlarms", "EoffStructureAlarm");
            DropColumn("dbo.TrSensorTagAlarms", "EoffStructureAlarmEmailDate");
            DropColumn("dbo.TrSensorTagAlarms", "EoffStructureAlarmIsResetDate");
            DropColumn("dbo.TrSensorTagAlarms", "EoffStructureAlarmIsReset");
            DropColumn("dbo.TrSensorTagAlarms", "EoffStructureAlarmEnabled");
            // These two drops undo the email-date columns that Up adds just after the Edc value
            // columns. They sit here so that the drop order stays the exact reverse of the add
            // order.
            DropColumn("dbo.TrSensorTagAlarms", "EdcAlarmEmailDate");
            DropColumn("dbo.TrSensorTagAlarms", "UacAlarmEmailDate");
            DropColumn("dbo.TrSensorTagAlarms", "EdcAlarmComment");
            DropColumn("dbo.TrSensorTagAlarms", "EdcAlarm1");
            DropColumn("dbo.TrSensorTagAlarms", "EdcAlarm");
            DropColumn("dbo.TrSensorTagAlarms", "EdcAlarmIsResetDate");
            DropColumn("dbo.TrSensorTagAlarms", "EdcAlarmIsReset");
            DropColumn("dbo.TrSensorTagAlarms", "EdcAlarmEnabled");
            DropColumn("dbo.TrSensorTagAlarms", "UacAlarmComment");
            DropColumn("dbo.TrSensorTagAlarms", "UacAlarm");
            DropColumn("dbo.TrSensorTagAlarms", "UacAlarmIsResetDate");
            DropColumn("dbo.TrSensorTagAlarms", "UacAlarmIsReset");
            // The Uac flags were the first columns Up added, so they are the last ones dropped.
            DropColumn("dbo.TrSensorTagAlarms", "UacAlarmEnabled");
        }
    }
}
