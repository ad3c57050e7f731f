using System;
using System.CodeDom.Compiler;
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Infrastructure;
using System.Resources;

namespace DatabaseLibrary.Migrations
{
    [GeneratedCode("EntityFramework.Migrations", "6.4.4")]
    public sealed class mlsocketRefInDfu220329 : DbMigration, IMigrationMetadata
    {
        public override void Up()
        {
            AddColumn("dbo.StatusDfuUpdates", "LatestStatusUpdateTime", c => c.DateTime(nullable: false));
            AddColumn("dbo.StatusDfuUpdates", "MyDfuStatusState", c => c.Int(nullable: false));
            AddColumn("dbo.StatusDfuUpdates", "FwVersionForOngoingUpdate", c => c.String(maxLength: 256));
            DropColumn("dbo.StatusDfuUpdates", "LatestStatusUpdate");
            DropColumn("dbo.StatusDfuUpdates", "MyDfuStatus");
        }
        
        public override void Down()
        {
            AddColumn("dbo.StatusDfuUpdates", "MyDfuStatus", c => c.Int(nullable: false));
            AddColumn("dbo.StatusDfuUpdates", "LatestStatusUpdate", c => c.DateTime(nullable: false));
            DropColumn("dbo.StatusDfuUpdates", "FwVersionForOngoingUpdate");
            DropColumn("dbo.StatusDfuUpdates", "MyDfuStatusState");
            DropColumn("dbo.StatusDfuUpdates", "LatestStatusUpdateTime");
        }
        
        string IMigrationMetadata.Id
        {
            get { return "202203290708112_mlsocketRefInDfu220329"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }

        readonly ResourceManager Resources = new ResourceManager(typeof(mlsocketRefInDfu220329));
    }
}
