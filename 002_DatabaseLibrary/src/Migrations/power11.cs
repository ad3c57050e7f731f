/*
 * Changes PowerFiredValue on TrmStatusPwrIsoAlarms from a nullable int to a nullable double and
 * drops ReceivedTime and PowerAlarmIsReset. Down re-adds both as nullable columns without their
 * data.
 */
namespace DatabaseLibrary.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class power11 : DbMigration
    {
        public override void Up()
        {
            AlterColumn("dbo.TrmStatusPwrIsoAlarms", "PowerFiredValue", c => c.Double());
            DropColumn("dbo.TrmStatusPwrIsoAlarms", "ReceivedTime");
            DropColumn("dbo.TrmStatusPwrIsoAlarms", "PowerAlarmIsReset");
        }
        
        public override void Down()
        {
            AddColumn("dbo.TrmStatusPwrIsoAlarms", "PowerAlarmIsReset", c => c.Boolean());
            AddColumn("dbo.TrmStatusPwrIsoAlarms", "ReceivedTime", c => c.DateTime());
            // Converting back to int loses any fractional parts stored while the column was a
            // double.
            AlterColumn("dbo.TrmStatusPwrIsoAlarms", "PowerFiredValue", c => c.Int());
        }
    }
}
