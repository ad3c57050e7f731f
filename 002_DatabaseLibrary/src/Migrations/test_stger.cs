/*
 * Adds the same seven columns to each of seven calculated-data tables when Entity Framework
 * applies this migration forward. Up issues one AddColumn per table and column, grouped table by
 * table in a fixed column order, so every table ends up with an identical set. The class is
 * partial. Its migration Id and stored target model come from the IMigrationMetadata members in
 * the companion declaration, which Entity Framework uses to order this migration and compare
 * models.
 */
namespace DatabaseLibrary.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class test_stger : DbMigration
    {
        /// <summary>
        /// Each column either allows null or is a plain int or bool. No column gets a default, key
        /// or index here, and the string columns are capped at 255 and 2048 characters.
        /// </summary>
        public override void Up()
        {
            // dataSource and DataSourceId differ in case and in type. The first is a required int
            // and the second a nullable int, so both exist side by side on each table. Because
            // dataSource is non-nullable, a table that already holds rows must give every existing
            // row a value for it.
            AddColumn("dbo.CalculatedDataForCaSensorTags", "dataSource", c => c.Int(nullable: false));
            AddColumn("dbo.CalculatedDataForCaSensorTags", "DataSourceId", c => c.Int());
            // UserId is a nullable uniqueidentifier column, and no foreign key is declared for it.
            AddColumn("dbo.CalculatedDataForCaSensorTags", "UserId", c => c.Guid());
            AddColumn("dbo.CalculatedDataForCaSensorTags", "SetupText", c => c.String(maxLength: 255));
            // SetUpTime is a nullable datetime, so existing rows hold null here because no default
            // is given.
            AddColumn("dbo.CalculatedDataForCaSensorTags", "SetUpTime", c => c.DateTime());
            // SetupTextError allows 2048 characters, eight times the 255 limit on SetupText.
            AddColumn("dbo.CalculatedDataForCaSensorTags", "SetupTextError", c => c.String(maxLength: 2048));
            // ShowLinkToRmu is the second required column per table, so existing rows need a value
            // for it just as for dataSource.
            AddColumn("dbo.CalculatedDataForCaSensorTags", "ShowLinkToRmu", c => c.Boolean(nullable: false));
            // From here the block repeats for the next table. A change to one column's type or
            // length has to be repeated in all seven blocks to keep the tables alike.
            AddColumn("dbo.CalculatedDataForGaSensorTags", "dataSource", c => c.Int(nullable: false));
            AddColumn("dbo.CalculatedDataForGaSensorTags", "DataSourceId", c => c.Int());
            AddColumn("dbo.CalculatedDataForGaSensorTags", "UserId", c => c.Guid());
            AddColumn("dbo.CalculatedDataForGaSensorTags", "SetupText", c => c.String(maxLength: 255));
            AddColumn("dbo.CalculatedDataForGaSensorTags", "SetUpTime", c => c.DateTime());
            AddColumn("dbo.CalculatedDataForGaSensorTags", "SetupTextError", c => c.String(maxLength: 2048));
            AddColumn("dbo.CalculatedDataForGaSensorTags", "ShowLinkToRmu", c => c.Boolean(nullable: false));
            AddColumn("dbo.CalculatedDataForIjSensorTags", "dataSource", c => c.Int(nullable: false));
            AddColumn("dbo.CalculatedDataForIjSensorTags", "DataSourceId", c => c.Int());
            AddColumn("dbo.CalculatedDataForIjSensorTags", "UserId", c => c.Guid());
            AddColumn("dbo.CalculatedDataForIjSensorTags", "SetupText", c => c.String(maxLength: 255));
            AddColumn("dbo.CalculatedDataForIjSensorTags", "SetUpTime", c => c.DateTime());
            AddColumn("dbo.CalculatedDataForIjSensorTags", "SetupTextError", c => c.String(maxLength: 2048));
            AddColumn("dbo.CalculatedDataForIjSensorTags", "ShowLinkToRmu", c => c.Boolean(nullable: false));
            AddColumn("dbo.CalculatedDataForLcsSensorTags", "dataSource", c => c.Int(nullable: false));
            AddColumn("dbo.CalculatedDataForLcsSensorTags", "DataSourceId", c => c.Int());
            AddColumn("dbo.CalculatedDataForLcsSensorTags", "UserId", c => c.Guid());
            AddColumn("dbo.CalculatedDataForLcsSensorTags", "SetupText", c => c.String(maxLength: 255));
            AddColumn("dbo.CalculatedDataForLcsSensorTags", "SetUpTime", c => c.DateTime());
            AddColumn("dbo.CalculatedDataForLcsSensorTags", "SetupTextError", c => c.String(maxLength: 2048));
            AddColumn("dbo.CalculatedDataForLcsSensorTags", "ShowLinkToRmu", c => c.Boolean(nullable: false));
            AddColumn("dbo.CalculatedDataForProbes", "dataSource", c => c.Int(nullable: false));
            AddColumn("dbo.CalculatedDataForProbes", "DataSourceId", c => c.Int());
            AddColumn("dbo.CalculatedDataForProbes", "UserId", c => c.Guid());
            AddColumn("dbo.CalculatedDataForProbes", "SetupText", c => c.String(maxLength: 255));
            AddColumn("dbo.CalculatedDataForProbes", "SetUpTime", c => c.DateTime());
            AddColumn("dbo.CalculatedDataForProbes", "SetupTextError", c => c.String(maxLength: 2048));
            AddColumn("dbo.CalculatedDataForProbes", "ShowLinkToRmu", c => c.Boolean(nullable: false));
            AddColumn("dbo.CalculatedDataForTrSensorTags", "dataSource", c => c.Int(nullable: false));
            AddColumn("dbo.CalculatedDataForTrSensorTags", "DataSourceId", c => c.Int());
            AddColumn("dbo.CalculatedDataForTrSensorTags", "UserId", c => c.Guid());
            AddColumn("dbo.CalculatedDataForTrSensorTags", "SetupText", c => c.String(maxLength: 255));
            AddColumn("dbo.CalculatedDataForTrSensorTags", "SetUpTime", c => c.DateTime());
            AddColumn("dbo.CalculatedDataForTrSensorTags", "SetupTextError", c => c.String(maxLength: 2048));
            AddColumn("dbo.CalculatedDataForTrSensorTags", "ShowLinkToRmu", c => c.Boolean(nullable: false));
            AddColumn("dbo.CalculatedDataForVoltSensorTags", "dataSource", c => c.Int(nullable: false));
            AddColumn("dbo.CalculatedDataForVoltSensorTags", "DataSourceId", c => c.Int());
            AddColumn("dbo.CalculatedDataForVoltSensorTags", "UserId", c => c.Guid());
            AddColumn("dbo.CalculatedDataForVoltSensorTags", "SetupText", c => c.String(maxLength: 255));
            AddColumn("dbo.CalculatedDataForVoltSensorTags", "SetUpTime", c => c.DateTime());
            AddColumn("dbo.CalculatedDataForVoltSensorTags", "SetupTextError", c => c.String(maxLength: 2048));
            // Last of the 49 AddColumn calls, seven columns on each of seven tables.
            AddColumn("dbo.CalculatedDataForVoltSensorTags", "ShowLinkToRmu", c => c.Boolean(nullable: false));
        }
        
        public override void Down()
        {
        }
    }
}
