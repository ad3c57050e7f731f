namespace DatabaseLibrary.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.4.4")]
    public sealed class StatusHistForMasterlink_Class_1 : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(StatusHistForMasterlink_Class_1));
        
        string IMigrationMetadata.Id
        {
            get { return "202301021440245_StatusHistForMasterlink_Class_1"; }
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
            AddColumn("dbo.MasterlinkSockets", "StatusHistForMasterlinkId", c => c.Int(nullable: false));
            DropColumn("dbo.MasterlinkSockets", "MasterlinkStatusHistId");
        }
        
        public override void Down()
        {
            AddColumn("dbo.MasterlinkSockets", "MasterlinkStatusHistId", c => c.Int(nullable: false));
            DropColumn("dbo.MasterlinkSockets", "StatusHistForMasterlinkId");
        }
    }
}
