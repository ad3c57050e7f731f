/*
 * Entity Framework migration adding a nullable string column ContentConvertedToJsonString to
 * dbo.RawDataUploads; reverting drops the column and its data.
 */
namespace DatabaseLibrary.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class jsonstring : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.RawDataUploads", "ContentConvertedToJsonString", c => c.String());
        }
        
        public override void Down()
        {
            DropColumn("dbo.RawDataUploads", "ContentConvertedToJsonString");
        }
    }
}
