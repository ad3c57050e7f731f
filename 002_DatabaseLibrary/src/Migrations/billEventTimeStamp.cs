namespace DatabaseLibrary.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.4.4")]
    public sealed class billEventTimeStamp : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(billEventTimeStamp));
        
        string IMigrationMetadata.Id
        {
            get { return "202211240916360_billEventTimeStamp"; }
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
            AddColumn("dbo.BillEvents", "MyTimeStamp2", c => c.DateTime());
        }
        
        public override void Down()
        {
            DropColumn("dbo.BillEvents", "MyTimeStamp2");
        }
    }
}
