/*
 * Adds E-off structure values and update flags across the sensor database schema as an Entity
 * Framework 6 code-based migration. Up adds forty columns, and Down drops the same forty in exact
 * reverse order. Applying and then reverting therefore leaves the tables as they were, except that
 * any data written to the new columns is lost. The other half of this partial class supplies the
 * migration metadata: the Id that orders it among migrations, a null Source, and a Target model
 * snapshot read from the class's resources. Any column added or removed here needs a matching
 * change in both Up and Down.
 */
namespace DatabaseLibrary.Migrations
{
    using System;
    using System.Data.Entity.Migrations;

    /// <summary>
    /// Class <c>MergedWithMain</c> models the merged with main database configuration.
    /// </summary>
    public partial class MergedWithMain : DbMigration
    {
        /// <summary>
        /// Inherited upgrade method to update the database.
        /// </summary>
        public override void Up()
        {
            // Each CalculatedDataFor...SensorTags table gets a nullable double EoffStructure
            // paired with a nullable EoffStructureDate. Because both are nullable, existing rows
            // need no value, so the ALTER succeeds on tables that already hold data.
            AddColumn("dbo.CalculatedDataForCaSensorTags", "EoffStructure", c => c.Double());
            AddColumn("dbo.CalculatedDataForCaSensorTags", "EoffStructureDate", c => c.DateTime());
            AddColumn("dbo.CalculatedDataForGaSensorTags", "EoffStructure", c => c.Double());
            AddColumn("dbo.CalculatedDataForGaSensorTags", "EoffStructureDate", c => c.DateTime());
            AddColumn("dbo.CalculatedDataForIjSensorTags", "EoffStructure", c => c.Double());
            AddColumn("dbo.CalculatedDataForIjSensorTags", "EoffStructureDate", c => c.DateTime());
            AddColumn("dbo.CalculatedDataForLcsSensorTags", "EoffStructure", c => c.Double());
            AddColumn("dbo.CalculatedDataForLcsSensorTags", "EoffStructureDate", c => c.DateTime());
            AddColumn("dbo.CalculatedDataForTrSensorTags", "EoffStructure", c => c.Double());
            AddColumn("dbo.CalculatedDataForTrSensorTags", "EoffStructureDate", c => c.DateTime());
            AddColumn("dbo.CalculatedDataForVoltSensorTags", "EoffStructure", c => c.Double());
            AddColumn("dbo.CalculatedDataForVoltSensorTags", "EoffStructureDate", c => c.DateTime());
            // Each per-type logline table gets EoffStructure plus a nullable UpdateDone flag.
            // Null, false and true are all storable, so code reading the flag has to handle null
            // separately from false.
            AddColumn("dbo.CaLoglines", "EoffStructure", c => c.Double());
            AddColumn("dbo.CaLoglines", "UpdateDone", c => c.Boolean());
            // A non-nullable column cannot be added to a table that already has rows unless a
            // default is given. Here defaultValue false fills every existing probe row.
            AddColumn("dbo.Probes", "IsEOffStructurePotentialDataAvailable", c => c.Boolean(nullable: false, defaultValue: false));
            // Three nullable strings capped at 128 characters, each with a database default of
            // "Disabled" that inserts omitting the column receive.
            AddColumn("dbo.KeyDataViews", "EoffStructureVmax", c => c.String(maxLength: 128, defaultValue: "Disabled"));
            AddColumn("dbo.KeyDataViews", "EoffStructureVmin", c => c.String(maxLength: 128, defaultValue: "Disabled"));
            AddColumn("dbo.KeyDataViews", "EoffStructureVavg", c => c.String(maxLength: 128, defaultValue: "Disabled"));
            // The same non-null, default-false availability flag repeats on every sensor tag table
            // below, including ErSensorTags, ReSensorTags, ScSensorTags and TcSensorTags. Unlike
            // the log and calculated-data tables, the sensor tag tables get no value column in
            // this migration.
            AddColumn("dbo.CaSensorTags", "IsEOffStructurePotentialDataAvailable", c => c.Boolean(nullable: false, defaultValue: false));
            AddColumn("dbo.ErSensorTags", "IsEOffStructurePotentialDataAvailable", c => c.Boolean(nullable: false, defaultValue: false));
            AddColumn("dbo.GaLoglines", "EoffStructure", c => c.Double());
            AddColumn("dbo.GaLoglines", "UpdateDone", c => c.Boolean());
            AddColumn("dbo.GaSensorTags", "IsEOffStructurePotentialDataAvailable", c => c.Boolean(nullable: false, defaultValue: false));
            AddColumn("dbo.IjLoglines", "EoffStructure", c => c.Double());
            AddColumn("dbo.IjLoglines", "UpdateDone", c => c.Boolean());
            AddColumn("dbo.IjSensorTags", "IsEOffStructurePotentialDataAvailable", c => c.Boolean(nullable: false, defaultValue: false));
            // InstantLogLines, and ProbeLogLines further down, only get UpdateDone, not the
            // EoffStructure value that the other logline tables receive.
            AddColumn("dbo.InstantLogLines", "UpdateDone", c => c.Boolean());
            AddColumn("dbo.LcsLoglines", "EoffStructure", c => c.Double());
            AddColumn("dbo.LcsLoglines", "UpdateDone", c => c.Boolean());
            AddColumn("dbo.LcsSensorTags", "IsEOffStructurePotentialDataAvailable", c => c.Boolean(nullable: false, defaultValue: false));
            AddColumn("dbo.ProbeLogLines", "UpdateDone", c => c.Boolean());
            AddColumn("dbo.ReSensorTags", "IsEOffStructurePotentialDataAvailable", c => c.Boolean(nullable: false, defaultValue: false));
            AddColumn("dbo.ScSensorTags", "IsEOffStructurePotentialDataAvailable", c => c.Boolean(nullable: false, defaultValue: false));
            AddColumn("dbo.TcSensorTags", "IsEOffStructurePotentialDataAvailable", c => c.Boolean(nullable: false, defaultValue: false));
            AddColumn("dbo.TrLoglines", "EoffStructure", c => c.Double());
            AddColumn("dbo.TrLoglines", "UpdateDone", c => c.Boolean());
            AddColumn("dbo.TrSensorTags", "IsEOffStructurePotentialDataAvailable", c => c.Boolean(nullable: false, defaultValue: false));
            AddColumn("dbo.VoltageSensorTags", "IsEOffStructurePotentialDataAvailable", c => c.Boolean(nullable: false, defaultValue: false));
            // VoltLoglines is the last table Up touches, so it is the first one Down drops.
            AddColumn("dbo.VoltLoglines", "EoffStructure", c => c.Double());
            AddColumn("dbo.VoltLoglines", "UpdateDone", c => c.Boolean());
        }
        
        /// <summary>
        /// Reverts Up by dropping its forty columns in reverse order, so any values stored in them
        /// are discarded.
        /// </summary>
        public override void Down()
        {
            // Dropping starts with the last column Up added, so this sequence mirrors Up line for
            // line; keep that mirroring when editing either method.
            DropColumn("dbo.VoltLoglines", "UpdateDone");
            DropColumn("dbo.VoltLoglines", "EoffStructure");
            DropColumn("dbo.VoltageSensorTags", "IsEOffStructurePotentialDataAvailable");
            DropColumn("dbo.TrSensorTags", "IsEOffStructurePotentialDataAvailable");
            DropColumn("dbo.TrLoglines", "UpdateDone");
            DropColumn("dbo.TrLoglines", "EoffStructure");
            DropColumn("dbo.TcSensorTags", "IsEOffStructurePotentialDataAvailable");
            DropColumn("dbo.ScSensorTags", "IsEOffStructurePotentialDataAvailable");
            DropColumn("dbo.ReSensorTags", "IsEOffStructurePotentialDataAvailable");
            DropColumn("dbo.ProbeLogLines", "UpdateDone");
            DropColumn("dbo.LcsSensorTags", "IsEOffStructurePotentialDataAvailable");
            DropColumn("dbo.LcsLoglines", "UpdateDone");
            DropColumn("dbo.LcsLoglines", "EoffStructure");
            DropColumn("dbo.InstantLogLines", "UpdateDone");
            DropColumn("dbo.IjSensorTags", "IsEOffStructurePotentialDataAvailable");
            DropColumn("dbo.IjLoglines", "UpdateDone");
            DropColumn("dbo.IjLoglines", "EoffStructure");
            DropColumn("dbo.GaSensorTags", "IsEOffStructurePotentialDataAvailable");
            DropColumn("dbo.GaLoglines", "UpdateDone");
            DropColumn("dbo.GaLoglines", "EoffStructure");
            DropColumn("dbo.ErSensorTags", "IsEOffStructurePotentialDataAvailable");
            DropColumn("dbo.CaSensorTags", "IsEOffStructurePotentialDataAvailable");
            // Vavg, Vmin and Vmax come off in the reverse of the order in which they were added.
            DropColumn("dbo.KeyDataViews", "EoffStructureVavg");
            DropColumn("dbo.KeyDataViews", "EoffStructureVmin");
            DropColumn("dbo.KeyDataViews", "EoffStructureVmax");
            DropColumn("dbo.Probes", "IsEOffStructurePotentialDataAvailable");
            DropColumn("dbo.CaLoglines", "UpdateDone");
            DropColumn("dbo.CaLoglines", "EoffStructure");
            // The calculated-data columns, which Up adds first, are dropped last, each date column
            // before its value column.
            DropColumn("dbo.CalculatedDataForVoltSensorTags", "EoffStructureDate");
            DropColumn("dbo.CalculatedDataForVoltSensorTags", "EoffStructure");
            DropColumn("dbo.CalculatedDataForTrSensorTags", "EoffStructureDate");
            DropColumn("dbo.CalculatedDataForTrSensorTags", "EoffStructure");
            DropColumn("dbo.CalculatedDataForLcsSensorTags", "EoffStructureDate");
            DropColumn("dbo.CalculatedDataForLcsSensorTags", "EoffStructure");
            DropColumn("dbo.CalculatedDataForIjSensorTags", "EoffStructureDate");
            DropColumn("dbo.CalculatedDataForIjSensorTags", "EoffStructure");
            DropColumn("dbo.CalculatedDataForGaSensorTags", "EoffStructureDate");
            DropColumn("dbo.CalculatedDataForGaSensorTags", "EoffStructure");
            DropColumn("dbo.CalculatedDataForCaSensorTags", "EoffStructureDate");
            DropColumn("dbo.CalculatedDataForCaSensorTags", "EoffStructure");
        }
    }
}
