/*
 * Drops the email frequency setting and the last-sent time from the two alarm tables. Down
 * re-creates both with their earlier types, but they start empty.
 */
namespace DatabaseLibrary.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class alarmer : DbMigration
    {
        public override void Up()
        {
            DropColumn("dbo.TrmSettingPwrIsoAlarms", "AlarmEmailFrequency");
            DropColumn("dbo.TrmStatusPwrIsoAlarms", "LastTimeEmailWasSent");
        }
        
        public override void Down()
        {
            // Nullable, which matches the column that power1111 created.
            AddColumn("dbo.TrmStatusPwrIsoAlarms", "LastTimeEmailWasSent", c => c.DateTime());
            AddColumn("dbo.TrmSettingPwrIsoAlarms", "AlarmEmailFrequency", c => c.Int(nullable: false));
        }
    }
}
