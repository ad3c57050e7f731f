namespace DatabaseLibrary.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.4.4")]
    public sealed partial class moreAlarms : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(moreAlarms));
        
        string IMigrationMetadata.Id
        {
            get { return "202106180848345_moreAlarms"; }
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
