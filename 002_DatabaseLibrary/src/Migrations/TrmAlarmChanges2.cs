/*
 * Moves AlarmEmailFrequency and AlarmComment from TrmStatusPwrIsoAlarms to TrmSettingPwrIsoAlarms
 * by adding them to the target table and dropping them from the source. Down does the reverse.
 */
namespace DatabaseLibrary.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class TrmAlarmChanges2 : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.TrmSettingPwrIsoAlarms", "AlarmEmailFrequency", c => c.Int(nullable: false));
            AddColumn("dbo.TrmSettingPwrIsoAlarms", "AlarmComment", c => c.String(maxLength: 512));
            // No statement copies values between the tables, so data in the dropped columns is
            // lost and the new columns start empty.
            DropColumn("dbo.TrmStatusPwrIsoAlarms", "AlarmEmailFrequency");
            DropColumn("dbo.TrmStatusPwrIsoAlarms", "AlarmComment");
        }
        
        public override void Down()
        {
            AddColumn("dbo.TrmStatusPwrIsoAlarms", "AlarmComment", c => c.String(maxLength: 512));
            AddColumn("dbo.TrmStatusPwrIsoAlarms", "AlarmEmailFrequency", c => c.Int(nullable: false));
            DropColumn("dbo.TrmSettingPwrIsoAlarms", "AlarmComment");
            DropColumn("dbo.TrmSettingPwrIsoAlarms", "AlarmEmailFrequency");
        }
    }
}
