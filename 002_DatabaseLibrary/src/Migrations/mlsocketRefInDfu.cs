using System.CodeDom.Compiler;
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Infrastructure;
using System.Resources;

namespace DatabaseLibrary.Migrations
{
    [GeneratedCode("EntityFramework.Migrations", "6.4.4")]
    public sealed class mlsocketRefInDfu : DbMigration, IMigrationMetadata
    {
        public override void Up()
        {
            AddColumn("dbo.StatusDfuUpdates", "MyMasterlinkSocketId", c => c.Int(nullable: false));
        }
        
        public override void Down()
        {
            DropColumn("dbo.StatusDfuUpdates", "MyMasterlinkSocketId");
        }
        
        string IMigrationMetadata.Id
        {
            get { return "202203281329221_mlsocketRefInDfu"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }

        readonly ResourceManager Resources = new ResourceManager(typeof(mlsocketRefInDfu));
    }
}
