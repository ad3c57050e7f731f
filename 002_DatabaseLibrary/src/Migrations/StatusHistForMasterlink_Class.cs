namespace DatabaseLibrary.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.4.4")]
    public sealed class StatusHistForMasterlink_Class : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(StatusHistForMasterlink_Class));
        
        string IMigrationMetadata.Id
        {
            get { return "202301021432467_StatusHistForMasterlink_Class"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
        
        public override void Up()
        {
            base.CreateTable(
                "dbo.StatusHistForMasterlinks",
                c => new
                    {
                        StatusHistForMasterlinkId = c.Int(nullable: false, identity: true),
                        DatAdded = c.Int(nullable: false),
                        User = c.Int(nullable: false),
                        DevName = c.String(maxLength: 512),
                        DevSN = c.Int(),
                        status = c.Int(nullable: false),
                        Date = c.DateTime(),
                        statusCode = c.Int(nullable: false),
                        description = c.String(maxLength: 512),
                        devHWRev = c.Int(),
                        Place = c.Int(nullable: false),
                        Date1 = c.DateTime(),
                        Operation = c.Int(nullable: false),
                        remarks = c.String(maxLength: 512),
                        Drawing = c.Int(),
                        noaction = c.Int(nullable: false),
                        Date2 = c.DateTime(),
                    })
                .PrimaryKey(t => t.StatusHistForMasterlinkId);
            
            AddColumn("dbo.MasterlinkSockets", "MasterlinkStatusHistId", c => c.Int(nullable: false));
            AddColumn("dbo.MasterlinkSockets", "StatusCode", c => c.Int());
        }
        
        public override void Down()
        {
            DropColumn("dbo.MasterlinkSockets", "StatusCode");
            DropColumn("dbo.MasterlinkSockets", "MasterlinkStatusHistId");
            DropTable("dbo.StatusHistForMasterlinks");
        }
    }
}
