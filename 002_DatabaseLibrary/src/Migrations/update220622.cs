namespace DatabaseLibrary.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.4.4")]
    public sealed class update220622 : DbMigration, IMigrationMetadata
    {
        public override void Up()
        {
            DropForeignKey("dbo.Masterlinks", "MasterlinkAlarmId", "dbo.MasterlinkAlarms");
            DropIndex("dbo.Masterlinks", new[] { "MasterlinkAlarmId" });
        }
        
        public override void Down()
        {
            CreateIndex("dbo.Masterlinks", "MasterlinkAlarmId");
            AddForeignKey("dbo.Masterlinks", "MasterlinkAlarmId", "dbo.MasterlinkAlarms", "MasterlinkAlarmId");
        }
        
        string IMigrationMetadata.Id
        {
            get { return "202206220623522_update220622"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
    
        private readonly ResourceManager Resources = new ResourceManager(typeof(update220622));
    }
}
