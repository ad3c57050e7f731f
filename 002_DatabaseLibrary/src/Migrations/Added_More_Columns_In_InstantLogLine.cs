/*
 * Entity Framework migration that adds nullable double columns IonLcs and IoffLcs to
 * dbo.InstantLogLines, so rows already in the table get NULL there.
 */
namespace DatabaseLibrary.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class Added_More_Columns_In_InstantLogLine : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.InstantLogLines", "IonLcs", c => c.Double());
            AddColumn("dbo.InstantLogLines", "IoffLcs", c => c.Double());
        }
        
        public override void Down()
        {
            // Down drops the columns in the reverse of Up's order.
            DropColumn("dbo.InstantLogLines", "IoffLcs");
            DropColumn("dbo.InstantLogLines", "IonLcs");
        }
    }
}
