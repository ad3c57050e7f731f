/*
 * Replaces PrimaryPwrConvertFactor in dbo.TrMonitorModules with the required integer
 * PrimaryPwrConversionFactor, and Down restores the earlier name.
 */
namespace DatabaseLibrary.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class batTampPwr11 : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.TrMonitorModules", "PrimaryPwrConversionFactor", c => c.Int(nullable: false));
            // The drop follows the add and carries no values across.
            DropColumn("dbo.TrMonitorModules", "PrimaryPwrConvertFactor");
        }
        
        public override void Down()
        {
            AddColumn("dbo.TrMonitorModules", "PrimaryPwrConvertFactor", c => c.Int(nullable: false));
            DropColumn("dbo.TrMonitorModules", "PrimaryPwrConversionFactor");
        }
    }
}
