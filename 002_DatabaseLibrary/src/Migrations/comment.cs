/*
 * Adds a nullable string CommentForSupport column to dbo.MasterlinkStatusMessages on Up; Down
 * drops that column and any text it holds.
 */
namespace DatabaseLibrary.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class comment : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.MasterlinkStatusMessages", "CommentForSupport", c => c.String());
        }
        
        public override void Down()
        {
            DropColumn("dbo.MasterlinkStatusMessages", "CommentForSupport");
        }
    }
}
