/*
 * Adds a nullable string HelpText column to dbo.MasterlinkStatusMessages; Down removes it,
 * discarding stored text, so the two steps mirror each other.
 */
namespace DatabaseLibrary.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class helpText : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.MasterlinkStatusMessages", "HelpText", c => c.String());
        }
        
        public override void Down()
        {
            DropColumn("dbo.MasterlinkStatusMessages", "HelpText");
        }
    }
}
