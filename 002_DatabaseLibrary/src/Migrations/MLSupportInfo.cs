/*
 * Adds a nullable string SupportInfo column to dbo.Masterlinks; Down drops it, losing any text
 * stored there.
 */
namespace DatabaseLibrary.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class MLSupportInfo : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.Masterlinks", "SupportInfo", c => c.String());
        }
        
        public override void Down()
        {
            DropColumn("dbo.Masterlinks", "SupportInfo");
        }
    }
}
