/*
 * Defines one Entity Framework 6 schema migration. Up creates an AlarmSettings table linked to
 * Parameters and Probes, then adds nullable reading/timestamp column pairs to two calculated-data
 * tables. Down reverses every step in the opposite order. The migration runner calls Up when
 * applying this migration and Down when rolling back past it.
 */
namespace DatabaseLibrary.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class unknown3 : DbMigration
    {
        /// <summary>
        /// Applies the schema changes in order: the new table with its keys and indexes first, then
        /// the added columns.
        /// </summary>
        public override void Up()
        {
            // Both foreign keys cascade, so deleting a Probe or Parameter row also deletes its
            // alarm settings. Columns not marked nullable: false, such as the limits, the
            // activation dates and the strings, accept NULL. An index is added on each foreign-key
            // column.
            CreateTable(
                "dbo.AlarmSettings",
                c => new
                    {
                        AlarmSettingId = c.Int(nullable: false, identity: true),
                        ProbeId = c.Int(nullable: false),
                        AlarmTag = c.String(),
                        ParameterId = c.Int(nullable: false),
                        HighAlarmActivation = c.Boolean(nullable: false),
                        LowAlarmActivation = c.Boolean(nullable: false),
                        ActivationDate = c.DateTime(),
                        DeactivationDate = c.DateTime(),
                        HighLimit = c.Double(),
                        LowLimit = c.Double(),
                        HighAlarmDescription = c.String(),
                        LowAlarmDescription = c.String(),
                        CreationDate = c.DateTime(nullable: false),
                        ModificationDate = c.DateTime(nullable: false),
                        IsActive = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.AlarmSettingId)
                .ForeignKey("dbo.Parameters", t => t.ParameterId, cascadeDelete: true)
                .ForeignKey("dbo.Probes", t => t.ProbeId, cascadeDelete: true)
                .Index(t => t.ProbeId)
                .Index(t => t.ParameterId);
            
            // Each reading column is a nullable double paired with a nullable DateTime whose name
            // ends in Date, so rows that already exist simply get NULL in both columns.
            AddColumn("dbo.CalculatedDataForGaSensorTags", "VGashuntDc", c => c.Double());
            AddColumn("dbo.CalculatedDataForGaSensorTags", "VGashuntDcDate", c => c.DateTime());
            AddColumn("dbo.CalculatedDataForGaSensorTags", "VGashuntAc", c => c.Double());
            AddColumn("dbo.CalculatedDataForGaSensorTags", "VGashuntAcDate", c => c.DateTime());
            AddColumn("dbo.CalculatedDataForIjSensorTags", "EonForeign", c => c.Double());
            AddColumn("dbo.CalculatedDataForIjSensorTags", "EonForeignDate", c => c.DateTime());
            AddColumn("dbo.CalculatedDataForIjSensorTags", "EoffForeign", c => c.Double());
            AddColumn("dbo.CalculatedDataForIjSensorTags", "EoffForeignDate", c => c.DateTime());
            AddColumn("dbo.CalculatedDataForIjSensorTags", "UacForeign", c => c.Double());
            AddColumn("dbo.CalculatedDataForIjSensorTags", "UacForeignDate", c => c.DateTime());
        }
        
        /// <summary>
        /// Rolls back everything Up created. Any data stored in the new table or columns is lost.
        /// </summary>
        public override void Down()
        {
            // Removes the foreign keys and indexes before the table they belong to, mirroring Up
            // in reverse.
            DropForeignKey("dbo.AlarmSettings", "ProbeId", "dbo.Probes");
            DropForeignKey("dbo.AlarmSettings", "ParameterId", "dbo.Parameters");
            DropIndex("dbo.AlarmSettings", new[] { "ParameterId" });
            DropIndex("dbo.AlarmSettings", new[] { "ProbeId" });
            // Columns are dropped in the reverse of the order in which Up added them.
            DropColumn("dbo.CalculatedDataForIjSensorTags", "UacForeignDate");
            DropColumn("dbo.CalculatedDataForIjSensorTags", "UacForeign");
            DropColumn("dbo.CalculatedDataForIjSensorTags", "EoffForeignDate");
            DropColumn("dbo.CalculatedDataForIjSensorTags", "EoffForeign");
            DropColumn("dbo.CalculatedDataForIjSensorTags", "EonForeignDate");
            DropColumn("dbo.CalculatedDataForIjSensorTags", "EonForeign");
            DropColumn("dbo.CalculatedDataForGaSensorTags", "VGashuntAcDate");
            DropColumn("dbo.CalculatedDataForGaSensorTags", "VGashuntAc");
            DropColumn("dbo.CalculatedDataForGaSensorTags", "VGashuntDcDate");
            DropColumn("dbo.CalculatedDataForGaSensorTags", "VGashuntDc");
            // Dropped last, after its keys and indexes are already gone.
            DropTable("dbo.AlarmSettings");
        }
    }
}
