namespace DatabaseLibrary.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.4.4")]
    public sealed partial class ukendt_21_06_29 : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(ukendt_21_06_29));
        
        string IMigrationMetadata.Id
        {
            get { return "202106290751056_ukendt_21_06_29"; }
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
