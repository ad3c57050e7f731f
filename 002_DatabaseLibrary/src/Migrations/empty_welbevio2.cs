/*
 * Applies no schema change; running it only records the migration as applied.
 */
namespace DatabaseLibrary.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class empty_welbevio2 : DbMigration
    {
        public override void Up()
        {
        }

        public override void Down()
        {
        }
    }
}
