namespace DatabaseLibrary.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.4.4")]
    public sealed class billPipelineOld : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(billPipelineOld));
        
        string IMigrationMetadata.Id
        {
            get { return "202211210917004_billPipelineOld"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
        
        public override void Up()
        {
            AddColumn("dbo.BillEvents", "PipelineNameOld", c => c.String(maxLength: 1024));
        }
        
        public override void Down()
        {
            DropColumn("dbo.BillEvents", "PipelineNameOld");
        }
    }
}
