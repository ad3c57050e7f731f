/*
 * Entity Framework migration that adds a nullable MsgCodeAddedInHistTime timestamp to
 * MasterlinkSockets; Down drops it.
 */
namespace DatabaseLibrary.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public sealed partial class MsgTimestamp : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.MasterlinkSockets", "MsgCodeAddedInHistTime", c => c.DateTime());
        }
        
        public override void Down()
        {
            // Dropping the column loses every stored timestamp.
            DropColumn("dbo.MasterlinkSockets", "MsgCodeAddedInHistTime");
        }
    }
}
