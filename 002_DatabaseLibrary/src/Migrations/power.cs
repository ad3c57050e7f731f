/*
 * Adds the nullable DateTime column AlarmValueDate to dbo.TrmStatusAndSettings, so existing rows
 * hold null, and Down drops it.
 */
namespace DatabaseLibrary.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class power : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.TrmStatusAndSettings", "AlarmValueDate", c => c.DateTime());
        }
        
        public override void Down()
        {
            DropColumn("dbo.TrmStatusAndSettings", "AlarmValueDate");
        }
    }
}
