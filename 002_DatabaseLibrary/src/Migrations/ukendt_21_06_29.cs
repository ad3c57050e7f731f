/*
 * Entity Framework migration whose empty Up and Down leave the schema unchanged.
 */
namespace DatabaseLibrary.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class ukendt_21_06_29 : DbMigration
    {
        public override void Up()
        {
        }

        public override void Down()
        {
        }
    }
}
