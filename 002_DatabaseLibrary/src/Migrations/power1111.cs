/*
 * Adds a nullable LastTimeEmailWasSent DateTime to dbo.TrmStatusPwrIsoAlarms, and Down drops it.
 * The alarmer migration, which comes later by migration Id, removes this column again.
 */
namespace DatabaseLibrary.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class power1111 : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.TrmStatusPwrIsoAlarms", "LastTimeEmailWasSent", c => c.DateTime());
        }
        
        public override void Down()
        {
            DropColumn("dbo.TrmStatusPwrIsoAlarms", "LastTimeEmailWasSent");
        }
    }
}
