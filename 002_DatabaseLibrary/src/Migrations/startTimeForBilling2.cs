/*
 * Entity Framework migration that removes the link from Customers to BillSupervisings. Up drops
 * the foreign key, then its index, then the column. Down rebuilds them in the opposite order.
 */
namespace DatabaseLibrary.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class startTimeForBilling2 : DbMigration
    {
        public override void Up()
        {
            // The foreign key and the index both depend on BillSupervisingId, so they are removed
            // before the column.
            DropForeignKey("dbo.Customers", "BillSupervisingId", "dbo.BillSupervisings");
            DropIndex("dbo.Customers", new[] { "BillSupervisingId" });
            DropColumn("dbo.Customers", "BillSupervisingId");
        }
        
        public override void Down()
        {
            // The column comes back as a nullable int, so existing customers hold null and old
            // links are not restored.
            AddColumn("dbo.Customers", "BillSupervisingId", c => c.Int());
            CreateIndex("dbo.Customers", "BillSupervisingId");
            AddForeignKey("dbo.Customers", "BillSupervisingId", "dbo.BillSupervisings", "BillSupervisingId");
        }
    }
}
