namespace DatabaseLibrary.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;

    [GeneratedCode("EntityFramework.Migrations", "6.4.4")]
    public sealed partial class batTampPwr11 : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(batTampPwr11));

        string IMigrationMetadata.Id
        {
            get { return "202312051247517_batTampPwr11"; }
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
