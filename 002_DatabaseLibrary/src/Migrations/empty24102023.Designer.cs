namespace DatabaseLibrary.Migrations {
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.4.4")]
    public sealed partial class empty24102023 : IMigrationMetadata {
        
        private readonly ResourceManager Resources = new ResourceManager(typeof(empty24102023));
        
        string IMigrationMetadata.Id {
            get { return "202310240846161_empty-24-10-2023"; }
        }
        
        string IMigrationMetadata.Source {
            get { return null; }
        }
        
        string IMigrationMetadata.Target {
            get { return Resources.GetString("Target"); }
        }
    }
}
