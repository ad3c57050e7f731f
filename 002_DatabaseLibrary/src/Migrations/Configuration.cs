namespace DatabaseLibrary.Migrations
{
    using System.Data.Entity;
    using System.Data.Entity.Migrations;
    using DatabaseLibrary.Repositories;

    internal sealed class Configuration : DbMigrationsConfiguration<EFDbContext>
    {
        public Configuration()
        {
            // Schema changes apply only through explicit migration classes, and model differences
            // are never migrated automatically.
            AutomaticMigrationsEnabled = false;
        }

        protected override void Seed(EFDbContext context)
        {
            //  This method will be called after migrating to the latest version.
        }
    }
}
