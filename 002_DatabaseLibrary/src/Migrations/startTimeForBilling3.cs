/*
 * Entity Framework migration that adds a CreateBill flag and an optional From/To date range to
 * BillSupervisings. Down drops the three columns in reverse order.
 */
namespace DatabaseLibrary.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class startTimeForBilling3 : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.BillSupervisings", "CreateBill", c => c.Boolean(nullable: false));
            // From and To are nullable, so existing rows start with no date range.
            AddColumn("dbo.BillSupervisings", "From", c => c.DateTime());
            AddColumn("dbo.BillSupervisings", "To", c => c.DateTime());
        }
        
        public override void Down()
        {
            DropColumn("dbo.BillSupervisings", "To");
            DropColumn("dbo.BillSupervisings", "From");
            DropColumn("dbo.BillSupervisings", "CreateBill");
        }
    }
}
