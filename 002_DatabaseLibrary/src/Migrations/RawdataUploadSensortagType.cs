/*
 * Adds a MySensorTagType integer column to dbo.RawDataUploads and drops it again on rollback.
 */
namespace DatabaseLibrary.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class RawdataUploadSensortagType : DbMigration
    {
        public override void Up()
        {
            // The column is nullable, so existing upload rows are left without a value and no
            // default is needed.
            AddColumn("dbo.RawDataUploads", "MySensorTagType", c => c.Int(nullable: true));
        }
        
        public override void Down()
        {
            DropColumn("dbo.RawDataUploads", "MySensorTagType");
        }
    }
}
