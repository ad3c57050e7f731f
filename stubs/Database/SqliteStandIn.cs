// Stand-in for the SQL Server database the files are written for (it can't be had here):
// the entry point a host or a test calls at its start so that every `new EFDbContext()` opens
// a SQLite database file through EF6's SQLite provider (System.Data.SQLite.EF6).
using System;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;

namespace Stubs.DatabaseStandIn
{
    /// <summary>
    /// Usage at the start of a host or test:
    /// <code>
    /// SqliteStandIn.Install("test.db");                      // once per process; later calls only switch the file
    /// using (var ctx = new EFDbContext()) SqliteStandIn.CreateSchemaIfNew(ctx);
    /// </code>
    /// A fresh database is a path to a file that does not exist yet: SQLite creates the file on
    /// the first connection and CreateSchemaIfNew creates the tables from the context's model.
    /// </summary>
    public static class SqliteStandIn
    {
        private static readonly object Sync = new object();
        private static volatile string dbFilePath;
        private static bool installed;

        /// <summary>The database file that new connections open (the setting the factory reads).</summary>
        public static string DbFilePath
        {
            get { return dbFilePath; }
        }

        /// <summary>
        /// Sets the database file and, the first time, installs the SQLite DbConfiguration for the
        /// process (EF allows one configuration per process, set before the first context is used).
        /// Later calls only switch the file that new connections open.
        /// </summary>
        public static void Install(string path)
        {
            if (string.IsNullOrWhiteSpace(path))
                throw new ArgumentException("A database file path is needed.", nameof(path));
            lock (Sync)
            {
                dbFilePath = System.IO.Path.GetFullPath(path);
                if (!installed)
                {
                    try
                    {
                        DbConfiguration.SetConfiguration(new SqliteDbConfiguration());
                    }
                    catch (InvalidOperationException)
                    {
                        // EF already runs on a configuration: fine only if it is this one (found by
                        // EF itself in the context's assembly), otherwise it would not reach SQLite.
                        if (!(DbConfiguration.DependencyResolver.GetService(typeof(IDbConnectionFactory), null) is SqliteConnectionFactory))
                            throw;
                    }
                    // SQL Server's CHARINDEX, which EF's SQLite provider emits for string.Contains,
                    // on every connection opened from now on.
                    System.Data.SQLite.SQLiteFunction.RegisterFunction(typeof(SqliteCharIndexFunction));
                    installed = true;
                }
            }
        }

        /// <summary>
        /// Creates the context's tables that the database lacks (all of them in a new file).
        /// Returns the number of tables created.
        /// </summary>
        public static int CreateSchemaIfNew(DbContext context)
        {
            return SqliteSchemaCreator.CreateMissingTables(context);
        }
    }
}
