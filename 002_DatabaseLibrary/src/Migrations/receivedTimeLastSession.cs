/*
 * Adds a nullable ReceivedTimeInLastSession date column to the socket table, so existing rows hold
 * null there, and Down drops it again.
 */
namespace DatabaseLibrary.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class receivedTimeLastSession : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.MasterlinkSockets", "ReceivedTimeInLastSession", c => c.DateTime());
        }
        
        public override void Down()
        {
            DropColumn("dbo.MasterlinkSockets", "ReceivedTimeInLastSession");
        }
    }
}
