/*
 * Adds a required integer JsonStringStatus column to dbo.RawDataUploads on Up, and Down drops it
 * again to undo the change.
 */
namespace DatabaseLibrary.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class JsonStringStatus : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.RawDataUploads", "JsonStringStatus", c => c.Int(nullable: false));
        }
        
        public override void Down()
        {
            DropColumn("dbo.RawDataUploads", "JsonStringStatus");
        }
    }
}
