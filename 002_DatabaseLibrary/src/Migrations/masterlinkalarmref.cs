namespace DatabaseLibrary.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.4.4")]
    public sealed class masterlinkalarmref : DbMigration, IMigrationMetadata
    {
        public override void Up()
        {
            AddColumn("dbo.Masterlinks", "MasterlinkAlarmId", c => c.Int());
            CreateIndex("dbo.Masterlinks", "MasterlinkAlarmId");
            AddForeignKey("dbo.Masterlinks", "MasterlinkAlarmId", "dbo.MasterlinkAlarms", "MasterlinkAlarmId");
        }
        
        public override void Down()
        {
            DropForeignKey("dbo.Masterlinks", "MasterlinkAlarmId", "dbo.MasterlinkAlarms");
            DropIndex("dbo.Masterlinks", new[] { "MasterlinkAlarmId" });
            DropColumn("dbo.Masterlinks", "MasterlinkAlarmId");
        }
        
        string IMigrationMetadata.Id
        {
            get { return "202206210845227_masterlinkalarmref"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
    
        private readonly ResourceManager Resources = new ResourceManager(typeof(masterlinkalarmref));
    }
}
