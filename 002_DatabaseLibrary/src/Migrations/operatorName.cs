/*
 * Entity Framework migration adding three nullable columns to dbo.MasterlinkSockets: OperatorName
 * capped at 256 characters, ReceivedNetStateString with no length cap, and the DateTime
 * DateForNetTypeAndStrength.
 */
namespace DatabaseLibrary.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class operatorName : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.MasterlinkSockets", "OperatorName", c => c.String(maxLength: 256));
            AddColumn("dbo.MasterlinkSockets", "ReceivedNetStateString", c => c.String());
            AddColumn("dbo.MasterlinkSockets", "DateForNetTypeAndStrength", c => c.DateTime());
        }
        
        public override void Down()
        {
            // Down removes the three columns in the reverse of Up's order, losing any values
            // stored in them.
            DropColumn("dbo.MasterlinkSockets", "DateForNetTypeAndStrength");
            DropColumn("dbo.MasterlinkSockets", "ReceivedNetStateString");
            DropColumn("dbo.MasterlinkSockets", "OperatorName");
        }
    }
}
