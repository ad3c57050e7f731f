namespace DatabaseLibrary.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Builders;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.4.4")]
    public sealed class commentFieldEnlargedTo2048_1 : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(commentFieldEnlargedTo2048_1));
        
        string IMigrationMetadata.Id
        {
            get { return "202201310742023_commentFieldEnlargedTo2048_1"; }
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
            AlterColumn("dbo.CaSensorTags", "SensorTagComment", c => c.String(maxLength: 2048));
            AlterColumn("dbo.ErSensorTags", "SensorTagComment", c => c.String(maxLength: 2048));
            AlterColumn("dbo.GaSensorTags", "SensorTagComment", c => c.String(maxLength: 2048));
            AlterColumn("dbo.IjSensorTags", "SensorTagComment", c => c.String(maxLength: 2048));
            AlterColumn("dbo.LcsSensorTags", "SensorTagComment", c => c.String(maxLength: 2048));
            AlterColumn("dbo.ReSensorTags", "SensorTagComment", c => c.String(maxLength: 2048));
            AlterColumn("dbo.ScSensorTags", "SensorTagComment", c => c.String(maxLength: 2048));
            AlterColumn("dbo.TcSensorTags", "SensorTagComment", c => c.String(maxLength: 2048));
            AlterColumn("dbo.TrSensorTags", "SensorTagComment", c => c.String(maxLength: 2048));
            AlterColumn("dbo.VoltageSensorTags", "SensorTagComment", c => c.String(maxLength: 2048));
        }
        
        public override void Down()
        {
            AlterColumn("dbo.VoltageSensorTags", "SensorTagComment", c => c.String(maxLength: 512));
            AlterColumn("dbo.TrSensorTags", "SensorTagComment", c => c.String(maxLength: 512));
            AlterColumn("dbo.TcSensorTags", "SensorTagComment", c => c.String(maxLength: 512));
            AlterColumn("dbo.ScSensorTags", "SensorTagComment", c => c.String(maxLength: 512));
            AlterColumn("dbo.ReSensorTags", "SensorTagComment", c => c.String(maxLength: 512));
            AlterColumn("dbo.LcsSensorTags", "SensorTagComment", c => c.String(maxLength: 512));
            AlterColumn("dbo.IjSensorTags", "SensorTagComment", c => c.String(maxLength: 512));
            AlterColumn("dbo.GaSensorTags", "SensorTagComment", c => c.String(maxLength: 512));
            AlterColumn("dbo.ErSensorTags", "SensorTagComment", c => c.String(maxLength: 512));
            AlterColumn("dbo.CaSensorTags", "SensorTagComment", c => c.String(maxLength: 512));
        }
    }
}
