/*
 * Converts HwVersion and HwIobVersion on MasterlinkSockets from text of up to 256 characters to
 * nullable integers, and back again in Down.
 */
namespace DatabaseLibrary.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class hwversion : DbMigration
    {
        public override void Up()
        {
            // Every existing text value must convert to an integer, or the change fails.
            AlterColumn("dbo.MasterlinkSockets", "HwVersion", c => c.Int());
            AlterColumn("dbo.MasterlinkSockets", "HwIobVersion", c => c.Int());
        }
        
        public override void Down()
        {
            AlterColumn("dbo.MasterlinkSockets", "HwIobVersion", c => c.String(maxLength: 256));
            AlterColumn("dbo.MasterlinkSockets", "HwVersion", c => c.String(maxLength: 256));
        }
    }
}
