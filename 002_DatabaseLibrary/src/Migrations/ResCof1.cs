/*
 * Migration that swaps the nullable double column TempProbe on ProbeLogLines for a nullable double
 * TempCoupon, with Down restoring TempProbe.
 */
namespace DatabaseLibrary.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class ResCof1 : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.ProbeLogLines", "TempCoupon", c => c.Double());
            // Values are not copied between the two columns in either direction.
            DropColumn("dbo.ProbeLogLines", "TempProbe");
        }
        
        public override void Down()
        {
            AddColumn("dbo.ProbeLogLines", "TempProbe", c => c.Double());
            DropColumn("dbo.ProbeLogLines", "TempCoupon");
        }
    }
}
