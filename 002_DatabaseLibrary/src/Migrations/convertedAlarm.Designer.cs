namespace DatabaseLibrary.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;

    [GeneratedCode("EntityFramework.Migrations", "6.4.4")]
    public sealed partial class convertedAlarm : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(convertedAlarm));

        string IMigrationMetadata.Id
        {
            get { return "202312080816409_convertedAlarm"; }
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
