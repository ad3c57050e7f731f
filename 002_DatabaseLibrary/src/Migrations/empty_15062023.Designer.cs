namespace DatabaseLibrary.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.4.4")]
    public sealed partial class empty_15062023 : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(empty_15062023));
        
        string IMigrationMetadata.Id
        {
            get { return "202306150643533_empty_15-06-2023"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
    }
}
