/*
 * Caps Icls.PreviousTestSentToICLConToMasterlink at 512 characters; Down restores the unbounded
 * string column.
 */
namespace DatabaseLibrary.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class testILC02i2 : DbMigration
    {
        public override void Up()
        {
            // On SQL Server this fails if any stored value is longer than 512 characters.
            AlterColumn("dbo.Icls", "PreviousTestSentToICLConToMasterlink", c => c.String(maxLength: 512));
        }
        
        public override void Down()
        {
            AlterColumn("dbo.Icls", "PreviousTestSentToICLConToMasterlink", c => c.String());
        }
    }
}
