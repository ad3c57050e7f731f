/*
 * Adds a nullable double TempProbe column to ProbeLogLines; rows already logged hold NULL there,
 * and Down drops it.
 */
namespace DatabaseLibrary.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class TempProbe : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.ProbeLogLines", "TempProbe", c => c.Double());
        }
        
        public override void Down()
        {
            DropColumn("dbo.ProbeLogLines", "TempProbe");
        }
    }
}
