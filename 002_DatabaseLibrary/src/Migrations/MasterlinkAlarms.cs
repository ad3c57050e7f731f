namespace DatabaseLibrary.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.4.4")]
    public sealed class MasterlinkAlarms : DbMigration, IMigrationMetadata
    {
        public override void Up()
        {
            CreateTable(
                "dbo.MasterlinkAlarms",
                c => new
                    {
                        MasterlinkAlarmId = c.Int(nullable: false, identity: true),
                        Location = c.Int(nullable: false),
                        Option = c.Int(nullable: false),
                        MuteTime = c.DateTime(nullable: false),
                    })
                .PrimaryKey(t => t.MasterlinkAlarmId);
            
        }
        
        public override void Down()
        {
            DropTable("dbo.MasterlinkAlarms");
        }
        
        string IMigrationMetadata.Id
        {
            get { return "202206210707357_MasterlinkAlarms"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
    
        private readonly ResourceManager Resources = new ResourceManager(typeof(MasterlinkAlarms));
    }
}
