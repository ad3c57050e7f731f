/*
 * Adds one nullable EdcAlarmEmailDate column to IjSensorTagAlarms, to match the UacAlarmEmailDate
 * column added by ijalarms. Down drops it again.
 */
namespace DatabaseLibrary.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class ijalarms1 : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.IjSensorTagAlarms", "EdcAlarmEmailDate", c => c.DateTime());
        }
        
        public override void Down()
        {
            DropColumn("dbo.IjSensorTagAlarms", "EdcAlarmEmailDate");
        }
    }
}
