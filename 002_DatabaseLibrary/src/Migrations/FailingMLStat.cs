/*
 * Creates the FailingMLStats table when applied and drops it when reverted, so Down exactly undoes
 * Up.
 */
namespace DatabaseLibrary.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class FailingMLStat : DbMigration
    {
        public override void Up()
        {
            // FailingMLStatId is an identity key the database assigns; ClientComputerId and
            // ConnectionId are plain integers, with no foreign keys or indexes declared.
            CreateTable(
                "dbo.FailingMLStats",
                c => new
                    {
                        FailingMLStatId = c.Int(nullable: false, identity: true),
                        ClientComputerId = c.Int(nullable: false),
                        ConnectionId = c.Int(nullable: false),
                        ErrorDateTime = c.DateTime(nullable: false),
                        ErrorCode = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.FailingMLStatId);
            
        }
        
        public override void Down()
        {
            DropTable("dbo.FailingMLStats");
        }
    }
}
