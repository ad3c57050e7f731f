namespace DatabaseLibrary.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.4.4")]
    public sealed partial class merge_with_main_210927 : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(merge_with_main_210927));
        
        string IMigrationMetadata.Id
        {
            get { return "202109270955388_merge_with_main_210927"; }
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
