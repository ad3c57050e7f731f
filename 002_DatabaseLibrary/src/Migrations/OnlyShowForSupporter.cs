/*
 * Adds a required boolean flag to Histories on Up and drops it on Down.
 */
namespace DatabaseLibrary.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class OnlyShowForSupporter : DbMigration
    {
        public override void Up()
        {
            // Non-nullable, so EF's SQL Server generator gives existing rows the value false.
            AddColumn("dbo.Histories", "OnlyShowForSupporter", c => c.Boolean(nullable: false));
        }
        
        public override void Down()
        {
            DropColumn("dbo.Histories", "OnlyShowForSupporter");
        }
    }
}
