// Stand-in for the SQL Server connection of the database the files are written for: EF6's default
// connection factory, making a SQLite connection to the file set by SqliteStandIn.Install.
using System;
using System.Data.Common;
using System.Data.Entity.Infrastructure;
using System.Data.SQLite;

namespace Stubs.DatabaseStandIn
{
    /// <summary>
    /// Makes the connection for every context built by name (EFDbContext's parameterless
    /// constructor). Options: BinaryGUID=False stores Guids as text so Guid parameters match,
    /// DateTimeKind=Utc reads times back as UTC as the code compares them, Foreign Keys=True
    /// enforces the model's foreign keys. Enlist=False keeps connections out of a TransactionScope:
    /// EF opens a new connection for each query or save, and SQLite can't share one transaction
    /// between them (the second connection's BEGIN waits on the first one's lock until "database
    /// is locked"), so on the stand-in each SaveChanges commits in its own transaction.
    /// </summary>
    public class SqliteConnectionFactory : IDbConnectionFactory
    {
        public static string ConnectionStringFor(string dbFilePath)
        {
            SQLiteConnectionStringBuilder builder = new SQLiteConnectionStringBuilder();
            builder.DataSource = dbFilePath;
            builder.BinaryGUID = false;
            builder.DateTimeKind = DateTimeKind.Utc;
            builder.ForeignKeys = true;
            builder.Enlist = false;
            return builder.ConnectionString;
        }

        public DbConnection CreateConnection(string nameOrConnectionString)
        {
            // A full connection string is used as given; a context name gets the configured file.
            if (nameOrConnectionString != null && nameOrConnectionString.Contains("="))
                return new SQLiteConnection(nameOrConnectionString);
            string path = SqliteStandIn.DbFilePath;
            if (path == null)
                throw new InvalidOperationException("No database file set: call SqliteStandIn.Install(path) at the start.");
            return new SQLiteConnection(ConnectionStringFor(path));
        }
    }
}
