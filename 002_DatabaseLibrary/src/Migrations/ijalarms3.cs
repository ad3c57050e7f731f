/*
 * Extends the Ga sensor tables by adding the nullable double Edc1 to
 * dbo.CalculatedDataForGaSensorTags and two alarm groups, Uac and EoffStructure, to
 * dbo.GaSensorTagAlarms. The EoffStructure group repeats the six columns that ijalarms2 gives
 * dbo.IjSensorTagAlarms and adds a comment column. The Id timestamp of this migration sorts after
 * that of ijalarms2, so Entity Framework applies it later and reverts it earlier.
 */
namespace DatabaseLibrary.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class ijalarms3 : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.CalculatedDataForGaSensorTags", "Edc1", c => c.Double());
            // Both alarm groups share one shape: non-nullable enabled and reset flags, nullable
            // dates for the reset and the email, nullable double values, and a comment string.
            // EoffStructure differs only in carrying two doubles.
            AddColumn("dbo.GaSensorTagAlarms", "UacAlarmEnabled", c => c.Boolean(nullable: false));
            AddColumn("dbo.GaSensorTagAlarms", "UacAlarmIsReset", c => c.Boolean(nullable: false));
            AddColumn("dbo.GaSensorTagAlarms", "UacAlarmIsResetDate", c => c.DateTime());
            AddColumn("dbo.GaSensorTagAlarms", "UacAlarm", c => c.Double());
            AddColumn("dbo.GaSensorTagAlarms", "UacAlarmComment", c => c.String());
            AddColumn("dbo.GaSensorTagAlarms", "UacAlarmEmailDate", c => c.DateTime());
            AddColumn("dbo.GaSensorTagAlarms", "EoffStructureAlarmEnabled", c => c.Boolean(nullable: false));
            AddColumn("dbo.GaSensorTagAlarms", "EoffStructureAlarmIsReset", c => c.Boolean(nullable: false));
            AddColumn("dbo.GaSensorTagAlarms", "EoffStructureAlarmIsResetDate", c => c.DateTime());
            AddColumn("dbo.GaSensorTagAlarms", "EoffStructureAlarmEmailDate", c => c.DateTime());
            AddColumn("dbo.GaSensorTagAlarms", "EoffStructureAlarm", c => c.Double());
            AddColumn("dbo.GaSensorTagAlarms", "EoffStructureAlarm1", c => c.Double());
            AddColumn("dbo.GaSensorTagAlarms", "EoffStructureAlarmComment", c => c.String());
        }
        
        /// <summary>
        /// Drops every column that Up adds, in reverse order, ending with Edc1 on the
        /// calculated-data table. Any data held in these columns is lost on rollback.
        /// </summary>
        public override void Down()
        {
            DropColumn("dbo.GaSensorTagAlarms", "EoffStructureAlarmComment");
            DropColumn("dbo.GaSensorTagAlarms", "EoffStructureAlarm1");
            DropColumn("dbo.GaSensorTagAlarms", "EoffStructureAlarm");
            DropColumn("dbo.GaSensorTagAlarms", "EoffStructureAlarmEmailDate");
            DropColumn("dbo.GaSensorTagAlarms", "EoffStructureAlarmIsResetDate");
            DropColumn("dbo.GaSensorTagAlarms", "EoffStructureAlarmIsReset");
            DropColumn("dbo.GaSensorTagAlarms", "EoffStructureAlarmEnabled");
            DropColumn("dbo.GaSensorTagAlarms", "UacAlarmEmailDate");
            DropColumn("dbo.GaSensorTagAlarms", "UacAlarmComment");
            DropColumn("dbo.GaSensorTagAlarms", "UacAlarm");
            DropColumn("dbo.GaSensorTagAlarms", "UacAlarmIsResetDate");
            DropColumn("dbo.GaSensorTagAlarms", "UacAlarmIsReset");
            DropColumn("dbo.GaSensorTagAlarms", "UacAlarmEnabled");
            DropColumn("dbo.CalculatedDataForGaSensorTags", "Edc1");
        }
    }
}
