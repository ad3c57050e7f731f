/*
 * Adds a required integer ColorInWeb column to MasterlinkStatusMessages when applied, and drops it
 * with its data when reverted.
 */
namespace DatabaseLibrary.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class colorInWeb : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.MasterlinkStatusMessages", "ColorInWeb", c => c.Int(nullable: false));
        }
        
        public override void Down()
        {
            DropColumn("dbo.MasterlinkStatusMessages", "ColorInWeb");
        }
    }
}
