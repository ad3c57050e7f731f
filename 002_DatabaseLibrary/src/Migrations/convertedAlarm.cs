/*
 * Replaces the AlarmValue, PowerFiredValue and LatestReceivedPowerValue double columns of
 * dbo.TrmStatusAndSettings with AlarmConvertedValue, PowerFiredConvertedValue and
 * LatestReceivedConvertedPowerValue, and Down reverses the swap.
 */
namespace DatabaseLibrary.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class convertedAlarm : DbMigration
    {
        public override void Up()
        {
            // c.Double() without arguments leaves the column nullable, so existing rows get null
            // rather than a default.
            AddColumn("dbo.TrmStatusAndSettings", "AlarmConvertedValue", c => c.Double());
            AddColumn("dbo.TrmStatusAndSettings", "PowerFiredConvertedValue", c => c.Double());
            AddColumn("dbo.TrmStatusAndSettings", "LatestReceivedConvertedPowerValue", c => c.Double());
            // The old columns are dropped only after the new ones are added, and nothing copies
            // their values across.
            DropColumn("dbo.TrmStatusAndSettings", "AlarmValue");
            DropColumn("dbo.TrmStatusAndSettings", "PowerFiredValue");
            DropColumn("dbo.TrmStatusAndSettings", "LatestReceivedPowerValue");
        }
        
        public override void Down()
        {
            // Restored columns come back nullable and empty.
            AddColumn("dbo.TrmStatusAndSettings", "LatestReceivedPowerValue", c => c.Double());
            AddColumn("dbo.TrmStatusAndSettings", "PowerFiredValue", c => c.Double());
            AddColumn("dbo.TrmStatusAndSettings", "AlarmValue", c => c.Double());
            DropColumn("dbo.TrmStatusAndSettings", "LatestReceivedConvertedPowerValue");
            DropColumn("dbo.TrmStatusAndSettings", "PowerFiredConvertedValue");
            DropColumn("dbo.TrmStatusAndSettings", "AlarmConvertedValue");
        }
    }
}
