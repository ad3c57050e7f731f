/*
 * Schema migration that adds seven nullable date-time columns to the ProbeAlarms table in Up and
 * removes the same seven in Down, so the schema can move forward or back by one step.
 */
namespace DatabaseLibrary.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class missing_columns_from_alarm : DbMigration
    {
        public override void Up()
        {
            // No nullable argument is passed, which Entity Framework treats as nullable, so
            // existing rows get NULL and need no default value.
            AddColumn("dbo.ProbeAlarms", "EirFreeAlarmEmailDate", c => c.DateTime());
            AddColumn("dbo.ProbeAlarms", "JdcAlarmEmailDate", c => c.DateTime());
            AddColumn("dbo.ProbeAlarms", "UacAlarmEmailDate", c => c.DateTime());
            AddColumn("dbo.ProbeAlarms", "JacAlarmEmailDate", c => c.DateTime());
            AddColumn("dbo.ProbeAlarms", "RsAlarmEmailDate", c => c.DateTime());
            AddColumn("dbo.ProbeAlarms", "EdcAlarmEmailDate", c => c.DateTime());
            AddColumn("dbo.ProbeAlarms", "IdcAlarmEmailDate", c => c.DateTime());
        }
        
        public override void Down()
        {
            // Must name exactly the columns added in Up. Rolling back discards any dates stored in
            // them.
            DropColumn("dbo.ProbeAlarms", "EirFreeAlarmEmailDate");
            DropColumn("dbo.ProbeAlarms", "JdcAlarmEmailDate");
            DropColumn("dbo.ProbeAlarms", "UacAlarmEmailDate");
            DropColumn("dbo.ProbeAlarms", "JacAlarmEmailDate");
            DropColumn("dbo.ProbeAlarms", "RsAlarmEmailDate");
            DropColumn("dbo.ProbeAlarms", "EdcAlarmEmailDate");
            DropColumn("dbo.ProbeAlarms", "IdcAlarmEmailDate");
        }
    }
}
