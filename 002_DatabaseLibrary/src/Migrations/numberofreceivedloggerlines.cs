/*
 * Adds a required integer count column to dbo.MasterlinkSockets and two nullable integer count
 * columns to dbo.StatusHistForMasterlinks; Down removes all three.
 */
namespace DatabaseLibrary.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class numberofreceivedloggerlines : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.MasterlinkSockets", "NumberOfReceivedLoggerlines", c => c.Int(nullable: false));
            // Unlike the socket column, these two allow NULL.
            AddColumn("dbo.StatusHistForMasterlinks", "NumberOfReceivedLoggerlines1", c => c.Int());
            AddColumn("dbo.StatusHistForMasterlinks", "NumberOfReceivedLoggerlines2", c => c.Int());
        }
        
        public override void Down()
        {
            // Drops run in the reverse order of the adds in Up.
            DropColumn("dbo.StatusHistForMasterlinks", "NumberOfReceivedLoggerlines2");
            DropColumn("dbo.StatusHistForMasterlinks", "NumberOfReceivedLoggerlines1");
            DropColumn("dbo.MasterlinkSockets", "NumberOfReceivedLoggerlines");
        }
    }
}
