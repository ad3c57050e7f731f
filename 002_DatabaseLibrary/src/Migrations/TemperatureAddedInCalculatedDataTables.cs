/*
 * Extends an Entity Framework 6 code-first schema with temperature readings on the calculated-data
 * tables. Up adds two nullable doubles and a nullable timestamp to each of the six sensor-tag
 * tables. The probes table gets that trio plus a second trio for coupon temperature, making 24
 * columns in all. Down removes the same 24 columns in reverse order, so running Up and then Down
 * returns the schema to its earlier shape. The other half of this partial class supplies the
 * migration Id and the stored target model that the migrations runner compares against.
 */
namespace DatabaseLibrary.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class TemperatureAddedInCalculatedDataTables : DbMigration
    {
        /// <summary>
        /// Columns are created without nullable: false or a default value, so EF makes them
        /// nullable and every existing row reads NULL in them. This lets the migration run on
        /// populated tables without backfilling any data.
        /// </summary>
        public override void Up()
        {
            AddColumn("dbo.CalculatedDataForCaSensorTags", "TempLogger", c => c.Double());
            AddColumn("dbo.CalculatedDataForCaSensorTags", "TempLogger1", c => c.Double());
            AddColumn("dbo.CalculatedDataForCaSensorTags", "TempLoggerDate", c => c.DateTime());
            AddColumn("dbo.CalculatedDataForGaSensorTags", "TempLogger", c => c.Double());
            AddColumn("dbo.CalculatedDataForGaSensorTags", "TempLogger1", c => c.Double());
            AddColumn("dbo.CalculatedDataForGaSensorTags", "TempLoggerDate", c => c.DateTime());
            AddColumn("dbo.CalculatedDataForIjSensorTags", "TempLogger", c => c.Double());
            AddColumn("dbo.CalculatedDataForIjSensorTags", "TempLogger1", c => c.Double());
            AddColumn("dbo.CalculatedDataForIjSensorTags", "TempLoggerDate", c => c.DateTime());
            AddColumn("dbo.CalculatedDataForLcsSensorTags", "TempLogger", c => c.Double());
            AddColumn("dbo.CalculatedDataForLcsSensorTags", "TempLogger1", c => c.Double());
            AddColumn("dbo.CalculatedDataForLcsSensorTags", "TempLoggerDate", c => c.DateTime());
            // Probes is the only table given coupon columns, so code that writes probe rows has
            // six temperature fields where sensor-tag rows have three.
            AddColumn("dbo.CalculatedDataForProbes", "TempCoupon", c => c.Double());
            AddColumn("dbo.CalculatedDataForProbes", "TempCoupon1", c => c.Double());
            AddColumn("dbo.CalculatedDataForProbes", "TempCouponDate", c => c.DateTime());
            AddColumn("dbo.CalculatedDataForProbes", "TempLogger", c => c.Double());
            AddColumn("dbo.CalculatedDataForProbes", "TempLogger1", c => c.Double());
            AddColumn("dbo.CalculatedDataForProbes", "TempLoggerDate", c => c.DateTime());
            AddColumn("dbo.CalculatedDataForTrSensorTags", "TempLogger", c => c.Double());
            AddColumn("dbo.CalculatedDataForTrSensorTags", "TempLogger1", c => c.Double());
            AddColumn("dbo.CalculatedDataForTrSensorTags", "TempLoggerDate", c => c.DateTime());
            AddColumn("dbo.CalculatedDataForVoltSensorTags", "TempLogger", c => c.Double());
            AddColumn("dbo.CalculatedDataForVoltSensorTags", "TempLogger1", c => c.Double());
            AddColumn("dbo.CalculatedDataForVoltSensorTags", "TempLoggerDate", c => c.DateTime());
        }
        
        /// <summary>
        /// Mirrors Up step for step, walking the tables and columns backwards. Any column added in
        /// Up needs a matching DropColumn here, or a rollback leaves it in place. Values stored in
        /// these columns are lost when they are dropped.
        /// </summary>
        public override void Down()
        {
            DropColumn("dbo.CalculatedDataForVoltSensorTags", "TempLoggerDate");
            DropColumn("dbo.CalculatedDataForVoltSensorTags", "TempLogger1");
            DropColumn("dbo.CalculatedDataForVoltSensorTags", "TempLogger");
            DropColumn("dbo.CalculatedDataForTrSensorTags", "TempLoggerDate");
            DropColumn("dbo.CalculatedDataForTrSensorTags", "TempLogger1");
            DropColumn("dbo.CalculatedDataForTrSensorTags", "TempLogger");
            DropColumn("dbo.CalculatedDataForProbes", "TempLoggerDate");
            DropColumn("dbo.CalculatedDataForProbes", "TempLogger1");
            DropColumn("dbo.CalculatedDataForProbes", "TempLogger");
            DropColumn("dbo.CalculatedDataForProbes", "TempCouponDate");
            DropColumn("dbo.CalculatedDataForProbes", "TempCoupon1");
            DropColumn("dbo.CalculatedDataForProbes", "TempCoupon");
            DropColumn("dbo.CalculatedDataForLcsSensorTags", "TempLoggerDate");
            DropColumn("dbo.CalculatedDataForLcsSensorTags", "TempLogger1");
            DropColumn("dbo.CalculatedDataForLcsSensorTags", "TempLogger");
            DropColumn("dbo.CalculatedDataForIjSensorTags", "TempLoggerDate");
            DropColumn("dbo.CalculatedDataForIjSensorTags", "TempLogger1");
            DropColumn("dbo.CalculatedDataForIjSensorTags", "TempLogger");
            DropColumn("dbo.CalculatedDataForGaSensorTags", "TempLoggerDate");
            DropColumn("dbo.CalculatedDataForGaSensorTags", "TempLogger1");
            DropColumn("dbo.CalculatedDataForGaSensorTags", "TempLogger");
            DropColumn("dbo.CalculatedDataForCaSensorTags", "TempLoggerDate");
            DropColumn("dbo.CalculatedDataForCaSensorTags", "TempLogger1");
            DropColumn("dbo.CalculatedDataForCaSensorTags", "TempLogger");
        }
    }
}
