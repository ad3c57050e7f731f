/*
 * Adds three columns to dbo.EmailContents on upgrade and removes them on downgrade. Down drops
 * them in the reverse order of Up.
 */
using System;
using System.Data.Entity.Migrations;

namespace DatabaseLibrary.Migrations
{
    public partial class EmailContentUpdate : DbMigration
    {
        public override void Up()
        {
            // Passing false makes the status column non-nullable, while the two date columns below
            // are nullable.
            AddColumn("dbo.EmailContents", "MyStatusForSending", c => c.Int(false));
            AddColumn("dbo.EmailContents", "CreatedDate", c => c.DateTime());
            AddColumn("dbo.EmailContents", "SentDate", c => c.DateTime());
        }

        public override void Down()
        {
            DropColumn("dbo.EmailContents", "SentDate");
            DropColumn("dbo.EmailContents", "CreatedDate");
            DropColumn("dbo.EmailContents", "MyStatusForSending");
        }
    }
}
