namespace DatabaseLibrary.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.4.4")]
    public sealed class more_Billing : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(more_Billing));
        
        string IMigrationMetadata.Id
        {
            get { return "202212141443228_more_Billing"; }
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
            AddColumn("dbo.BillEvents", "NbOfLoglines", c => c.Int());
            AddColumn("dbo.BillEvents", "NbOfLinesForPeriod", c => c.Int());
            AddColumn("dbo.BillEvents", "NbOfLinesTime", c => c.DateTime());
        }
        
        public override void Down()
        {
            DropColumn("dbo.BillEvents", "NbOfLinesTime");
            DropColumn("dbo.BillEvents", "NbOfLinesForPeriod");
            DropColumn("dbo.BillEvents", "NbOfLoglines");
        }
    }
}
