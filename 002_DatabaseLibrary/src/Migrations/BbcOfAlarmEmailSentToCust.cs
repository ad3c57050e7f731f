/*
 * Adds the required Boolean column BbcOfAlarmEmailSentToCust to dbo.AdminEmails on upgrade and
 * removes it on downgrade.
 */
namespace DatabaseLibrary.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class BbcOfAlarmEmailSentToCust : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.AdminEmails", "BbcOfAlarmEmailSentToCust", c => c.Boolean(nullable: false));
        }
        
        public override void Down()
        {
            // Dropping the column discards any values stored in it.
            DropColumn("dbo.AdminEmails", "BbcOfAlarmEmailSentToCust");
        }
    }
}
