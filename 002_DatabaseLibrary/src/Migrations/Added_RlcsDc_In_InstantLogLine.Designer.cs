namespace DatabaseLibrary.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.4.4")]
    public sealed partial class Added_RlcsDc_In_InstantLogLine : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(Added_RlcsDc_In_InstantLogLine));
        
        string IMigrationMetadata.Id
        {
            get { return "202106301516252_Added_RlcsDc_In_InstantLogLine"; }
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
