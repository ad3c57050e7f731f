/*
 * Adds a group of Eoff structure alarm columns to the CaSensorTagAlarms table, and removes them
 * again on rollback. Entity Framework runs Up when it migrates forward past this migration and
 * Down when it migrates back below it. Down drops exactly the columns that Up added, so the table
 * returns to its earlier shape.
 */
namespace DatabaseLibrary.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class Eoff : DbMigration
    {
        public override void Up()
        {
            // The enabled and reset flags are NOT NULL, so the default of false fills every
            // existing row. Without a default, adding a non-nullable column to a table that
            // already holds rows would fail.
            AddColumn("dbo.CaSensorTagAlarms", "EoffStructureAlarmEnabled", c => c.Boolean(nullable: false, defaultValue: false));
            AddColumn("dbo.CaSensorTagAlarms", "EoffStructureAlarmIsReset", c => c.Boolean(nullable: false, defaultValue: false));
            // The dates, the two thresholds and the comment use the builder's default nullability,
            // so existing rows hold NULL until a value is written.
            AddColumn("dbo.CaSensorTagAlarms", "EoffStructureAlarmIsResetDate", c => c.DateTime());
            AddColumn("dbo.CaSensorTagAlarms", "EoffStructureAlarmEmailDate", c => c.DateTime());
            AddColumn("dbo.CaSensorTagAlarms", "EoffStructureAlarm", c => c.Double());
            AddColumn("dbo.CaSensorTagAlarms", "EoffStructureAlarm1", c => c.Double());
            AddColumn("dbo.CaSensorTagAlarms", "EoffStructureAlarmComment", c => c.String(maxLength: 4000));
        }
        
        public override void Down()
        {
            // The columns are dropped in the reverse order of the adds in Up.
            DropColumn("dbo.CaSensorTagAlarms", "EoffStructureAlarmComment");
            DropColumn("dbo.CaSensorTagAlarms", "EoffStructureAlarm1");
            DropColumn("dbo.CaSensorTagAlarms", "EoffStructureAlarm");
            DropColumn("dbo.CaSensorTagAlarms", "EoffStructureAlarmEmailDate");
            DropColumn("dbo.CaSensorTagAlarms", "EoffStructureAlarmIsResetDate");
            DropColumn("dbo.CaSensorTagAlarms", "EoffStructureAlarmIsReset");
            DropColumn("dbo.CaSensorTagAlarms", "EoffStructureAlarmEnabled");
        }
    }
}
