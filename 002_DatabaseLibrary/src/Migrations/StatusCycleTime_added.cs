/*
 * Migration whose Up and Down are both empty, so it changes no table or column when applied or
 * reverted.
 */
namespace DatabaseLibrary.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class StatusCycleTime_added : DbMigration
    {
        public override void Up()
        {
        }
        
        public override void Down()
        {
        }
    }
}
