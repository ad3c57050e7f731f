/*
 * Makes the StartTime and EndTime columns of dbo.HmcSurveyTests accept null, and puts back their
 * NOT NULL constraint on rollback.
 */
namespace DatabaseLibrary.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class nullForDateTime : DbMigration
    {
        public override void Up()
        {
            AlterColumn("dbo.HmcSurveyTests", "StartTime", c => c.DateTime());
            AlterColumn("dbo.HmcSurveyTests", "EndTime", c => c.DateTime());
        }
        
        public override void Down()
        {
            // Rollback fails while any row holds a null in either column.
            AlterColumn("dbo.HmcSurveyTests", "EndTime", c => c.DateTime(nullable: false));
            AlterColumn("dbo.HmcSurveyTests", "StartTime", c => c.DateTime(nullable: false));
        }
    }
}
