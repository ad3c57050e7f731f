/*
 * Adds a nullable double column Edc1 to the CalculatedDataForTrSensorTags table on upgrade, and
 * drops it again, along with its stored values, on downgrade.
 */
namespace DatabaseLibrary.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class Edc1ForTRM : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.CalculatedDataForTrSensorTags", "Edc1", c => c.Double());
        }
        
        public override void Down()
        {
            DropColumn("dbo.CalculatedDataForTrSensorTags", "Edc1");
        }
    }
}
