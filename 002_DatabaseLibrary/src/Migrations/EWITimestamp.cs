/*
 * Entity Framework migration on MasterlinkSockets that adds a nullable EWiCodeAddedInHistTime
 * timestamp and removes the two InfoOnMasterlinkAdmin columns; Down reverses each step.
 */
namespace DatabaseLibrary.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public sealed partial class EWITimestamp : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.MasterlinkSockets", "EWiCodeAddedInHistTime", c => c.DateTime());
            DropColumn("dbo.MasterlinkSockets", "InfoOnMasterlinkAdminPage");
            DropColumn("dbo.MasterlinkSockets", "InfoOnMasterlinkAdminRecTime");
        }
        
        public override void Down()
        {
            AddColumn("dbo.MasterlinkSockets", "InfoOnMasterlinkAdminRecTime", c => c.DateTime());
            // Down recreates the dropped columns empty, so their earlier data is not brought back.
            AddColumn("dbo.MasterlinkSockets", "InfoOnMasterlinkAdminPage", c => c.String(maxLength: 2000));
            DropColumn("dbo.MasterlinkSockets", "EWiCodeAddedInHistTime");
        }
    }
}
