/*
 * Creates the dbo.DfuUpdateGenerals table with an identity key and a single string column on
 * upgrade, and drops it on downgrade.
 */
namespace DatabaseLibrary.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class dfuUpdateGeneral : DbMigration
    {
        public override void Up()
        {
            // datatype is nullable and limited to 255 characters; no index or foreign key is
            // created beyond the primary key.
            CreateTable(
                "dbo.DfuUpdateGenerals",
                c => new
                    {
                        DfuUpdateGeneralId = c.Int(nullable: false, identity: true),
                        datatype = c.String(maxLength: 255),
                    })
                .PrimaryKey(t => t.DfuUpdateGeneralId);
            
        }
        
        public override void Down()
        {
            DropTable("dbo.DfuUpdateGenerals");
        }
    }
}
