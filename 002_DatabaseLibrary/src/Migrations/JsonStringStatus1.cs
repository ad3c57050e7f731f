/*
 * Replaces RawDataUploads column JsonStringStatus with required integer JsonOrContentStringStatus;
 * Down restores the old column and drops the new one.
 */
namespace DatabaseLibrary.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class JsonStringStatus1 : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.RawDataUploads", "JsonOrContentStringStatus", c => c.Int(nullable: false));
            // No data moves between the two columns before this drop.
            DropColumn("dbo.RawDataUploads", "JsonStringStatus");
        }
        
        public override void Down()
        {
            AddColumn("dbo.RawDataUploads", "JsonStringStatus", c => c.Int(nullable: false));
            DropColumn("dbo.RawDataUploads", "JsonOrContentStringStatus");
        }
    }
}
