/*
 * Adds ten required integer columns to dbo.HmcSurveyTests. On rollback it drops them again in the
 * reverse order from the one they were added in.
 */
namespace DatabaseLibrary.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class surveyTestUpdate : DbMigration
    {
        public override void Up()
        {
            // The columns are NOT NULL and no default is given here. Rows that already exist must
            // still get a value, so it comes from the SQL generator's handling of non-nullable int
            // columns.
            AddColumn("dbo.HmcSurveyTests", "MilliOffset", c => c.Int(nullable: false));
            AddColumn("dbo.HmcSurveyTests", "DebounceTime", c => c.Int(nullable: false));
            AddColumn("dbo.HmcSurveyTests", "SettlingTime", c => c.Int(nullable: false));
            AddColumn("dbo.HmcSurveyTests", "AddSettlingTime", c => c.Int(nullable: false));
            AddColumn("dbo.HmcSurveyTests", "PreArmTime", c => c.Int(nullable: false));
            AddColumn("dbo.HmcSurveyTests", "NCycles", c => c.Int(nullable: false));
            AddColumn("dbo.HmcSurveyTests", "PulseWidth", c => c.Int(nullable: false));
            AddColumn("dbo.HmcSurveyTests", "CycleTime", c => c.Int(nullable: false));
            // SurveyId is a plain integer column, and no foreign key or index is created for it.
            AddColumn("dbo.HmcSurveyTests", "SurveyId", c => c.Int(nullable: false));
            AddColumn("dbo.HmcSurveyTests", "Ctrl", c => c.Int(nullable: false));
        }
        
        /// <summary>
        /// Rolling back throws away every value stored in these ten columns, and running Up again
        /// does not bring them back.
        /// </summary>
        public override void Down()
        {
            // Each drop undoes one AddColumn from Up, in reverse sequence.
            DropColumn("dbo.HmcSurveyTests", "Ctrl");
            DropColumn("dbo.HmcSurveyTests", "SurveyId");
            DropColumn("dbo.HmcSurveyTests", "CycleTime");
            DropColumn("dbo.HmcSurveyTests", "PulseWidth");
            DropColumn("dbo.HmcSurveyTests", "NCycles");
            DropColumn("dbo.HmcSurveyTests", "PreArmTime");
            DropColumn("dbo.HmcSurveyTests", "AddSettlingTime");
            DropColumn("dbo.HmcSurveyTests", "SettlingTime");
            DropColumn("dbo.HmcSurveyTests", "DebounceTime");
            DropColumn("dbo.HmcSurveyTests", "MilliOffset");
        }
    }
}
