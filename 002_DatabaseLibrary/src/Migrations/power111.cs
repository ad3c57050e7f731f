/*
 * Changes AlarmValue in TrmSettingPwrIsoAlarms from a nullable int to a nullable double, and Down
 * changes it back.
 */
namespace DatabaseLibrary.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class power111 : DbMigration
    {
        public override void Up()
        {
            AlterColumn("dbo.TrmSettingPwrIsoAlarms", "AlarmValue", c => c.Double());
        }
        
        public override void Down()
        {
            // Fractional alarm values are lost in this conversion.
            AlterColumn("dbo.TrmSettingPwrIsoAlarms", "AlarmValue", c => c.Int());
        }
    }
}
