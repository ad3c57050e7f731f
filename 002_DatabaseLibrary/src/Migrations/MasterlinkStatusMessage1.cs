/*
 * Adds a required integer MyCodeType column to the status message table created by the earlier
 * migration, and Down removes it again.
 */
namespace DatabaseLibrary.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class MasterlinkStatusMessage1 : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.MasterlinkStatusMessages", "MyCodeType", c => c.Int(nullable: false));
        }
        
        public override void Down()
        {
            DropColumn("dbo.MasterlinkStatusMessages", "MyCodeType");
        }
    }
    
}
