namespace DatabaseLibrary.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.4.4")]
    public sealed class startTimeForBilling1 : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(startTimeForBilling1));
        
        string IMigrationMetadata.Id
        {
            get { return "202301060920293_startTimeForBilling1"; }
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
                "dbo.BillSupervisings",
                c => new
                    {
                        BillSupervisingId = c.Int(nullable: false, identity: true),
                        BillingToBeManuallyOverseen = c.Int(nullable: false),
                        NbOfBillGenAttempts = c.Int(nullable: false),
                        StartTimeForLastGenerateBills = c.DateTime(nullable: false),
                        EndTime = c.DateTime(nullable: false),
                    })
                .PrimaryKey(t => t.BillSupervisingId);
            
            AddColumn("dbo.Customers", "BillSupervisingId", c => c.Int(nullable: false));
            CreateIndex("dbo.Customers", "BillSupervisingId");
            AddForeignKey("dbo.Customers", "BillSupervisingId", "dbo.BillSupervisings", "BillSupervisingId", cascadeDelete: true);
        }
        
        public override void Down()
        {
            DropForeignKey("dbo.Customers", "BillSupervisingId", "dbo.BillSupervisings");
            DropIndex("dbo.Customers", new[] { "BillSupervisingId" });
            DropColumn("dbo.Customers", "BillSupervisingId");
            DropTable("dbo.BillSupervisings");
        }
    }
}
