/*
 * Creates the dbo.StatusDfuUpdates table and adds a nullable StatusDfuUpdateId column to
 * dbo.MasterlinkSockets; Down drops the column first and then the table, reversing Up.
 */
namespace DatabaseLibrary.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class dfuChanges : DbMigration
    {
        public override void Up()
        {
            // Only the identity primary key is declared, with no foreign key to MasterlinkSockets,
            // and the three string columns are capped at 256 characters.
            CreateTable(
                "dbo.StatusDfuUpdates",
                c => new
                    {
                        StatusDfuUpdateId = c.Int(nullable: false, identity: true),
                        Status_number = c.Int(nullable: false),
                        Timestamp = c.DateTime(nullable: false),
                        Logged = c.Int(nullable: false),
                        InQueue = c.Int(nullable: false),
                        SettingsId = c.Int(nullable: false),
                        BTleMac = c.String(maxLength: 256),
                        ApType = c.String(maxLength: 256),
                        ApApplication = c.String(maxLength: 256),
                    })
                .PrimaryKey(t => t.StatusDfuUpdateId);
            
            // The column is nullable, so existing MasterlinkSockets rows simply receive NULL.
            AddColumn("dbo.MasterlinkSockets", "StatusDfuUpdateId", c => c.Int());
        }
        
        public override void Down()
        {
            DropColumn("dbo.MasterlinkSockets", "StatusDfuUpdateId");
            DropTable("dbo.StatusDfuUpdates");
        }
    }
}
