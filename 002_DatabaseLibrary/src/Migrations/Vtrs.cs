/*
 * Adds two nullable double columns, VtrAc and VtrDc, to dbo.TrLoglines, so existing rows get null.
 */
namespace DatabaseLibrary.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class Vtrs : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.TrLoglines", "VtrAc", c => c.Double());
            AddColumn("dbo.TrLoglines", "VtrDc", c => c.Double());
        }
        
        public override void Down()
        {
            // Drops the columns in reverse order.
            DropColumn("dbo.TrLoglines", "VtrDc");
            DropColumn("dbo.TrLoglines", "VtrAc");
        }
    }
}
