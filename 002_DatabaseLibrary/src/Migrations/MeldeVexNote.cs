/*
 * Widens Ellanexs.Note from 25 to 255 characters; Down narrows it back.
 */
namespace DatabaseLibrary.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class MeldeVexNote : DbMigration
    {
        public override void Up()
        {
            AlterColumn("dbo.Ellanexs", "Note", c => c.String(maxLength:255));
        }
        
        public override void Down()
        {
            // Narrowing back needs every stored note to fit in 25 characters, or the alter fails.
            AlterColumn("dbo.Ellanexs", "Note", c => c.String(maxLength: 25));
        }
    }
}
