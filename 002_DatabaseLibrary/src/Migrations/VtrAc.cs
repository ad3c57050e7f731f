/*
 * Adds six nullable string columns to dbo.KeyDataViews for the minimum, maximum and average of the
 * DC and AC readings, and Down drops them again.
 */
namespace DatabaseLibrary.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class VtrAc : DbMigration
    {
        public override void Up()
        {
            // Each column holds text up to 128 characters, not a number, so code reading these
            // values must parse them.
            AddColumn("dbo.KeyDataViews", "VtrDcMax", c => c.String(maxLength: 128));
            AddColumn("dbo.KeyDataViews", "VtrDcMin", c => c.String(maxLength: 128));
            AddColumn("dbo.KeyDataViews", "VtrDcAvg", c => c.String(maxLength: 128));
            AddColumn("dbo.KeyDataViews", "VtrAcMax", c => c.String(maxLength: 128));
            AddColumn("dbo.KeyDataViews", "VtrAcMin", c => c.String(maxLength: 128));
            AddColumn("dbo.KeyDataViews", "VtrAcAvg", c => c.String(maxLength: 128));
        }
        
        /// <summary>
        /// Drops the columns in the reverse of Up's order.
        /// </summary>
        public override void Down()
        {
            DropColumn("dbo.KeyDataViews", "VtrAcAvg");
            DropColumn("dbo.KeyDataViews", "VtrAcMin");
            DropColumn("dbo.KeyDataViews", "VtrAcMax");
            DropColumn("dbo.KeyDataViews", "VtrDcAvg");
            DropColumn("dbo.KeyDataViews", "VtrDcMin");
            DropColumn("dbo.KeyDataViews", "VtrDcMax");
        }
    }
}
