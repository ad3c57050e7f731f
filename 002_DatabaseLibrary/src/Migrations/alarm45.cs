/*
 * Replaces the two Int columns that alarm4 added or retyped with PowerAlarmResetState and
 * PowerAlarmAckState on dbo.TrmSettingPwrIsoAlarms. No values are copied between old and new
 * columns, so stored reset and acknowledge values are lost in either direction.
 */
namespace DatabaseLibrary.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class alarm45 : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.TrmSettingPwrIsoAlarms", "PowerAlarmResetState", c => c.Int(nullable: false));
            AddColumn("dbo.TrmSettingPwrIsoAlarms", "PowerAlarmAckState", c => c.Int(nullable: false));
            DropColumn("dbo.TrmSettingPwrIsoAlarms", "AlarmIsReset");
            DropColumn("dbo.TrmSettingPwrIsoAlarms", "PowerAlarmIsAck");
        }
        
        public override void Down()
        {
            // Re-adds the old columns as Int, the shape alarm4 left them in, so that alarm4's Down
            // still finds the types it expects.
            AddColumn("dbo.TrmSettingPwrIsoAlarms", "PowerAlarmIsAck", c => c.Int(nullable: false));
            AddColumn("dbo.TrmSettingPwrIsoAlarms", "AlarmIsReset", c => c.Int(nullable: false));
            DropColumn("dbo.TrmSettingPwrIsoAlarms", "PowerAlarmAckState");
            DropColumn("dbo.TrmSettingPwrIsoAlarms", "PowerAlarmResetState");
        }
    }
}
