/*
 * Changes the reset flag column of dbo.TrmSettingPwrIsoAlarms from Boolean to Int and adds an Int
 * acknowledge column. Down undoes both steps in reverse order.
 */
namespace DatabaseLibrary.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class alarm4 : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.TrmSettingPwrIsoAlarms", "PowerAlarmIsAck", c => c.Int(nullable: false));
            AlterColumn("dbo.TrmSettingPwrIsoAlarms", "AlarmIsReset", c => c.Int(nullable: false));
        }
        
        public override void Down()
        {
            // Puts back the Boolean type the column had before Up ran.
            AlterColumn("dbo.TrmSettingPwrIsoAlarms", "AlarmIsReset", c => c.Boolean(nullable: false));
            DropColumn("dbo.TrmSettingPwrIsoAlarms", "PowerAlarmIsAck");
        }
    }
}
