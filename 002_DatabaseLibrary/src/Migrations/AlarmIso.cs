/*
 * Defines an Entity Framework 6 migration that creates two standalone tables,
 * TrmSettingPwrIsoAlarms and TrmStatusPwrIsoAlarms, each keyed by an identity integer. Down
 * removes both tables again.
 */
namespace DatabaseLibrary.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AlarmIso : DbMigration
    {
        /// <summary>
        /// Neither table references the other: there are no foreign keys or indexes, so the two
        /// CreateTable calls could run in either order.
        /// </summary>
        public override void Up()
        {
            // Only ValidityAlert, ID_AlertTurnedOn and Message are nullable. The other columns
            // have no default value, so every insert must supply them.
            CreateTable(
                "dbo.TrmSettingPwrIsoAlarms",
                c => new
                    {
                        TrmSettingPwrIsoAlarmId = c.Int(nullable: false, identity: true),
                        SettingId = c.Int(nullable: false),
                        isEnableReminder = c.Boolean(nullable: false),
                        isValidity = c.Boolean(nullable: false),
                        ValidityAlert = c.Int(),
                        ID_AlertTurnedOn = c.Int(),
                        Message = c.String(),
                        isDel = c.Boolean(nullable: false),
                        ModifyId = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.TrmSettingPwrIsoAlarmId);
            
            // isAlarm is stored as an integer, not a boolean. AlarmFire, AlarmStop, Duration and
            // isCancel may all stay null.
            CreateTable(
                "dbo.TrmStatusPwrIsoAlarms",
                c => new
                    {
                        TrmStatusPwrIsoAlarmId = c.Int(nullable: false, identity: true),
                        isAlarm = c.Int(nullable: false),
                        AlarmFire = c.DateTime(),
                        Duration = c.Int(),
                        isCancel = c.Boolean(),
                        AlarmStop = c.DateTime(),
                        isDel = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.TrmStatusPwrIsoAlarmId);
            
        }
        
        public override void Down()
        {
            // Tables are dropped in reverse creation order. With no foreign keys between them,
            // this order is not required.
            DropTable("dbo.TrmStatusPwrIsoAlarms");
            DropTable("dbo.TrmSettingPwrIsoAlarms");
        }
    }
}
