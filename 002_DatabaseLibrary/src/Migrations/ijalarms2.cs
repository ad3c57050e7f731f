/*
 * Adds six nullable and non-nullable EoffStructure alarm columns to dbo.IjSensorTagAlarms when
 * applied, and removes them when reverted. Entity Framework calls Up when the database moves
 * forward past this migration's Id and Down when it is rolled back below it.
 */
namespace DatabaseLibrary.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class ijalarms2 : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.IjSensorTagAlarms", "EoffStructureAlarmEnabled", c => c.Boolean(nullable: false));
            AddColumn("dbo.IjSensorTagAlarms", "EoffStructureAlarmIsReset", c => c.Boolean(nullable: false));
            AddColumn("dbo.IjSensorTagAlarms", "EoffStructureAlarmIsResetDate", c => c.DateTime());
            AddColumn("dbo.IjSensorTagAlarms", "EoffStructureAlarmEmailDate", c => c.DateTime());
            AddColumn("dbo.IjSensorTagAlarms", "EoffStructureAlarm", c => c.Double());
            AddColumn("dbo.IjSensorTagAlarms", "EoffStructureAlarm1", c => c.Double());
        }
        
        /// <summary>
        /// Drops the same six columns in reverse of the order Up adds them, so the table returns to
        /// its earlier shape; any values stored in them are lost.
        /// </summary>
        public override void Down()
        {
            DropColumn("dbo.IjSensorTagAlarms", "EoffStructureAlarm1");
            DropColumn("dbo.IjSensorTagAlarms", "EoffStructureAlarm");
            DropColumn("dbo.IjSensorTagAlarms", "EoffStructureAlarmEmailDate");
            DropColumn("dbo.IjSensorTagAlarms", "EoffStructureAlarmIsResetDate");
            DropColumn("dbo.IjSensorTagAlarms", "EoffStructureAlarmIsReset");
            DropColumn("dbo.IjSensorTagAlarms", "EoffStructureAlarmEnabled");
        }
    }
}
