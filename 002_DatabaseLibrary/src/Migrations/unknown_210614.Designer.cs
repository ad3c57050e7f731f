namespace DatabaseLibrary.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.4.4")]
    public sealed partial class unknown_210614 : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(unknown_210614));
        
        string IMigrationMetadata.Id
        {
            get { return "202106141205390_unknown_210614"; }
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
