namespace DatabaseLibrary.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.4.4")]
    public sealed partial class missing_columns_from_alarm : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(missing_columns_from_alarm));
        
        string IMigrationMetadata.Id
        {
            get { return "202105190754497_missing_columns_from_alarm"; }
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
