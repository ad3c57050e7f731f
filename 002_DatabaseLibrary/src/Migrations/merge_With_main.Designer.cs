namespace DatabaseLibrary.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.4.4")]
    public sealed partial class merge_With_main : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(merge_With_main));
        
        string IMigrationMetadata.Id
        {
            get { return "202108310732461_merge_With_main"; }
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
