/*
 * Entity Framework migration whose empty Up and Down leave the schema unchanged.
 */
namespace DatabaseLibrary.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class empty_welbevio_123 : DbMigration
    {
        public override void Up()
        {
        }

        public override void Down()
        {
        }
    }
}
