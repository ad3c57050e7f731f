/*
 * Creates the dbo.HmcSurveyTests table with an identity key, and drops the table with all its rows
 * on rollback.
 */
namespace DatabaseLibrary.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class survey_test : DbMigration
    {
        public override void Up()
        {
            // The database assigns HmcSurveyTestId as an identity primary key. LstChgdTimestamp is
            // the only column that accepts null, so StartTime and EndTime start out required.
            CreateTable(
                "dbo.HmcSurveyTests",
                c => new
                    {
                        HmcSurveyTestId = c.Int(nullable: false, identity: true),
                        SowApproverProviderLevel = c.Int(nullable: false),
                        LstChgdTimestamp = c.DateTime(),
                        SurveyTestStatusLevel = c.Int(nullable: false),
                        CreatedByUsr = c.Int(nullable: false),
                        StartTime = c.DateTime(nullable: false),
                        EndTime = c.DateTime(nullable: false),
                        LstChgByUsr = c.Int(nullable: false),
                        ActionId = c.Byte(nullable: false),
                    })
                .PrimaryKey(t => t.HmcSurveyTestId);
            
        }
        
        public override void Down()
        {
            // Deletes every stored survey test row along with the table.
            DropTable("dbo.HmcSurveyTests");
        }
    }
}
