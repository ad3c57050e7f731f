/*
 * Adds a nullable double reading IacIj and its nullable timestamp IacIjDate to
 * CalculatedDataForIjSensorTags; Down drops both.
 */
namespace DatabaseLibrary.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class main : DbMigration
    {
        public override void Up()
        {
            // Because both columns are nullable, they hold NULL in existing rows.
            AddColumn("dbo.CalculatedDataForIjSensorTags", "IacIj", c => c.Double());
            AddColumn("dbo.CalculatedDataForIjSensorTags", "IacIjDate", c => c.DateTime());
        }
        
        public override void Down()
        {
            DropColumn("dbo.CalculatedDataForIjSensorTags", "IacIjDate");
            DropColumn("dbo.CalculatedDataForIjSensorTags", "IacIj");
        }
    }
}
