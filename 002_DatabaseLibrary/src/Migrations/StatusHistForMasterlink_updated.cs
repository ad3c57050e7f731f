/*
 * Extends StatusHistForMasterlinks with two numbered pairs of columns, each pair an optional
 * DateTime column plus a required integer column; Down removes all four again.
 */
namespace DatabaseLibrary.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class StatusHistForMasterlink_updated : DbMigration
    {
        public override void Up()
        {
            // Columns ending in 1 and 2 are added in matching order, so the two pairs stay
            // structurally identical.
            AddColumn("dbo.StatusHistForMasterlinks", "ExpectedTimeForNextWakeup1", c => c.DateTime());
            AddColumn("dbo.StatusHistForMasterlinks", "LatReportGoodSleepTimeInMin1", c => c.Int(nullable: false));
            AddColumn("dbo.StatusHistForMasterlinks", "ExpectedTimeForNextWakeup2", c => c.DateTime());
            AddColumn("dbo.StatusHistForMasterlinks", "LatReportGoodSleepTimeInMin2", c => c.Int(nullable: false));
        }
        
        public override void Down()
        {
            // The drops run in the reverse order of the adds in Up.
            DropColumn("dbo.StatusHistForMasterlinks", "LatReportGoodSleepTimeInMin2");
            DropColumn("dbo.StatusHistForMasterlinks", "ExpectedTimeForNextWakeup2");
            DropColumn("dbo.StatusHistForMasterlinks", "LatReportGoodSleepTimeInMin1");
            DropColumn("dbo.StatusHistForMasterlinks", "ExpectedTimeForNextWakeup1");
        }
    }
}
