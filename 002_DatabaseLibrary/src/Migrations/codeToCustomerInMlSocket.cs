/*
 * Adds a nullable integer StatusCodeForMsgToUser column to MasterlinkSockets, so existing rows can
 * stay empty; Down drops it.
 */
namespace DatabaseLibrary.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class codeToCustomerInMlSocket : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.MasterlinkSockets", "StatusCodeForMsgToUser", c => c.Int());
        }
        
        public override void Down()
        {
            DropColumn("dbo.MasterlinkSockets", "StatusCodeForMsgToUser");
        }
    }
}
