/*
 * Replaces the integer column PwrConvertFactor of dbo.TrMonitorModules with
 * PrimaryPwrConvertFactor, and Down swaps them back.
 */
namespace DatabaseLibrary.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class batTampPwr1 : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.TrMonitorModules", "PrimaryPwrConvertFactor", c => c.Int(nullable: false));
            // Values in the old column are not copied to the new one before it is dropped.
            DropColumn("dbo.TrMonitorModules", "PwrConvertFactor");


        }
        
        public override void Down()
        {
            AddColumn("dbo.TrMonitorModules", "PwrConvertFactor", c => c.Int(nullable: false));
            DropColumn("dbo.TrMonitorModules", "PrimaryPwrConvertFactor");
        }
    }
}
