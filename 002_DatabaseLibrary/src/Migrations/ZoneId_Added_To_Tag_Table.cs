/*
 * Adds a required integer ZoneId column to dbo.Tags on upgrade and drops it again on downgrade.
 */
namespace DatabaseLibrary.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class ZoneId_Added_To_Tag_Table : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.Tags", "ZoneId", c => c.Int(nullable: false));
        }
        
        public override void Down()
        {
            DropColumn("dbo.Tags", "ZoneId");
        }
    }
}
