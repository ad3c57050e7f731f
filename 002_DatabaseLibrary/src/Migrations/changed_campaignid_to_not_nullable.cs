/*
 * Makes CampaignId a required integer in four log-line tables; Down turns it back into a nullable
 * integer, going through the tables in reverse order.
 */
namespace DatabaseLibrary.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class changed_campaignid_to_not_nullable : DbMigration
    {
        public override void Up()
        {
            // The database rejects this change if any existing row still holds a NULL CampaignId,
            // so such rows must be filled first.
            AlterColumn("dbo.LcsLoglines", "CampaignId", c => c.Int(nullable: false));
            AlterColumn("dbo.ProbeLogLines", "CampaignId", c => c.Int(nullable: false));
            AlterColumn("dbo.TrLoglines", "CampaignId", c => c.Int(nullable: false));
            AlterColumn("dbo.VoltLoglines", "CampaignId", c => c.Int(nullable: false));
        }
        
        public override void Down()
        {
            AlterColumn("dbo.VoltLoglines", "CampaignId", c => c.Int());
            AlterColumn("dbo.TrLoglines", "CampaignId", c => c.Int());
            AlterColumn("dbo.ProbeLogLines", "CampaignId", c => c.Int());
            AlterColumn("dbo.LcsLoglines", "CampaignId", c => c.Int());
        }
    }
}
