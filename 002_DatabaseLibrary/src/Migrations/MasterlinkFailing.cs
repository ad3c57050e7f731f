/*
 * Creates the MasterlinkFailings table when applied and drops it when reverted, so the two methods
 * must stay exact opposites.
 */
namespace DatabaseLibrary.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class MasterlinkFailing : DbMigration
    {
        public override void Up()
        {
            // MasterlinkFailingId is an auto-numbered key, UserId and IoPort are nullable strings,
            // and SleepDate must always hold a value.
            CreateTable(
                "dbo.MasterlinkFailings",
                c => new
                    {
                        MasterlinkFailingId = c.Int(nullable: false, identity: true),
                        UserId = c.String(),
                        IoPort = c.String(),
                        SleepDate = c.DateTime(nullable: false),
                    })
                .PrimaryKey(t => t.MasterlinkFailingId);
            
        }
        
        public override void Down()
        {
            DropTable("dbo.MasterlinkFailings");
        }
    }
}
