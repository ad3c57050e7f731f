/*
 * Adds an email-frequency column and a comment column to the TrmStatusPwrIsoAlarms table and
 * removes the TrmSettingPwrIsoSets table. Down rebuilds that table's schema and then drops the two
 * columns, undoing Up in reverse order.
 */
namespace DatabaseLibrary.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class TrmAlarmChanges : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.TrmStatusPwrIsoAlarms", "AlarmEmailFrequency", c => c.Int(nullable: false));
            AddColumn("dbo.TrmStatusPwrIsoAlarms", "AlarmComment", c => c.String(maxLength: 512));
            // Dropping the table deletes its rows. Down recreates only the structure.
            DropTable("dbo.TrmSettingPwrIsoSets");
        }
        
        public override void Down()
        {
            CreateTable(
                "dbo.TrmSettingPwrIsoSets",
                c => new
                    {
                        TrmSettingPwrIsoSetId = c.Int(nullable: false, identity: true),
                        ParameterName = c.Int(nullable: false),
                        AlarmisOn = c.Int(nullable: false),
                        Returnable = c.Int(nullable: false),
                        Description = c.String(maxLength: 512),
                    })
                .PrimaryKey(t => t.TrmSettingPwrIsoSetId);
            
            // Runs after CreateTable, mirroring Up in reverse.
            DropColumn("dbo.TrmStatusPwrIsoAlarms", "AlarmComment");
            DropColumn("dbo.TrmStatusPwrIsoAlarms", "AlarmEmailFrequency");
        }
    }
}
