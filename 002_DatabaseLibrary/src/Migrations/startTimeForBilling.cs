namespace DatabaseLibrary.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.4.4")]
    public sealed class startTimeForBilling : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(startTimeForBilling));
        
        string IMigrationMetadata.Id
        {
            get { return "202301060822366_startTimeForBilling"; }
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
            AddColumn("dbo.Customers", "StartTimeForInvoicing", c => c.DateTime());
        }
        
        public override void Down()
        {
            DropColumn("dbo.Customers", "StartTimeForInvoicing");
        }
    }
}
