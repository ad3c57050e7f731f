namespace DatabaseLibrary.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.4.4")]
    public sealed class compress : DbMigration, IMigrationMetadata
    {
        public override void Up()
        {
            AddColumn("dbo.RawDataUploads", "JsonStringCompressed", c => c.Boolean(nullable: false));
        }
        
        public override void Down()
        {
            DropColumn("dbo.RawDataUploads", "JsonStringCompressed");
        }
        
        string IMigrationMetadata.Id
        {
            get { return "202205021138431_compress"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
    
        private readonly ResourceManager Resources = new ResourceManager(typeof(compress));
    }
}
