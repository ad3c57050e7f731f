namespace DatabaseLibrary.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.4.4")]
    public sealed class Added_columns_Instantloglines : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(Added_columns_Instantloglines));
        
        string IMigrationMetadata.Id
        {
            get { return "202106040945060_Added_columns_Instantloglines"; }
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
            AddColumn("dbo.InstantLogLines", "Ch1SerialNo", c => c.String());
            AddColumn("dbo.InstantLogLines", "Ch2SerialNo", c => c.String());
        }
        
        public override void Down()
        {
            DropColumn("dbo.InstantLogLines", "Ch2SerialNo");
            DropColumn("dbo.InstantLogLines", "Ch1SerialNo");
        }
    }
}
