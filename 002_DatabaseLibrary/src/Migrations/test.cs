namespace DatabaseLibrary.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.4.4")]
    public sealed class test : DbMigration, IMigrationMetadata
    {
        public override void Up()
        {
            AddColumn("dbo.LcsSensorTags", "MyProcessingState", c => c.Int(nullable: false));
        }
        
        public override void Down()
        {
            DropColumn("dbo.LcsSensorTags", "MyProcessingState");
        }
        
        string IMigrationMetadata.Id
        {
            get { return "202204081130547_test"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
    
        private readonly ResourceManager Resources = new ResourceManager(typeof(test));
    }
}
