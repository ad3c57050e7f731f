namespace DatabaseLibrary.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.4.4")]
    public sealed class voltagesensortag_MyprocessingState : DbMigration, IMigrationMetadata
    {
        public override void Up()
        {
            AddColumn("dbo.VoltageSensorTags", "MyProcessingState", c => c.Int(nullable: false));
        }
        
        public override void Down()
        {
            DropColumn("dbo.VoltageSensorTags", "MyProcessingState");
        }
        
        string IMigrationMetadata.Id
        {
            get { return "202204221124462_voltagesensortag_MyprocessingState"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
    
        private readonly ResourceManager Resources = new ResourceManager(typeof(voltagesensortag_MyprocessingState));
    }
}
