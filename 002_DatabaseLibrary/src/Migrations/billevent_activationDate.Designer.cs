namespace DatabaseLibrary.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.4.4")]
    public sealed partial class billevent_activationDate : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(billevent_activationDate));
        
        string IMigrationMetadata.Id
        {
            get { return "202211081225387_billevent_activationDate"; }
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
