/*
 * Adds a nullable text column of up to 2048 characters to Icls; Down removes it along with its
 * data.
 */
namespace DatabaseLibrary.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class ResponseFromMasterlinkToTempCommand : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.Icls", "ResponseFromMasterlinkToTempCommand", c => c.String(maxLength: 2048));
        }
        
        public override void Down()
        {
            DropColumn("dbo.Icls", "ResponseFromMasterlinkToTempCommand");
        }
    }
}
