namespace DatabaseLibrary.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.4.4")]
    public sealed class latestChanges : DbMigration, IMigrationMetadata
    {
        public override void Up()
        {
            AddColumn("dbo.MasterlinkSessionLogs", "SessionLogCompressed", c => c.Boolean(nullable: false));
            AddColumn("dbo.MasterlinkSessionLogs", "SessionLogCompressedBytes", c => c.Binary());
        }
        
        public override void Down()
        {
            DropColumn("dbo.MasterlinkSessionLogs", "SessionLogCompressedBytes");
            DropColumn("dbo.MasterlinkSessionLogs", "SessionLogCompressed");
        }
        
        string IMigrationMetadata.Id
        {
            get { return "202205030830275_latestChanges"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
    
        private readonly ResourceManager Resources = new ResourceManager(typeof(latestChanges));
    }
}
