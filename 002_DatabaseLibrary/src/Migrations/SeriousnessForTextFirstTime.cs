/*
 * Adds a required integer Seriousness column to MasterlinkStatusMessages on upgrade, and removes
 * it with its stored values on downgrade.
 */
namespace DatabaseLibrary.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class SeriousnessForTextFirstTime : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.MasterlinkStatusMessages", "Seriousness", c => c.Int(nullable: false));
        }
        
        public override void Down()
        {
            DropColumn("dbo.MasterlinkStatusMessages", "Seriousness");
        }
    }
}
