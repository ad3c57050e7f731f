/*
 * Migration that adds a nullable ActivationDate column to BillEvents, so existing rows get NULL;
 * Down drops the column along with any dates stored in it.
 */
namespace DatabaseLibrary.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class billevent_activationDate : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.BillEvents", "ActivationDate", c => c.DateTime());
        }
        
        public override void Down()
        {
            DropColumn("dbo.BillEvents", "ActivationDate");
        }
    }
}
