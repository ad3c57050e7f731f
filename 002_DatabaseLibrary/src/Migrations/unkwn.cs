/*
 * Adds four nullable columns to CalculatedDataForLcsSensorTags: two double values, each paired
 * with a DateTime column named after it. Down removes all four.
 */
namespace DatabaseLibrary.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class unkwn : DbMigration
    {
        public override void Up()
        {
            // All four columns allow null, so existing rows need no value when the columns appear.
            AddColumn("dbo.CalculatedDataForLcsSensorTags", "IonLcs", c => c.Double());
            AddColumn("dbo.CalculatedDataForLcsSensorTags", "IonLcsDate", c => c.DateTime());
            AddColumn("dbo.CalculatedDataForLcsSensorTags", "IoffLcs", c => c.Double());
            AddColumn("dbo.CalculatedDataForLcsSensorTags", "IoffLcsDate", c => c.DateTime());
        }
        
        public override void Down()
        {
            // The drops mirror Up in reverse order.
            DropColumn("dbo.CalculatedDataForLcsSensorTags", "IoffLcsDate");
            DropColumn("dbo.CalculatedDataForLcsSensorTags", "IoffLcs");
            DropColumn("dbo.CalculatedDataForLcsSensorTags", "IonLcsDate");
            DropColumn("dbo.CalculatedDataForLcsSensorTags", "IonLcs");
        }
    }
}
