using System;
using System.CodeDom.Compiler;
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Infrastructure;
using System.Resources;

namespace DatabaseLibrary.Migrations
{
    [GeneratedCode("EntityFramework.Migrations", "6.4.4")]
    public sealed class updateIsNeedMicrosErvice : DbMigration, IMigrationMetadata
    {
        public override void Up()
        {
            AddColumn("dbo.MasterlinkSockets", "IsDfuUpdateOngoing", c => c.Boolean(nullable: false));
            AddColumn("dbo.Probes", "MyProcessingState", c => c.Int(nullable: false));
            AddColumn("dbo.DfuUpdateGenerals", "FtpLatestFWVersionPath", c => c.String(maxLength: 255));
            AddColumn("dbo.DfuUpdateGenerals", "FtpTempFWVersion", c => c.String(maxLength: 255));
            AddColumn("dbo.DfuUpdateGenerals", "FtpTempFWVersionPath", c => c.String(maxLength: 255));
            AddColumn("dbo.StatusDfuUpdates", "FwVersionInMlWhenRequestWasDetected", c => c.String(maxLength: 256));
            AddColumn("dbo.StatusDfuUpdates", "CurrentFinalVersionInFtpUpdate", c => c.String(maxLength: 256));
            AddColumn("dbo.StatusDfuUpdates", "CurrentTemporaryVersionInFtpUpdate", c => c.String(maxLength: 256));
            AddColumn("dbo.StatusDfuUpdates", "SessionInfo", c => c.String());
            AddColumn("dbo.TrSensorTags", "MyProcessingState", c => c.Int(nullable: false));
            DropColumn("dbo.StatusDfuUpdates", "CurrentFwVersion");
            DropColumn("dbo.StatusDfuUpdates", "CurrentVersionInFtpUpdate");
        }
        
        public override void Down()
        {
            AddColumn("dbo.StatusDfuUpdates", "CurrentVersionInFtpUpdate", c => c.String(maxLength: 256));
            AddColumn("dbo.StatusDfuUpdates", "CurrentFwVersion", c => c.String(maxLength: 256));
            DropColumn("dbo.TrSensorTags", "MyProcessingState");
            DropColumn("dbo.StatusDfuUpdates", "SessionInfo");
            DropColumn("dbo.StatusDfuUpdates", "CurrentTemporaryVersionInFtpUpdate");
            DropColumn("dbo.StatusDfuUpdates", "CurrentFinalVersionInFtpUpdate");
            DropColumn("dbo.StatusDfuUpdates", "FwVersionInMlWhenRequestWasDetected");
            DropColumn("dbo.DfuUpdateGenerals", "FtpTempFWVersionPath");
            DropColumn("dbo.DfuUpdateGenerals", "FtpTempFWVersion");
            DropColumn("dbo.DfuUpdateGenerals", "FtpLatestFWVersionPath");
            DropColumn("dbo.Probes", "MyProcessingState");
            DropColumn("dbo.MasterlinkSockets", "IsDfuUpdateOngoing");
        }
        
        string IMigrationMetadata.Id
        {
            get { return "202203211220290_updateIsNeedMicrosErvice"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }

        readonly ResourceManager Resources = new ResourceManager(typeof(updateIsNeedMicrosErvice));
    }
}
