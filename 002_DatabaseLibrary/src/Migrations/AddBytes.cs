namespace DatabaseLibrary.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.4.4")]
    public sealed class AddBytes : DbMigration, IMigrationMetadata
    {
        public override void Up()
        {
            AddColumn("dbo.RawDataUploads", "JsonCompressedBytes", c => c.Binary());
        }
        
        public override void Down()
        {
            DropColumn("dbo.RawDataUploads", "JsonCompressedBytes");
        }
        
        string IMigrationMetadata.Id
        {
            get { return "202205030610426_AddBytes"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
    
        private readonly ResourceManager Resources = new ResourceManager(typeof(AddBytes));
    }
}
