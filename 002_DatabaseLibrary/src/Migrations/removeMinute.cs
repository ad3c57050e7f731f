/*
 * Migration that drops the start-minute column from each of the three reset schedules in
 * SystemSettings. The week day, start hour and enabled flag stay.
 */
namespace DatabaseLibrary.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class removeMinute : DbMigration
    {
        public override void Up()
        {
            DropColumn("dbo.SystemSettings", "Reset1StartMinute");
            DropColumn("dbo.SystemSettings", "Reset2StartMinute");
            DropColumn("dbo.SystemSettings", "Reset3StartMinute");
        }
        
        public override void Down()
        {
            // The columns come back nullable and empty, because the dropped minute values cannot
            // be recovered.
            AddColumn("dbo.SystemSettings", "Reset3StartMinute", c => c.Int());
            AddColumn("dbo.SystemSettings", "Reset2StartMinute", c => c.Int());
            AddColumn("dbo.SystemSettings", "Reset1StartMinute", c => c.Int());
        }
    }
}
