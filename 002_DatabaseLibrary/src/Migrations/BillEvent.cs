/*
 * Entity Framework code-first migration that creates the BillEvents table in Up and drops it in
 * Down, so applying and then reverting it leaves the schema as it was. The paired metadata class
 * gives the timestamped id that orders it before the migrations that later add columns to this
 * table.
 */
namespace DatabaseLibrary.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class BillEvent : DbMigration
    {
        public override void Up()
        {
            // BillEventId is an identity primary key; DcId, TimeStp and Recharge are required, and
            // every other column is nullable, with each string column capped at its given length.
            CreateTable(
                "dbo.BillEvents",
                c => new
                    {
                        BillEventId = c.Int(nullable: false, identity: true),
                        DcId = c.Int(nullable: false),
                        TimeStp = c.DateTime(nullable: false),
                        Recharge = c.Int(nullable: false),
                        qrCodeData = c.String(maxLength: 255),
                        ProcessState = c.Int(),
                        ExternalSysEvent = c.String(maxLength: 255),
                        MyTransId = c.Int(),
                        BillNo = c.String(maxLength: 128),
                        FreeText = c.String(maxLength: 1024),
                        BillToAddress = c.String(maxLength: 1024),
                        ShipToAddress = c.String(maxLength: 1024),
                        ExternalSysResponse = c.Int(),
                        MqttPublish = c.Int(),
                    })
                .PrimaryKey(t => t.BillEventId);
            
        }
        
        public override void Down()
        {
            // Dropping the table deletes every stored bill event.
            DropTable("dbo.BillEvents");
        }
    }
}
