/*
 * Adds three line-count columns to the Probes table and to ten sensor tag tables (eleven tables in
 * all), and removes them again on rollback. Entity Framework 6 calls Up when this migration is
 * applied and Down when the database is migrated back past it. The partial class pairs with its
 * designer half, which supplies the migration Id and the stored target model that Entity Framework
 * compares against the current model.
 */
namespace DatabaseLibrary.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public sealed partial class updateSensorsWithNbOflogline : DbMigration
    {
        /// <summary>
        /// Each table gets the same three columns in the same order: a nullable int, a nullable
        /// datetime and a NOT NULL int. Repeating the set per table keeps every table's schema
        /// alike, so a change to one set should be repeated for all eleven tables here and in Down.
        /// </summary>
        public override void Up()
        {
            // NbOfLines and NbOfLinesTime are nullable, so existing rows keep NULL in both until a
            // value is written.
            AddColumn("dbo.Probes", "NbOfLines", c => c.Int());
            AddColumn("dbo.Probes", "NbOfLinesTime", c => c.DateTime());
            // This column is NOT NULL. Rows that already exist still need a value, so the Entity
            // Framework SQL Server generator adds the column with the int default, 0, when no
            // default is given.
            AddColumn("dbo.Probes", "NbOfLinesForPeriod", c => c.Int(nullable: false));
            // From here on, the same triple repeats for the CaSensorTags through VoltageSensorTags
            // tables.
            AddColumn("dbo.CaSensorTags", "NbOfLines", c => c.Int());
            AddColumn("dbo.CaSensorTags", "NbOfLinesTime", c => c.DateTime());
            AddColumn("dbo.CaSensorTags", "NbOfLinesForPeriod", c => c.Int(nullable: false));
            AddColumn("dbo.ErSensorTags", "NbOfLines", c => c.Int());
            AddColumn("dbo.ErSensorTags", "NbOfLinesTime", c => c.DateTime());
            AddColumn("dbo.ErSensorTags", "NbOfLinesForPeriod", c => c.Int(nullable: false));
            AddColumn("dbo.GaSensorTags", "NbOfLines", c => c.Int());
            AddColumn("dbo.GaSensorTags", "NbOfLinesTime", c => c.DateTime());
            AddColumn("dbo.GaSensorTags", "NbOfLinesForPeriod", c => c.Int(nullable: false));
            AddColumn("dbo.IjSensorTags", "NbOfLines", c => c.Int());
            AddColumn("dbo.IjSensorTags", "NbOfLinesTime", c => c.DateTime());
            AddColumn("dbo.IjSensorTags", "NbOfLinesForPeriod", c => c.Int(nullable: false));
            AddColumn("dbo.LcsSensorTags", "NbOfLines", c => c.Int());
            AddColumn("dbo.LcsSensorTags", "NbOfLinesTime", c => c.DateTime());
            AddColumn("dbo.LcsSensorTags", "NbOfLinesForPeriod", c => c.Int(nullable: false));
            AddColumn("dbo.ReSensorTags", "NbOfLines", c => c.Int());
            AddColumn("dbo.ReSensorTags", "NbOfLinesTime", c => c.DateTime());
            AddColumn("dbo.ReSensorTags", "NbOfLinesForPeriod", c => c.Int(nullable: false));
            AddColumn("dbo.ScSensorTags", "NbOfLines", c => c.Int());
            AddColumn("dbo.ScSensorTags", "NbOfLinesTime", c => c.DateTime());
            AddColumn("dbo.ScSensorTags", "NbOfLinesForPeriod", c => c.Int(nullable: false));
            AddColumn("dbo.TcSensorTags", "NbOfLines", c => c.Int());
            AddColumn("dbo.TcSensorTags", "NbOfLinesTime", c => c.DateTime());
            AddColumn("dbo.TcSensorTags", "NbOfLinesForPeriod", c => c.Int(nullable: false));
            AddColumn("dbo.TrSensorTags", "NbOfLines", c => c.Int());
            AddColumn("dbo.TrSensorTags", "NbOfLinesTime", c => c.DateTime());
            AddColumn("dbo.TrSensorTags", "NbOfLinesForPeriod", c => c.Int(nullable: false));
            AddColumn("dbo.VoltageSensorTags", "NbOfLines", c => c.Int());
            AddColumn("dbo.VoltageSensorTags", "NbOfLinesTime", c => c.DateTime());
            AddColumn("dbo.VoltageSensorTags", "NbOfLinesForPeriod", c => c.Int(nullable: false));
        }
        
        /// <summary>
        /// Dropping a column discards its data, so rolling back loses every stored line count and
        /// timestamp. Re-applying Up brings the columns back empty, with 0 in NbOfLinesForPeriod.
        /// </summary>
        public override void Down()
        {
            // Tables and columns are dropped in the exact reverse of the order Up added them.
            // VoltageSensorTags, added last, is removed first, and within each table
            // NbOfLinesForPeriod goes before NbOfLinesTime and NbOfLines.
            DropColumn("dbo.VoltageSensorTags", "NbOfLinesForPeriod");
            DropColumn("dbo.VoltageSensorTags", "NbOfLinesTime");
            DropColumn("dbo.VoltageSensorTags", "NbOfLines");
            DropColumn("dbo.TrSensorTags", "NbOfLinesForPeriod");
            DropColumn("dbo.TrSensorTags", "NbOfLinesTime");
            DropColumn("dbo.TrSensorTags", "NbOfLines");
            DropColumn("dbo.TcSensorTags", "NbOfLinesForPeriod");
            DropColumn("dbo.TcSensorTags", "NbOfLinesTime");
            DropColumn("dbo.TcSensorTags", "NbOfLines");
            DropColumn("dbo.ScSensorTags", "NbOfLinesForPeriod");
            DropColumn("dbo.ScSensorTags", "NbOfLinesTime");
            DropColumn("dbo.ScSensorTags", "NbOfLines");
            DropColumn("dbo.ReSensorTags", "NbOfLinesForPeriod");
            DropColumn("dbo.ReSensorTags", "NbOfLinesTime");
            DropColumn("dbo.ReSensorTags", "NbOfLines");
            DropColumn("dbo.LcsSensorTags", "NbOfLinesForPeriod");
            DropColumn("dbo.LcsSensorTags", "NbOfLinesTime");
            DropColumn("dbo.LcsSensorTags", "NbOfLines");
            DropColumn("dbo.IjSensorTags", "NbOfLinesForPeriod");
            DropColumn("dbo.IjSensorTags", "NbOfLinesTime");
            DropColumn("dbo.IjSensorTags", "NbOfLines");
            DropColumn("dbo.GaSensorTags", "NbOfLinesForPeriod");
            DropColumn("dbo.GaSensorTags", "NbOfLinesTime");
            DropColumn("dbo.GaSensorTags", "NbOfLines");
            DropColumn("dbo.ErSensorTags", "NbOfLinesForPeriod");
            DropColumn("dbo.ErSensorTags", "NbOfLinesTime");
            DropColumn("dbo.ErSensorTags", "NbOfLines");
            DropColumn("dbo.CaSensorTags", "NbOfLinesForPeriod");
            DropColumn("dbo.CaSensorTags", "NbOfLinesTime");
            DropColumn("dbo.CaSensorTags", "NbOfLines");
            // The Probes table is handled last, mirroring Up, where it came first. After these
            // three drops, every table affected here has its schema from before this migration.
            DropColumn("dbo.Probes", "NbOfLinesForPeriod");
            DropColumn("dbo.Probes", "NbOfLinesTime");
            DropColumn("dbo.Probes", "NbOfLines");
        }
    }
}
