/*
 * Adds two non-nullable columns, an integer and a boolean, to the TrMonitorModules table, and Down
 * removes them again.
 */
namespace DatabaseLibrary.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class TrmRelayReleaseTime : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.TrMonitorModules", "RelayReleaseTime", c => c.Int(nullable: false));
            AddColumn("dbo.TrMonitorModules", "ActAsInterruptController", c => c.Boolean(nullable: false));
        }
        
        /// <summary>
        /// Drops in the reverse order of Up, so a rollback mirrors the forward steps.
        /// </summary>
        public override void Down()
        {
            DropColumn("dbo.TrMonitorModules", "ActAsInterruptController");
            DropColumn("dbo.TrMonitorModules", "RelayReleaseTime");
        }
    }
}
