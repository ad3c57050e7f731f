/*
 * Adds four nullable columns to Icls on Up; Down drops them in reverse order, losing their data.
 */
namespace DatabaseLibrary.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class testILC02i : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.Icls", "TestCmdToICLConToMasterlink", c => c.String(maxLength: 512));
            // DateTime columns are nullable by default, so existing rows get NULL here and in
            // TestCmdSent.
            AddColumn("dbo.Icls", "TestCmdDefined", c => c.DateTime());
            AddColumn("dbo.Icls", "TestCmdSent", c => c.DateTime());
            // Without a maxLength this column is unbounded (nvarchar(max) on SQL Server);
            // testILC02i2 later caps it at 512.
            AddColumn("dbo.Icls", "PreviousTestSentToICLConToMasterlink", c => c.String());
        }
        
        public override void Down()
        {
            DropColumn("dbo.Icls", "PreviousTestSentToICLConToMasterlink");
            DropColumn("dbo.Icls", "TestCmdSent");
            DropColumn("dbo.Icls", "TestCmdDefined");
            DropColumn("dbo.Icls", "TestCmdToICLConToMasterlink");
        }
    }
}
