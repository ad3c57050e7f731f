/*
 * Entity Framework code-first migration that creates a status-history table for masterlinks and
 * adds four status columns to the existing MasterlinkSockets table. The migrations runner calls Up
 * to apply the change and Down to roll it back, and Down undoes Up's steps in reverse order.
 */
namespace DatabaseLibrary.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class Unknown_23013 : DbMigration
    {
        public override void Up()
        {
            // The only key is the identity column, and no foreign keys or indexes are declared for
            // the mut* columns.
            CreateTable(
                "dbo.StatusHistForMasterlinks",
                c => new
                    {
                        StatusHistForMasterlinkId = c.Int(nullable: false, identity: true),
                        mutSiaid = c.Int(nullable: false),
                        mutAssemblyLineId = c.Int(nullable: false),
                        mutMasterlinkId = c.String(maxLength: 512),
                        mutSocketId = c.Int(),
                        mutRemovalSocketId = c.Int(nullable: false),
                        syncTimestamp = c.DateTime(),
                        syncUser = c.String(maxLength: 128),
                        statusCodeAddInfo1 = c.String(maxLength: 128),
                        syncState = c.Int(nullable: false),
                        statusCode = c.String(maxLength: 512),
                        mutRessourceId = c.Int(),
                        createdBase = c.Int(nullable: false),
                        createdBaseDate = c.DateTime(),
                        createdBaseUser = c.String(maxLength: 128),
                        statusCodeAddInfo2 = c.String(maxLength: 128),
                    })
                .PrimaryKey(t => t.StatusHistForMasterlinkId);
            
            // This column is non-nullable and no default value is given here, so the provider
            // decides what existing rows receive.
            AddColumn("dbo.MasterlinkSockets", "StatusHistForMasterlinkId", c => c.Int(nullable: false));
            // This is a nullable int, while the history table stores statusCode as a string of up
            // to 512 characters.
            AddColumn("dbo.MasterlinkSockets", "StatusCode", c => c.Int());
            AddColumn("dbo.MasterlinkSockets", "StatusCodeAddInfo1", c => c.String(maxLength: 128));
            AddColumn("dbo.MasterlinkSockets", "StatusCodeAddInfo2", c => c.String(maxLength: 128));
        }
        
        public override void Down()
        {
            // Rolling back discards all data held in these columns and in the history table.
            DropColumn("dbo.MasterlinkSockets", "StatusCodeAddInfo2");
            DropColumn("dbo.MasterlinkSockets", "StatusCodeAddInfo1");
            DropColumn("dbo.MasterlinkSockets", "StatusCode");
            DropColumn("dbo.MasterlinkSockets", "StatusHistForMasterlinkId");
            DropTable("dbo.StatusHistForMasterlinks");
        }
    }
}
