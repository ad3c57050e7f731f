using System.CodeDom.Compiler;
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Infrastructure;
using System.Resources;

namespace DatabaseLibrary.Migrations
{
    [GeneratedCode("EntityFramework.Migrations", "6.4.4")]
    public sealed partial class power1 : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(power1));

        string IMigrationMetadata.Id
        {
            get { return "202311231304441_power1"; }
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
