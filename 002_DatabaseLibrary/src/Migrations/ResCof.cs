/*
 * Entity Framework migration that adds a required double column ResTempCoeff to the Probes table
 * on Up and drops it on Down.
 */
namespace DatabaseLibrary.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class ResCof : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.Probes", "ResTempCoeff", c => c.Double(nullable: false));
        }
        
        public override void Down()
        {
            DropColumn("dbo.Probes", "ResTempCoeff");
        }
    }
}
