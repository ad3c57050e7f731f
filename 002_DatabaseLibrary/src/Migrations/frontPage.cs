/*
 * Entity Framework migration that creates the HistoryLatestEvents table and links
 * MasterlinkSockets to it through a nullable HistoryLatestEventId column. It also drops the two
 * socket timestamp columns that EWITimestamp and MsgTimestamp add. Down undoes these steps in
 * reverse order.
 */
namespace DatabaseLibrary.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public sealed partial class frontPage : DbMigration
    {
        public override void Up()
        {
            // HistoryLatestEventId is the auto-numbered primary key, while Id is a separate
            // required int; every other column except hasResultFile accepts null.
            CreateTable(
                    "dbo.HistoryLatestEvents",
                    c => new
                    {
                        HistoryLatestEventId = c.Int(nullable: false, identity: true),
                        Id = c.Int(nullable: false),
                        created = c.DateTime(),
                        message = c.String(maxLength: 256),
                        submitted_at = c.DateTime(),
                        username = c.String(maxLength: 256),
                        hasResultFile = c.Boolean(nullable: false),
                        SetupInfoTime = c.DateTime(),
                        SetupInfoPage = c.String(maxLength: 256),
                        InfoOnMasterlinkAdminRecTime = c.DateTime(),
                        InfoOnMasterlinkAdminPage = c.String(maxLength: 256),
                    })
                .PrimaryKey(t => t.HistoryLatestEventId);
            
            // No foreign key is declared here, so this is a plain nullable int and existing socket
            // rows get null.
            AddColumn("dbo.MasterlinkSockets", "HistoryLatestEventId", c => c.Int());
            DropColumn("dbo.MasterlinkSockets", "EWiCodeAddedInHistTime");
            DropColumn("dbo.MasterlinkSockets", "MsgCodeAddedInHistTime");
        }
        
        public override void Down()
        {
            AddColumn("dbo.MasterlinkSockets", "MsgCodeAddedInHistTime", c => c.DateTime());
            AddColumn("dbo.MasterlinkSockets", "EWiCodeAddedInHistTime", c => c.DateTime());
            DropColumn("dbo.MasterlinkSockets", "HistoryLatestEventId");
            // The table is dropped only after the socket column that refers to it is gone, and the
            // restored timestamp columns come back empty.
            DropTable("dbo.HistoryLatestEvents");
        }
    }
}
