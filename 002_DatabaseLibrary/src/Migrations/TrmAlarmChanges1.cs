/*
 * Replaces the ReceivedPwrIsoValueId column of TrmStatusPwrIsoAlarms with a nullable integer
 * PowerFiredValue column.
 */
namespace DatabaseLibrary.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class TrmAlarmChanges1 : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.TrmStatusPwrIsoAlarms", "PowerFiredValue", c => c.Int());
            DropColumn("dbo.TrmStatusPwrIsoAlarms", "ReceivedPwrIsoValueId");
        }
        
        public override void Down()
        {
            // Re-added as nullable so existing rows need no value, but the dropped values are not
            // restored.
            AddColumn("dbo.TrmStatusPwrIsoAlarms", "ReceivedPwrIsoValueId", c => c.Int());
            DropColumn("dbo.TrmStatusPwrIsoAlarms", "PowerFiredValue");
        }
    }
}
