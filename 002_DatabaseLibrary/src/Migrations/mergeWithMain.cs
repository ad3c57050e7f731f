namespace DatabaseLibrary.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Infrastructure.Annotations;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Builders;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.4.4")]
    public sealed class mergeWithMain : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(mergeWithMain));
        
        string IMigrationMetadata.Id
        {
            get { return "202109020600312_mergeWithMain"; }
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
            AddColumn("dbo.InstantLogLines", "Rshunt", c => c.Double());
            AddColumn("dbo.InstantLogLines", "VoffShunt", c => c.Double());
            AddColumn("dbo.InstantLogLines", "IoffTr", c => c.Double());
            AddColumn("dbo.InstantLogLines", "IcatDc", c => c.Double());
            AddColumn("dbo.InstantLogLines", "VshuntDc", c => c.Double());
            AddColumn("dbo.InstantLogLines", "VshuntAc", c => c.Double());
        }
        
        public override void Down()
        {
            DropColumn("dbo.InstantLogLines", "VshuntAc");
            DropColumn("dbo.InstantLogLines", "VshuntDc");
            DropColumn("dbo.InstantLogLines", "IcatDc");
            DropColumn("dbo.InstantLogLines", "IoffTr");
            DropColumn("dbo.InstantLogLines", "VoffShunt");
            DropColumn("dbo.InstantLogLines", "Rshunt");
        }
    }
}
