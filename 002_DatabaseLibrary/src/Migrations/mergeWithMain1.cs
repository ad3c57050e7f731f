/*
 * Creates a socket-status table and a table of per-probe connection records, then adds nullable
 * Latitude and Longitude columns to two existing probe tables; Down undoes each step in reverse
 * order.
 */
namespace DatabaseLibrary.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class mergeWithMain1 : DbMigration
    {
        public override void Up()
        {
            // LastClientDisconnectionTime is required while LastClientConnectionTime may be null,
            // so every row needs a disconnection time even when the connection time is empty.
            CreateTable(
                "dbo.CurrentStatusSocketSrvs",
                c => new
                    {
                        CurrentSocketStatusId = c.Int(nullable: false, identity: true),
                        NumOfSocketClients = c.Int(nullable: false),
                        LastClientConnectionTime = c.DateTime(),
                        LastClientDisconnectionTime = c.DateTime(nullable: false),
                    })
                .PrimaryKey(t => t.CurrentSocketStatusId);
            
            // ProbeId and AdminUserID are required integers with no foreign key declared here;
            // both date columns may be null.
            CreateTable(
                "dbo.EthernetCableComs",
                c => new
                    {
                        EthernetCableComId = c.Int(nullable: false, identity: true),
                        ProbeId = c.Int(nullable: false),
                        IsComPort = c.Boolean(nullable: false),
                        DateStarted = c.DateTime(),
                        DateStopped = c.DateTime(),
                        Username = c.String(maxLength: 127),
                        AdminUserID = c.Int(nullable: false),
                        NetworkInterfaceIpAddress = c.String(maxLength: 1024),
                    })
                .PrimaryKey(t => t.EthernetCableComId);
            
            // The coordinates are nullable doubles, so existing rows keep null positions instead
            // of needing a default.
            AddColumn("dbo.CalculatedDataForProbes", "Latitude", c => c.Double());
            AddColumn("dbo.CalculatedDataForProbes", "Longitude", c => c.Double());
            AddColumn("dbo.ProbeLogLines", "Latitude", c => c.Double());
            AddColumn("dbo.ProbeLogLines", "Longitude", c => c.Double());
        }
        
        public override void Down()
        {
            // The columns are removed before the tables, and any stored coordinates are lost.
            DropColumn("dbo.ProbeLogLines", "Longitude");
            DropColumn("dbo.ProbeLogLines", "Latitude");
            DropColumn("dbo.CalculatedDataForProbes", "Longitude");
            DropColumn("dbo.CalculatedDataForProbes", "Latitude");
            DropTable("dbo.EthernetCableComs");
            DropTable("dbo.CurrentStatusSocketSrvs");
        }
    }
}
