namespace DatabaseLibrary.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.4.4")]
    public sealed partial class Unknown_23013 : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(Unknown_23013));
        
        string IMigrationMetadata.Id
        {
            get { return "202301130926146_Unknown_23013"; }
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
