namespace DatabaseLibrary.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.4.4")]
    public sealed class TRMHeartBeatAlarm : DbMigration, IMigrationMetadata
    {
        public override void Up()
        {
            AddColumn("dbo.AlarmEmails", "AlertMasterlinkHeartBeat", c => c.Boolean(nullable: false));
        }
        
        public override void Down()
        {
            DropColumn("dbo.AlarmEmails", "AlertMasterlinkHeartBeat");
        }
        
        string IMigrationMetadata.Id
        {
            get { return "202206201315040_TRMHeartBeatAlarm"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
    
        private readonly ResourceManager Resources = new ResourceManager(typeof(TRMHeartBeatAlarm));
    }
}
