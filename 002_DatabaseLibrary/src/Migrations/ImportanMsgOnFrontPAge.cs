/*
 * Adds two nullable columns to MasterlinkSockets on Up and removes them, with their data, on Down.
 */
namespace DatabaseLibrary.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class ImportanMsgOnFrontPAge : DbMigration
    {
        public override void Up()
        {
            // Existing rows get NULL in both columns because neither is marked non-nullable; the
            // text is capped at 2000 characters.
            AddColumn("dbo.MasterlinkSockets", "InfoOnMasterlinkAdminPage", c => c.String(maxLength: 2000));
            AddColumn("dbo.MasterlinkSockets", "InfoOnMasterlinkAdminRecTime", c => c.DateTime());
        }
        
        public override void Down()
        {
            DropColumn("dbo.MasterlinkSockets", "InfoOnMasterlinkAdminRecTime");
            DropColumn("dbo.MasterlinkSockets", "InfoOnMasterlinkAdminPage");
        }
    }
}
