/*
 * Creates two independent tables, ApplicationVers and PathInformations, each keyed by an identity
 * integer and holding 128-character string columns and a nullable date; Down removes both.
 */
namespace DatabaseLibrary.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class PathInfo : DbMigration
    {
        public override void Up()
        {
            // Neither table has a foreign key to the other, so the order of creation does not
            // matter.
            CreateTable(
                "dbo.ApplicationVers",
                c => new
                    {
                        ApplicationVerId = c.Int(nullable: false, identity: true),
                        ApplicationVer = c.String(maxLength: 128),
                        ApplicationVerPolyFrom = c.String(maxLength: 128),
                        LastWarnUpdateDate = c.DateTime(),
                    })
                .PrimaryKey(t => t.ApplicationVerId);
            
            // SaveInBdAdapters is required at the database level, unlike the other non-key
            // columns.
            CreateTable(
                "dbo.PathInformations",
                c => new
                    {
                        PathInformationId = c.Int(nullable: false, identity: true),
                        SaveInBdAdapters = c.Int(nullable: false),
                        InSirProgramPathName = c.String(maxLength: 128),
                        Udate = c.DateTime(),
                    })
                .PrimaryKey(t => t.PathInformationId);
            
        }
        
        public override void Down()
        {
            // Tables are dropped in reverse creation order, and all rows stored in them are lost.
            DropTable("dbo.PathInformations");
            DropTable("dbo.ApplicationVers");
        }
    }
}
