/*
 * Renames the CampaignId column on dbo.InstantLogLines by adding a new column and dropping the old
 * one, and adds the same non-nullable integer CampaignId column to four other log-line tables.
 */
namespace DatabaseLibrary.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class CampaignId_Added : DbMigration
    {
        public override void Up()
        {
            // Adding before dropping means the table has both columns for a moment, but no values
            // are copied from CampaingId into CampaignId.
            AddColumn("dbo.InstantLogLines", "CampaignId", c => c.Int(nullable: false));
            AddColumn("dbo.LcsLoglines", "CampaignId", c => c.Int(nullable: false));
            AddColumn("dbo.ProbeLogLines", "CampaignId", c => c.Int(nullable: false));
            AddColumn("dbo.TrLoglines", "CampaignId", c => c.Int(nullable: false));
            AddColumn("dbo.VoltLoglines", "CampaignId", c => c.Int(nullable: false));
            DropColumn("dbo.InstantLogLines", "CampaingId");
        }
        
        /// <summary>
        /// Undoes Up in reverse order, so the old column returns empty.
        /// </summary>
        public override void Down()
        {
            AddColumn("dbo.InstantLogLines", "CampaingId", c => c.Int(nullable: false));
            DropColumn("dbo.VoltLoglines", "CampaignId");
            DropColumn("dbo.TrLoglines", "CampaignId");
            DropColumn("dbo.ProbeLogLines", "CampaignId");
            DropColumn("dbo.LcsLoglines", "CampaignId");
            DropColumn("dbo.InstantLogLines", "CampaignId");
        }
    }
}
