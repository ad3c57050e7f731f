namespace DatabaseLibrary.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.4.4")]
    public sealed partial class TrmRelayReleaseTime : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(TrmRelayReleaseTime));
        
        string IMigrationMetadata.Id
        {
            get { return "202106230933123_TrmRelayReleaseTime"; }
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
