/*
 * Entity Framework migration adding one nullable double column, RlcsDc, to dbo.InstantLogLines;
 * Down drops it and any values stored there.
 */
namespace DatabaseLibrary.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class Added_RlcsDc_In_InstantLogLine : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.InstantLogLines", "RlcsDc", c => c.Double());
        }
        
        public override void Down()
        {
            DropColumn("dbo.InstantLogLines", "RlcsDc");
        }
    }
}
