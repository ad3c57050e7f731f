namespace DatabaseLibrary.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.4.4")]
    public sealed class empty_210518 : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(empty_210518));
        
        string IMigrationMetadata.Id
        {
            get { return "202105180716148_empty_210518"; }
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
                "dbo.TrMonitorModules",
                c => new
                    {
                        TrMonitorModuleId = c.Int(nullable: false, identity: true),
                        TrMonitorModules_Oid = c.Int(nullable: false),
                        TrMonitorModules_OptimisticLockField = c.Int(),
                        TrMonitorModules_GCRecord = c.Int(),
                        TrMonitorModules_OptimisticLockFieldInDB = c.DateTime(nullable: false),
                        TrMonitorModules_OptimisticLockFieldDirty = c.Int(),
                        TrMonitorModules_ModuleOId = c.Int(nullable: false),
                        IMPwhSection_Oid = c.Int(),
                        TrMonitorModules_IsCancelled = c.Boolean(nullable: false),
                        TrMonitorModules_CancelledBy = c.Int(),
                        TrMonitorModules_Animation_OptimisticLockField = c.Int(),
                        TrMonitorModules_Animation_GCRecord = c.Int(),
                        TrMonitorModules_Animation_OptimisticLockFieldInDB = c.DateTime(nullable: false),
                        TrMonitorModules_Animation_OptimisticLockFieldDirty = c.Int(),
                        TrMonitorModules_Animation_Duration = c.Int(),
                        TrMonitorModules_Animation_MState = c.Boolean(nullable: false),
                        TrMonitorModules_Animation_Messages = c.String(),
                        TrMonitorModules_Animation_MissingName = c.Int(),
                        TrMonitorModules_Animation_TakeToAttendence = c.Int(),
                        TrMonitorModules_Animation_DisersData = c.String(),
                        TrMonitorModules_Animation_Speed = c.Int(),
                        TrMonitorModules_Animation_GCAllDone = c.Boolean(nullable: false),
                        TrMonitorModules_Animation_MissingNameVoice = c.Int(),
                        TrMonitorModules_Animation_MissingNameMessage = c.Int(),
                        TrMonitorModules_Animation_TakeToAttendenceMessage = c.Int(),
                        TrMonitorModules_Animation_TakeToAttendenceVoice = c.Int(),
                        TrMonitorModules_Animation_MissingCut = c.Int(),
                        TrMonitorModules_Animation_MissingTypeol = c.Int(),
                        TrMonitorModules_Animation_GenderText = c.String(),
                        TrMonitorModules_Gender_Oid = c.Int(),
                        TrMonitorModules_Animation_Family = c.Int(),
                        TrMonitorModules_Animation_Middle = c.Int(),
                        TrMonitorModules_Animation_Middle2 = c.Int(),
                        TrMonitorModules_Animation_Name = c.Int(),
                        TrMonitorModules_Animation_NameText = c.String(),
                        TrMonitorModules_Animation_NewEmployeeNo = c.Int(),
                        TrMonitorModules_Animation_AttendenceTime = c.DateTime(nullable: false),
                        TrMonitorModules_Animation_AttendencesType = c.Int(),
                        TrMonitorModules_Animation_TransactionTime = c.Int(),
                        TrMonitorModules_Animation_Attend_Oid = c.Int(),
                        TrMonitorModules_ULM_Floor_Oid = c.Int(),
                    })
                .PrimaryKey(t => t.TrMonitorModuleId);
            
        }
        
        public override void Down()
        {
        }
    }
}
