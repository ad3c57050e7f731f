/*
 * Evolves the Masterlink schema. Up creates the status message table, adds technical status text
 * columns to sockets and status history, and drops the old Status1 and Status2 columns. Down
 * undoes each of those steps in reverse order.
 */
namespace DatabaseLibrary.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class MasterlinkStatusMessage : DbMigration
    {
        public override void Up()
        {
            // Only the identity key and MasterlinkId are required; every other column here is
            // nullable.
            CreateTable(
                "dbo.MasterlinkStatusMessages",
                c => new
                    {
                        MasterlinkStatusMessageId = c.Int(nullable: false, identity: true),
                        MasterlinkId = c.Int(nullable: false),
                        BomIdent = c.String(maxLength: 150),
                        SeriennummerIdent = c.String(maxLength: 1028),
                        Messagenumber = c.Int(),
                        MessageIdent = c.String(maxLength: 1028),
                        Status = c.Int(),
                        SaveIdent = c.String(maxLength: 1028),
                        SaveTimestamp = c.Int(),
                    })
                .PrimaryKey(t => t.MasterlinkStatusMessageId);
            
            AddColumn("dbo.MasterlinkSockets", "TechnicalStatus", c => c.String());
            // No maxLength is given, so these strings are unbounded, unlike the 512-character
            // Status columns dropped below.
            AddColumn("dbo.StatusHistForMasterlinks", "TechnicalStatus1", c => c.String());
            AddColumn("dbo.StatusHistForMasterlinks", "TechnicalStatus2", c => c.String());
            // Dropping these discards their stored values. Down recreates them as nullable empty
            // columns and does not copy anything back from the technical status columns.
            DropColumn("dbo.StatusHistForMasterlinks", "Status1");
            DropColumn("dbo.StatusHistForMasterlinks", "Status2");
        }
        
        public override void Down()
        {
            AddColumn("dbo.StatusHistForMasterlinks", "Status2", c => c.String(maxLength: 512));
            AddColumn("dbo.StatusHistForMasterlinks", "Status1", c => c.String(maxLength: 512));
            DropColumn("dbo.StatusHistForMasterlinks", "TechnicalStatus2");
            DropColumn("dbo.StatusHistForMasterlinks", "TechnicalStatus1");
            DropColumn("dbo.MasterlinkSockets", "TechnicalStatus");
            DropTable("dbo.MasterlinkStatusMessages");
        }
    }
    
}
