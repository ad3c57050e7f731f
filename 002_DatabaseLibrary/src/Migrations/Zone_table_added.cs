/*
 * Creates the dbo.Zones table, linking each zone to a customer, and removes it on downgrade, with
 * Down undoing Up's steps in reverse order.
 */
namespace DatabaseLibrary.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class Zone_table_added : DbMigration
    {
        public override void Up()
        {
            // ZoneId is a database-generated identity key; deleting a Customers row cascades to
            // its zones, and an index is built on CustomerId alongside the foreign key.
            CreateTable(
                "dbo.Zones",
                c => new
                    {
                        ZoneId = c.Int(nullable: false, identity: true),
                        CustomerId = c.Int(nullable: false),
                        CreationDate = c.DateTime(nullable: false),
                        CreationTime = c.DateTime(nullable: false),
                        ZoneName = c.String(),
                    })
                .PrimaryKey(t => t.ZoneId)
                .ForeignKey("dbo.Customers", t => t.CustomerId, cascadeDelete: true)
                .Index(t => t.CustomerId);
            
        }
        
        public override void Down()
        {
            // The foreign key and index are dropped before the table, mirroring the order in which
            // Up created them.
            DropForeignKey("dbo.Zones", "CustomerId", "dbo.Customers");
            DropIndex("dbo.Zones", new[] { "CustomerId" });
            DropTable("dbo.Zones");
        }
    }
}
