/*
 * Creates the PacketsForFwUpdates table with an identity key, an unbounded DataPacket string and a
 * Crc string capped at 128 characters, and drops the table on rollback.
 */
namespace DatabaseLibrary.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class dfuUpdate : DbMigration
    {
        public override void Up()
        {
            CreateTable(
                "dbo.PacketsForFwUpdates",
                c => new
                    {
                        PacketsForFwUpdateId = c.Int(nullable: false, identity: true),
                        DataPacket = c.String(),
                        Crc = c.String(maxLength: 128),
                    })
                .PrimaryKey(t => t.PacketsForFwUpdateId);
            
        }
        
        public override void Down()
        {
            // Dropping the table discards every stored packet row.
            DropTable("dbo.PacketsForFwUpdates");
        }
    }
}
