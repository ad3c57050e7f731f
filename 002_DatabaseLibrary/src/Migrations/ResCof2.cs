/*
 * Migration that adds a required boolean column AskForCertificate to the Probes table on Up and
 * drops it on Down.
 */
namespace DatabaseLibrary.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class ResCof2 : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.Probes", "AskForCertificate", c => c.Boolean(nullable: false));
        }
        
        public override void Down()
        {
            DropColumn("dbo.Probes", "AskForCertificate");
        }
    }
}
