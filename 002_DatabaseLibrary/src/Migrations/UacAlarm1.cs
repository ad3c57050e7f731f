/*
 * Adds one nullable numeric column, Edc1, to the calculated data table for sensor tags, and Down
 * drops that same column to undo Up.
 */
namespace DatabaseLibrary.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class UacAlarm1 : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.CalculatedDataForCaSensorTags", "Edc1", c => c.Double());
        }
        
        public override void Down()
        {
            DropColumn("dbo.CalculatedDataForCaSensorTags", "Edc1");
        }
    }
}
