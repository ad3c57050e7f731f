/*
 * Adds the same seven columns to each of seven calculated-data tables in Up and removes them again
 * in Down, so the schema for these tables moves forward or back as one step. The other half of
 * this partial class supplies the migration Id, whose timestamp prefix places this step in order
 * among the others, and the Target model snapshot read from the embedded resources. Entity
 * Framework records that Id in its migration history once Up succeeds. Up and Down share no state:
 * each is a plain list of schema operations that the framework runs when the database is updated
 * to this migration or rolled back below it.
 */
namespace DatabaseLibrary.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class merge_with_main_210927 : DbMigration
    {
        /// <summary>
        /// Tables are handled one after another, in a block of seven calls each, always in the
        /// order dataSource, DataSourceId, UserId, SetupText, SetUpTime, SetupTextError,
        /// ShowLinkToRmu. Because every block is identical, a missed or mistyped column can be
        /// spotted by comparing blocks.
        /// </summary>
        public override void Up()
        {
            // dataSource is a non-nullable int, so rows that already exist need a value for it. No
            // defaultValue is given, so the Entity Framework 6 SQL Server generator fills existing
            // rows with the type's default, here 0.
            AddColumn("dbo.CalculatedDataForCaSensorTags", "dataSource", c => c.Int(nullable: false));
            // Unlike dataSource, DataSourceId and UserId are nullable, so existing rows simply get
            // NULL and no default is needed.
            AddColumn("dbo.CalculatedDataForCaSensorTags", "DataSourceId", c => c.Int());
            AddColumn("dbo.CalculatedDataForCaSensorTags", "UserId", c => c.Guid());
            // maxLength caps the column size: SetupText holds at most 255 characters, and
            // SetupTextError, two lines below, holds up to 2048. Longer values are rejected by the
            // database rather than stored.
            AddColumn("dbo.CalculatedDataForCaSensorTags", "SetupText", c => c.String(maxLength: 255));
            // SetUpTime is nullable, so rows created before this migration carry no setup time
            // rather than a made-up date.
            AddColumn("dbo.CalculatedDataForCaSensorTags", "SetUpTime", c => c.DateTime());
            AddColumn("dbo.CalculatedDataForCaSensorTags", "SetupTextError", c => c.String(maxLength: 2048));
            // ShowLinkToRmu is non-nullable like dataSource, so existing rows receive false when
            // the column is added.
            AddColumn("dbo.CalculatedDataForCaSensorTags", "ShowLinkToRmu", c => c.Boolean(nullable: false));
            // Same seven columns as the block above, with the same types, lengths and nullability.
            // A change to one block must be repeated in all seven to keep the tables alike.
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
            // CalculatedDataForProbes does not follow the SensorTags naming of the other tables,
            // but it gets exactly the same columns.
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
            AddColumn("dbo.CalculatedDataForVoltSensorTags", "ShowLinkToRmu", c => c.Boolean(nullable: false));
        }
        
        /// <summary>
        /// Drops every column Up added, walking the tables, and each table's columns, in exact
        /// reverse of Up so the two lists can be checked against each other line for line. Dropping
        /// discards the stored values, so a later Up restores the columns empty, with dataSource at
        /// 0 and ShowLinkToRmu at false.
        /// </summary>
        public override void Down()
        {
            DropColumn("dbo.CalculatedDataForVoltSensorTags", "ShowLinkToRmu");
            DropColumn("dbo.CalculatedDataForVoltSensorTags", "SetupTextError");
            DropColumn("dbo.CalculatedDataForVoltSensorTags", "SetUpTime");
            DropColumn("dbo.CalculatedDataForVoltSensorTags", "SetupText");
            DropColumn("dbo.CalculatedDataForVoltSensorTags", "UserId");
            DropColumn("dbo.CalculatedDataForVoltSensorTags", "DataSourceId");
            DropColumn("dbo.CalculatedDataForVoltSensorTags", "dataSource");
            DropColumn("dbo.CalculatedDataForTrSensorTags", "ShowLinkToRmu");
            DropColumn("dbo.CalculatedDataForTrSensorTags", "SetupTextError");
            DropColumn("dbo.CalculatedDataForTrSensorTags", "SetUpTime");
            DropColumn("dbo.CalculatedDataForTrSensorTags", "SetupText");
            DropColumn("dbo.CalculatedDataForTrSensorTags", "UserId");
            DropColumn("dbo.CalculatedDataForTrSensorTags", "DataSourceId");
            DropColumn("dbo.CalculatedDataForTrSensorTags", "dataSource");
            DropColumn("dbo.CalculatedDataForProbes", "ShowLinkToRmu");
            DropColumn("dbo.CalculatedDataForProbes", "SetupTextError");
            DropColumn("dbo.CalculatedDataForProbes", "SetUpTime");
            DropColumn("dbo.CalculatedDataForProbes", "SetupText");
            DropColumn("dbo.CalculatedDataForProbes", "UserId");
            DropColumn("dbo.CalculatedDataForProbes", "DataSourceId");
            DropColumn("dbo.CalculatedDataForProbes", "dataSource");
            DropColumn("dbo.CalculatedDataForLcsSensorTags", "ShowLinkToRmu");
            DropColumn("dbo.CalculatedDataForLcsSensorTags", "SetupTextError");
            DropColumn("dbo.CalculatedDataForLcsSensorTags", "SetUpTime");
            DropColumn("dbo.CalculatedDataForLcsSensorTags", "SetupText");
            DropColumn("dbo.CalculatedDataForLcsSensorTags", "UserId");
            DropColumn("dbo.CalculatedDataForLcsSensorTags", "DataSourceId");
            DropColumn("dbo.CalculatedDataForLcsSensorTags", "dataSource");
            DropColumn("dbo.CalculatedDataForIjSensorTags", "ShowLinkToRmu");
            DropColumn("dbo.CalculatedDataForIjSensorTags", "SetupTextError");
            DropColumn("dbo.CalculatedDataForIjSensorTags", "SetUpTime");
            DropColumn("dbo.CalculatedDataForIjSensorTags", "SetupText");
            DropColumn("dbo.CalculatedDataForIjSensorTags", "UserId");
            DropColumn("dbo.CalculatedDataForIjSensorTags", "DataSourceId");
            DropColumn("dbo.CalculatedDataForIjSensorTags", "dataSource");
            DropColumn("dbo.CalculatedDataForGaSensorTags", "ShowLinkToRmu");
            DropColumn("dbo.CalculatedDataForGaSensorTags", "SetupTextError");
            DropColumn("dbo.CalculatedDataForGaSensorTags", "SetUpTime");
            DropColumn("dbo.CalculatedDataForGaSensorTags", "SetupText");
            DropColumn("dbo.CalculatedDataForGaSensorTags", "UserId");
            DropColumn("dbo.CalculatedDataForGaSensorTags", "DataSourceId");
            DropColumn("dbo.CalculatedDataForGaSensorTags", "dataSource");
            // This last block undoes the first table Up altered. After it runs, all seven tables
            // are back to the shape the previous migration left.
            DropColumn("dbo.CalculatedDataForCaSensorTags", "ShowLinkToRmu");
            DropColumn("dbo.CalculatedDataForCaSensorTags", "SetupTextError");
            DropColumn("dbo.CalculatedDataForCaSensorTags", "SetUpTime");
            DropColumn("dbo.CalculatedDataForCaSensorTags", "SetupText");
            DropColumn("dbo.CalculatedDataForCaSensorTags", "UserId");
            DropColumn("dbo.CalculatedDataForCaSensorTags", "DataSourceId");
            DropColumn("dbo.CalculatedDataForCaSensorTags", "dataSource");
        }
    }
}
