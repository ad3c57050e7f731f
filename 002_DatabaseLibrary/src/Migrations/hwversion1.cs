/*
 * Replaces HwIobVersion with two new nullable integer columns and turns HwVersion back into text;
 * Down undoes each step.
 */
namespace DatabaseLibrary.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class hwversion1 : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.MasterlinkSockets", "HwVersionAsInt", c => c.Int());
            AddColumn("dbo.MasterlinkSockets", "HwIobVersionAsInt", c => c.Int());
            AlterColumn("dbo.MasterlinkSockets", "HwVersion", c => c.String(maxLength: 256));
            // Dropping the column discards every stored HwIobVersion value, and nothing here
            // copies it into the new columns.
            DropColumn("dbo.MasterlinkSockets", "HwIobVersion");
        }
        
        public override void Down()
        {
            // The re-added column comes back empty, so Down does not restore the dropped values.
            AddColumn("dbo.MasterlinkSockets", "HwIobVersion", c => c.Int());
            AlterColumn("dbo.MasterlinkSockets", "HwVersion", c => c.Int());
            DropColumn("dbo.MasterlinkSockets", "HwIobVersionAsInt");
            DropColumn("dbo.MasterlinkSockets", "HwVersionAsInt");
        }
    }
}
