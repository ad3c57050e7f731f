/*
 * Adds a nullable InfoRelatedToSensor text column, limited to 256 characters, to Probes and ten
 * sensor-tag tables, and drops it from the same eleven tables on rollback. Entity Framework calls
 * Up when the database moves forward past this migration and Down when it moves back below it.
 */
namespace DatabaseLibrary.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class InfoRelatedToSensor : DbMigration
    {
        /// <summary>
        /// No default value is given, so every existing row holds NULL in the new columns after Up
        /// runs.
        /// </summary>
        public override void Up()
        {
            AddColumn("dbo.Probes", "InfoRelatedToSensor", c => c.String(maxLength: 256));
            AddColumn("dbo.CaSensorTags", "InfoRelatedToSensor", c => c.String(maxLength: 256));
            AddColumn("dbo.ErSensorTags", "InfoRelatedToSensor", c => c.String(maxLength: 256));
            AddColumn("dbo.GaSensorTags", "InfoRelatedToSensor", c => c.String(maxLength: 256));
            AddColumn("dbo.IjSensorTags", "InfoRelatedToSensor", c => c.String(maxLength: 256));
            AddColumn("dbo.LcsSensorTags", "InfoRelatedToSensor", c => c.String(maxLength: 256));
            AddColumn("dbo.ReSensorTags", "InfoRelatedToSensor", c => c.String(maxLength: 256));
            AddColumn("dbo.ScSensorTags", "InfoRelatedToSensor", c => c.String(maxLength: 256));
            AddColumn("dbo.TcSensorTags", "InfoRelatedToSensor", c => c.String(maxLength: 256));
            AddColumn("dbo.TrSensorTags", "InfoRelatedToSensor", c => c.String(maxLength: 256));
            AddColumn("dbo.VoltageSensorTags", "InfoRelatedToSensor", c => c.String(maxLength: 256));
        }
        
        /// <summary>
        /// Undoes Up in reverse table order, and any text stored in these columns is lost.
        /// </summary>
        public override void Down()
        {
            // Every table dropped here must match one added in Up, or running Up again would try
            // to add a column that already exists.
            DropColumn("dbo.VoltageSensorTags", "InfoRelatedToSensor");
            DropColumn("dbo.TrSensorTags", "InfoRelatedToSensor");
            DropColumn("dbo.TcSensorTags", "InfoRelatedToSensor");
            DropColumn("dbo.ScSensorTags", "InfoRelatedToSensor");
            DropColumn("dbo.ReSensorTags", "InfoRelatedToSensor");
            DropColumn("dbo.LcsSensorTags", "InfoRelatedToSensor");
            DropColumn("dbo.IjSensorTags", "InfoRelatedToSensor");
            DropColumn("dbo.GaSensorTags", "InfoRelatedToSensor");
            DropColumn("dbo.ErSensorTags", "InfoRelatedToSensor");
            DropColumn("dbo.CaSensorTags", "InfoRelatedToSensor");
            DropColumn("dbo.Probes", "InfoRelatedToSensor");
        }
    }
}
