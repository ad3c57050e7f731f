/*
 * Adds a non-nullable integer DfuCondition column to dbo.Masterlinks, filling existing rows with
 * 0, and drops it on rollback.
 */
namespace DatabaseLibrary.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class DfuForced : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.Masterlinks", "DfuCondition", c => c.Int(nullable: false, defaultValue: 0));
        }
        
        public override void Down()
        {
            DropColumn("dbo.Masterlinks", "DfuCondition");
        }
    }
}
