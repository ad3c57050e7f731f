namespace DatabaseLibrary.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.4.4")]
    public sealed class empty_210518_1 : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(empty_210518_1));
        
        string IMigrationMetadata.Id
        {
            get { return "202105180726344_empty_210518_1"; }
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
            AddColumn("dbo.VoltageLoggers", "TimeShiftInMinutes", c => c.Int(nullable: false));
            AddColumn("dbo.IclModules", "TimeShiftInMinutes", c => c.Int(nullable: false));
        }
        
        public override void Down()
        {
        }
    }
}
