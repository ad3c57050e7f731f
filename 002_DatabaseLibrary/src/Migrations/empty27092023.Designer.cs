namespace DatabaseLibrary.Migrations {
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.4.4")]
    public sealed partial class empty27092023 : IMigrationMetadata {
        
        private readonly ResourceManager Resources = new ResourceManager(typeof(empty27092023));
        
        string IMigrationMetadata.Id {
            get { return "202309271206302_empty-27-09-2023"; }
        }
        
        string IMigrationMetadata.Source {
            get { return null; }
        }
        
        string IMigrationMetadata.Target {
            get { return Resources.GetString("Target"); }
        }
    }
}
