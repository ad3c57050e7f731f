namespace DatabaseLibrary.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.4.4")]
    public sealed class BillEventOld : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(BillEventOld));
        
        string IMigrationMetadata.Id
        {
            get { return "202211151441235_BillEventOld"; }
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
            AddColumn("dbo.BillEvents", "MyLifeCycleStatusOld", c => c.Int());
            AddColumn("dbo.BillEvents", "SubscriptionCategoryOld", c => c.String(maxLength: 128));
        }
        
        public override void Down()
        {
            DropColumn("dbo.BillEvents", "SubscriptionCategoryOld");
            DropColumn("dbo.BillEvents", "MyLifeCycleStatusOld");
        }
    }
}
