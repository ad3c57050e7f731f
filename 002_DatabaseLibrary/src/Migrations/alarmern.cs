/*
 * Adds nullable DateTime columns to dbo.TrmSettingPwrIsoAlarms next to the reset and acknowledge
 * state columns from alarm45. Down drops them in reverse order.
 */
namespace DatabaseLibrary.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class alarmern : DbMigration
    {
        public override void Up()
        {
            // Because the column is nullable, existing rows hold null and need no default.
            AddColumn("dbo.TrmSettingPwrIsoAlarms", "PowerAlarmResetStateDate", c => c.DateTime());
            AddColumn("dbo.TrmSettingPwrIsoAlarms", "PowerAlarmAckStateDate", c => c.DateTime());
        }
        
        public override void Down()
        {
            DropColumn("dbo.TrmSettingPwrIsoAlarms", "PowerAlarmAckStateDate");
            DropColumn("dbo.TrmSettingPwrIsoAlarms", "PowerAlarmResetStateDate");
        }
    }
}
