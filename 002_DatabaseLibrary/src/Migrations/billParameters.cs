/*
 * Migration that adds two nullable columns, MyTimeStamp and MyInteger, to BillEvents; Down drops
 * them in reverse order.
 */
namespace DatabaseLibrary.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class billParameters : DbMigration
    {
        public override void Up()
        {
            // Both columns are nullable, so existing rows simply get NULL and no default is
            // needed.
            AddColumn("dbo.BillEvents", "MyTimeStamp", c => c.DateTime());
            AddColumn("dbo.BillEvents", "MyInteger", c => c.Int());
        }
        
        public override void Down()
        {
            DropColumn("dbo.BillEvents", "MyInteger");
            DropColumn("dbo.BillEvents", "MyTimeStamp");
        }
    }
}
