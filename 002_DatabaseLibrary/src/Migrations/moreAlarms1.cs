/*
 * Replaces five Tr calculated-data columns added by moreAlarms with two new nullable doubles,
 * IcatDc1 and VTrDc1. Down restores the old five as empty nullable columns and drops the new pair.
 */
namespace DatabaseLibrary.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class moreAlarms1 : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.CalculatedDataForTrSensorTags", "IcatDc1", c => c.Double());
            AddColumn("dbo.CalculatedDataForTrSensorTags", "VTrDc1", c => c.Double());
            // Dropping discards every stored value in these columns; nothing copies them into the
            // new columns first.
            DropColumn("dbo.CalculatedDataForTrSensorTags", "ItrDc");
            DropColumn("dbo.CalculatedDataForTrSensorTags", "ItrDc1");
            DropColumn("dbo.CalculatedDataForTrSensorTags", "ItrDcDate");
            DropColumn("dbo.CalculatedDataForTrSensorTags", "ITrAc");
            DropColumn("dbo.CalculatedDataForTrSensorTags", "ITrAcDate");
        }
        
        public override void Down()
        {
            // The re-added columns come back with NULL in every row, since the dropped data is
            // gone.
            AddColumn("dbo.CalculatedDataForTrSensorTags", "ITrAcDate", c => c.DateTime());
            AddColumn("dbo.CalculatedDataForTrSensorTags", "ITrAc", c => c.Double());
            AddColumn("dbo.CalculatedDataForTrSensorTags", "ItrDcDate", c => c.DateTime());
            AddColumn("dbo.CalculatedDataForTrSensorTags", "ItrDc1", c => c.Double());
            AddColumn("dbo.CalculatedDataForTrSensorTags", "ItrDc", c => c.Double());
            DropColumn("dbo.CalculatedDataForTrSensorTags", "VTrDc1");
            DropColumn("dbo.CalculatedDataForTrSensorTags", "IcatDc1");
        }
    }
}
