/*
 * Adds an optional Note column of up to 2000 characters to MatSpecs, and Down drops it along with
 * its contents.
 */
namespace DatabaseLibrary.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class MatSpec1 : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.MatSpecs", "Note", c => c.String(maxLength: 2000));
        }
        
        public override void Down()
        {
            DropColumn("dbo.MatSpecs", "Note");
        }
    }
}
