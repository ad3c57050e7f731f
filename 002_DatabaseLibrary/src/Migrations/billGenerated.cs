namespace DatabaseLibrary.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.4.4")]
    public sealed class billGenerated : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(billGenerated));
        
        string IMigrationMetadata.Id
        {
            get { return "202301050806587_billGenerated"; }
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
            CreateTable(
                "dbo.CustPeriodBills",
                c => new
                    {
                        CustPeriodBillId = c.Int(nullable: false, identity: true),
                        CustomerId = c.Int(nullable: false),
                        BillFilePath = c.String(nullable: false, maxLength: 128),
                        PdfFilePath = c.Int(nullable: false),
                        BillStatusFlags = c.Int(nullable: false),
                        BillableStart = c.DateTime(nullable: false),
                        BillableEnd = c.DateTime(nullable: false),
                        BillCreatTime = c.DateTime(nullable: false),
                        BillLastUpdateTime = c.DateTime(nullable: false),
                        BillSha256 = c.Binary(),
                    })
                .PrimaryKey(t => t.CustPeriodBillId);
        }
        
        public override void Down()
        {
            DropTable("dbo.CustPeriodBills");
        }
    }
}
