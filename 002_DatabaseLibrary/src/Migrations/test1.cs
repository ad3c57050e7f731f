/*
 * Removes the nullable WebRegisteredTime date column from thirteen log-line tables on upgrade, and
 * re-adds it to the same tables on downgrade. Up and Down list the same tables in reverse order,
 * so a table added to one list must also be added to the other. Downgrading restores only the
 * column's definition; values dropped by Up are not brought back.
 */
using System;
using System.Data.Entity.Migrations;

namespace DatabaseLibrary.Migrations
{
    public partial class test1 : DbMigration
    {
        public override void Up()
        {
            // Table names mix Loglines and LogLines (InstantLogLines, ProbeLogLines), so keep each
            // spelling exactly as it stands here.
            DropColumn("dbo.AcmLoglines", "WebRegisteredTime");
            DropColumn("dbo.CaLoglines", "WebRegisteredTime");
            DropColumn("dbo.InstantLogLines", "WebRegisteredTime");
            DropColumn("dbo.ErLoglines", "WebRegisteredTime");
            DropColumn("dbo.GaLoglines", "WebRegisteredTime");
            DropColumn("dbo.IjLoglines", "WebRegisteredTime");
            DropColumn("dbo.LcsLoglines", "WebRegisteredTime");
            DropColumn("dbo.ProbeLogLines", "WebRegisteredTime");
            DropColumn("dbo.ReLoglines", "WebRegisteredTime");
            DropColumn("dbo.ScLoglines", "WebRegisteredTime");
            DropColumn("dbo.TcLoglines", "WebRegisteredTime");
            DropColumn("dbo.TrLoglines", "WebRegisteredTime");
            DropColumn("dbo.VoltLoglines", "WebRegisteredTime");
        }

        public override void Down()
        {
            // The column is re-added as a nullable DateTime with no default, so every existing row
            // holds null in it after a downgrade.
            AddColumn("dbo.VoltLoglines", "WebRegisteredTime", c => c.DateTime());
            AddColumn("dbo.TrLoglines", "WebRegisteredTime", c => c.DateTime());
            AddColumn("dbo.TcLoglines", "WebRegisteredTime", c => c.DateTime());
            AddColumn("dbo.ScLoglines", "WebRegisteredTime", c => c.DateTime());
            AddColumn("dbo.ReLoglines", "WebRegisteredTime", c => c.DateTime());
            AddColumn("dbo.ProbeLogLines", "WebRegisteredTime", c => c.DateTime());
            AddColumn("dbo.LcsLoglines", "WebRegisteredTime", c => c.DateTime());
            AddColumn("dbo.IjLoglines", "WebRegisteredTime", c => c.DateTime());
            AddColumn("dbo.GaLoglines", "WebRegisteredTime", c => c.DateTime());
            AddColumn("dbo.ErLoglines", "WebRegisteredTime", c => c.DateTime());
            AddColumn("dbo.InstantLogLines", "WebRegisteredTime", c => c.DateTime());
            AddColumn("dbo.CaLoglines", "WebRegisteredTime", c => c.DateTime());
            AddColumn("dbo.AcmLoglines", "WebRegisteredTime", c => c.DateTime());
        }
    }
}
