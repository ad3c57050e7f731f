/*
 * Reshapes the power alarm schema: Up replaces the primary and secondary alarm columns of
 * TrmSettingPwrIsoAlarms with a single set of alarm columns and adds the TrmSettingPwrIsoSets
 * table, and Down reverses each step in the opposite order. No step copies values between old and
 * new columns, so data in dropped columns is lost either way.
 */
namespace DatabaseLibrary.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class power1 : DbMigration
    {
        public override void Up()
        {
            // The new table keeps an int TrmSettingPwrIsoAlarmId and a PowerAlarmComment of at
            // most 512 characters, but declares no foreign key or index on that id.
            CreateTable(
                "dbo.TrmSettingPwrIsoSets",
                c => new
                    {
                        TrmSettingPwrIsoSetId = c.Int(nullable: false, identity: true),
                        LowSet = c.Int(nullable: false),
                        TrmSettingPwrIsoAlarmId = c.Int(nullable: false),
                        PowerAlarmComment = c.String(maxLength: 512),
                    })
                .PrimaryKey(t => t.TrmSettingPwrIsoSetId);
            
            // MyPowerAlarmType is added to both the setting and the status alarm tables.
            AddColumn("dbo.TrmSettingPwrIsoAlarms", "MyPowerAlarmType", c => c.Int(nullable: false));
            AddColumn("dbo.TrmSettingPwrIsoAlarms", "AlarmEnabled", c => c.Boolean(nullable: false));
            AddColumn("dbo.TrmSettingPwrIsoAlarms", "AlarmValue", c => c.Int());
            AddColumn("dbo.TrmSettingPwrIsoAlarms", "AlarmIsReset", c => c.Boolean(nullable: false));
            AddColumn("dbo.TrmStatusPwrIsoAlarms", "MyPowerAlarmType", c => c.Int(nullable: false));
            // These drops run after the adds, so the table never loses all of its alarm columns at
            // once.
            DropColumn("dbo.TrmSettingPwrIsoAlarms", "PrimaryAlarmEnabled");
            DropColumn("dbo.TrmSettingPwrIsoAlarms", "SecondaryAlarmEnabled");
            DropColumn("dbo.TrmSettingPwrIsoAlarms", "PrimaryAlarmValue");
            DropColumn("dbo.TrmSettingPwrIsoAlarms", "SecondaryAlarmValue");
            DropColumn("dbo.TrmSettingPwrIsoAlarms", "PowerAlarmComment");
            DropColumn("dbo.TrmSettingPwrIsoAlarms", "PowerAlarmIsReset");
            DropColumn("dbo.TrmSettingPwrIsoAlarms", "PowerAlarmEmailFrequency");
        }
        
        public override void Down()
        {
            // The restored columns start empty, and PowerAlarmComment comes back without the 512
            // length limit it has in the new table.
            AddColumn("dbo.TrmSettingPwrIsoAlarms", "PowerAlarmEmailFrequency", c => c.Int(nullable: false));
            AddColumn("dbo.TrmSettingPwrIsoAlarms", "PowerAlarmIsReset", c => c.Boolean(nullable: false));
            AddColumn("dbo.TrmSettingPwrIsoAlarms", "PowerAlarmComment", c => c.String());
            AddColumn("dbo.TrmSettingPwrIsoAlarms", "SecondaryAlarmValue", c => c.Int());
            AddColumn("dbo.TrmSettingPwrIsoAlarms", "PrimaryAlarmValue", c => c.Int());
            AddColumn("dbo.TrmSettingPwrIsoAlarms", "SecondaryAlarmEnabled", c => c.Boolean(nullable: false));
            AddColumn("dbo.TrmSettingPwrIsoAlarms", "PrimaryAlarmEnabled", c => c.Boolean(nullable: false));
            DropColumn("dbo.TrmStatusPwrIsoAlarms", "MyPowerAlarmType");
            DropColumn("dbo.TrmSettingPwrIsoAlarms", "AlarmIsReset");
            DropColumn("dbo.TrmSettingPwrIsoAlarms", "AlarmValue");
            DropColumn("dbo.TrmSettingPwrIsoAlarms", "AlarmEnabled");
            DropColumn("dbo.TrmSettingPwrIsoAlarms", "MyPowerAlarmType");
            // The new table is dropped last, mirroring its creation first in Up.
            DropTable("dbo.TrmSettingPwrIsoSets");
        }
    }
}
