/*
 * Widens Pipelines.Name from 32 to 1024 characters, keeping it non-nullable; Down narrows it back.
 */
namespace DatabaseLibrary.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class pipe_length_70 : DbMigration
    {
        public override void Up()
        {
            AlterColumn("dbo.Pipelines", "Name", c => c.String(nullable: false, maxLength: 1024));
        }
        
        public override void Down()
        {
            // Names longer than 32 characters saved after the upgrade no longer fit once this
            // runs.
            AlterColumn("dbo.Pipelines", "Name", c => c.String(nullable: false, maxLength: 32));
        }
    }
}
