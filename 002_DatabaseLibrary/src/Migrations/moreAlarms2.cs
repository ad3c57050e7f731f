/*
 * Removes the nullable ItrAcAlarm1 double from TrSensorTagAlarms; Down re-adds it, but with NULL
 * in every existing row.
 */
namespace DatabaseLibrary.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class moreAlarms2 : DbMigration
    {
        public override void Up()
        {
            DropColumn("dbo.TrSensorTagAlarms", "ItrAcAlarm1");
        }
        
        public override void Down()
        {
            AddColumn("dbo.TrSensorTagAlarms", "ItrAcAlarm1", c => c.Double());
        }
    }
}
