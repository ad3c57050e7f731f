/*
 * Entity Framework migration that adds three required cycle columns to CampaignMasterlinks: two
 * integers and one date-time. Down drops them in the reverse order.
 */
namespace DatabaseLibrary.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class Added_Cycle_Columns_CampaignMasterlink : DbMigration
    {
        public override void Up()
        {
            // All three columns are non-nullable, so rows already in the table must get a value
            // when each column is created.
            AddColumn("dbo.CampaignMasterlinks", "ReceivedCycles", c => c.Int(nullable: false));
            AddColumn("dbo.CampaignMasterlinks", "TotalCycles", c => c.Int(nullable: false));
            AddColumn("dbo.CampaignMasterlinks", "CycleTime", c => c.DateTime(nullable: false));
        }
        
        public override void Down()
        {
            DropColumn("dbo.CampaignMasterlinks", "CycleTime");
            DropColumn("dbo.CampaignMasterlinks", "TotalCycles");
            DropColumn("dbo.CampaignMasterlinks", "ReceivedCycles");
        }
    }
}
