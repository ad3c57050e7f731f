namespace DatabaseLibrary.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.4.4")]
    public sealed partial class ZoneId_Added_To_Tag_Table : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(ZoneId_Added_To_Tag_Table));
        
        string IMigrationMetadata.Id
        {
            get { return "202203150831273_ZoneId_Added_To_Tag_Table"; }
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
