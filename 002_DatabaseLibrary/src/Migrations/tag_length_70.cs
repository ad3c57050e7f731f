/*
 * Widens Tags.Name from 32 to 1024 characters and leaves it nullable.
 */
namespace DatabaseLibrary.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class tag_length_70 : DbMigration
    {
        public override void Up()
        {
            AlterColumn("dbo.Tags", "Name", c => c.String(maxLength: 1024));
        }
        
        public override void Down()
        {
            // Narrowing back to 32 characters leaves no room for longer names saved after the
            // upgrade.
            AlterColumn("dbo.Tags", "Name", c => c.String(maxLength: 32));
        }
    }
}
