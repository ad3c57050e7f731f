// Stand-in for the SQL Server provider setup of the database the files are written for: the EF6
// configuration that makes EF use SQLite (System.Data.SQLite 1.0.115.5 with its EF6 provider).
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Infrastructure.DependencyResolution;
using System.Data.SQLite;
using System.Data.SQLite.EF6;

namespace Stubs.DatabaseStandIn
{
    /// <summary>
    /// Registers the SQLite provider factories and EF6 provider services, the default connection
    /// factory (a SQLite file named by SqliteStandIn.DbFilePath) and no database initializer
    /// (the provider can't create databases; SqliteStandIn.CreateSchemaIfNew makes the tables).
    /// Installed by SqliteStandIn.Install.
    /// </summary>
    public class SqliteDbConfiguration : DbConfiguration
    {
        public SqliteDbConfiguration()
        {
            SetProviderFactory("System.Data.SQLite", SQLiteFactory.Instance);
            SetProviderFactory("System.Data.SQLite.EF6", SQLiteProviderFactory.Instance);
            DbProviderServices services = (DbProviderServices)SQLiteProviderFactory.Instance.GetService(typeof(DbProviderServices));
            SetProviderServices("System.Data.SQLite", services);
            SetProviderServices("System.Data.SQLite.EF6", services);
            SetDefaultConnectionFactory(new SqliteConnectionFactory());
            AddDependencyResolver(new NoInitializerResolver());
        }

        /// <summary>
        /// Answers EF's question for the database initializer of any context (EFDbContext among
        /// them) with a NullDatabaseInitializer, so no context tries to create or migrate the database.
        /// </summary>
        private class NoInitializerResolver : IDbDependencyResolver
        {
            public object GetService(Type type, object key)
            {
                if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(IDatabaseInitializer<>))
                    return Activator.CreateInstance(typeof(NullDatabaseInitializer<>).MakeGenericType(type.GetGenericArguments()));
                return null;
            }

            public IEnumerable<object> GetServices(Type type, object key)
            {
                object service = GetService(type, key);
                return service == null ? new object[0] : new[] { service };
            }
        }
    }
}
