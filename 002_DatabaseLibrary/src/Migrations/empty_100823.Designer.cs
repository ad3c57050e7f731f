namespace DatabaseLibrary.Migrations {
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.4.4")]
    public sealed partial class empty_100823 : IMigrationMetadata {
        
        private readonly ResourceManager Resources = new ResourceManager(typeof(empty_100823));
        
        string IMigrationMetadata.Id {
            get { return "202308101409555_empty_100823"; }
        }
        
        string IMigrationMetadata.Source {
            get { return null; }
        }
        
        string IMigrationMetadata.Target {
            get { return Resources.GetString("Target"); }
        }
    }
}
