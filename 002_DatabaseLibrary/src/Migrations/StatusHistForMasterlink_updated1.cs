/*
 * Adds two nullable string columns, StatusFromBeforeThis1 and StatusFromBeforeThis2, to
 * StatusHistForMasterlinks; Down drops them and loses whatever they hold.
 */
namespace DatabaseLibrary.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class StatusHistForMasterlink_updated1 : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.StatusHistForMasterlinks", "StatusFromBeforeThis1", c => c.String());
            AddColumn("dbo.StatusHistForMasterlinks", "StatusFromBeforeThis2", c => c.String());
        }
        
        public override void Down()
        {
            // Columns are removed in the reverse order of Up's adds.
            DropColumn("dbo.StatusHistForMasterlinks", "StatusFromBeforeThis2");
            DropColumn("dbo.StatusHistForMasterlinks", "StatusFromBeforeThis1");
        }
    }
}
