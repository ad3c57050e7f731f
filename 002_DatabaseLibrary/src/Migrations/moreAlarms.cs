/*
 * Adds nullable columns to six calculated-data tables: an EoffStructure1 double on each, plus five
 * more on the Tr table (three doubles, two date-times). Down drops the same eleven columns in
 * reverse order, which discards any values stored in them.
 */
namespace DatabaseLibrary.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class moreAlarms : DbMigration
    {
        /// <summary>
        /// Every column is nullable, so rows already in these tables get NULL and need no default
        /// value.
        /// </summary>
        public override void Up()
        {
            AddColumn("dbo.CalculatedDataForCaSensorTags", "EoffStructure1", c => c.Double());
            AddColumn("dbo.CalculatedDataForGaSensorTags", "EoffStructure1", c => c.Double());
            AddColumn("dbo.CalculatedDataForIjSensorTags", "EoffStructure1", c => c.Double());
            AddColumn("dbo.CalculatedDataForLcsSensorTags", "EoffStructure1", c => c.Double());
            AddColumn("dbo.CalculatedDataForTrSensorTags", "EoffStructure1", c => c.Double());
            // ItrDc and ITrAc each pair with a date-time column; the later migration moreAlarms1
            // drops all five of these Tr columns again.
            AddColumn("dbo.CalculatedDataForTrSensorTags", "ItrDc", c => c.Double());
            AddColumn("dbo.CalculatedDataForTrSensorTags", "ItrDc1", c => c.Double());
            AddColumn("dbo.CalculatedDataForTrSensorTags", "ItrDcDate", c => c.DateTime());
            AddColumn("dbo.CalculatedDataForTrSensorTags", "ITrAc", c => c.Double());
            AddColumn("dbo.CalculatedDataForTrSensorTags", "ITrAcDate", c => c.DateTime());
            AddColumn("dbo.CalculatedDataForVoltSensorTags", "EoffStructure1", c => c.Double());
        }
        
        /// <summary>
        /// Reverses Up column by column; dropped values are not kept, so applying Up again yields
        /// empty columns.
        /// </summary>
        public override void Down()
        {
            DropColumn("dbo.CalculatedDataForVoltSensorTags", "EoffStructure1");
            DropColumn("dbo.CalculatedDataForTrSensorTags", "ITrAcDate");
            DropColumn("dbo.CalculatedDataForTrSensorTags", "ITrAc");
            DropColumn("dbo.CalculatedDataForTrSensorTags", "ItrDcDate");
            DropColumn("dbo.CalculatedDataForTrSensorTags", "ItrDc1");
            DropColumn("dbo.CalculatedDataForTrSensorTags", "ItrDc");
            DropColumn("dbo.CalculatedDataForTrSensorTags", "EoffStructure1");
            DropColumn("dbo.CalculatedDataForLcsSensorTags", "EoffStructure1");
            DropColumn("dbo.CalculatedDataForIjSensorTags", "EoffStructure1");
            DropColumn("dbo.CalculatedDataForGaSensorTags", "EoffStructure1");
            DropColumn("dbo.CalculatedDataForCaSensorTags", "EoffStructure1");
        }
    }
}
