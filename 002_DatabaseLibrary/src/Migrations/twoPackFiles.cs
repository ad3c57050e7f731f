/*
 * Adds a non-nullable integer FwPacketType column to dbo.PacketsForFwUpdates and drops it on
 * rollback.
 */
namespace DatabaseLibrary.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class twoPackFiles : DbMigration
    {
        public override void Up()
        {
            // Existing packet rows receive 0 through the default value.
            AddColumn("dbo.PacketsForFwUpdates", "FwPacketType", c => c.Int(nullable: false, defaultValue: 0));
        }
        
        public override void Down()
        {
            DropColumn("dbo.PacketsForFwUpdates", "FwPacketType");
        }
    }
}
