/*
 * Widens Probes.SensorTagComment from 512 to 2048 characters; the column stays nullable in both
 * directions.
 */
namespace DatabaseLibrary.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class commentFieldEnlargedTo2048 : DbMigration
    {
        public override void Up()
        {
            AlterColumn("dbo.Probes", "SensorTagComment", c => c.String(maxLength: 2048));
        }
        
        public override void Down()
        {
            // Restoring the 512 limit leaves no room for longer comments saved after the upgrade.
            AlterColumn("dbo.Probes", "SensorTagComment", c => c.String(maxLength: 512));
        }
    }
}
