using System;
using System.IO;
using DatabaseLibrary.ModelLibrary;
using DatabaseLibrary.Repositories;
using Stubs.DatabaseStandIn;
using Xunit;

namespace ProjectLibraries.Tests.Database
{
    /// <summary>
    /// Every test that opens EFDbContext is in this collection: the stand-in's database file is one
    /// setting for the whole process, so those tests must not run in parallel.
    /// </summary>
    [CollectionDefinition("Database", DisableParallelization = true)]
    public class DatabaseCollection : ICollectionFixture<DatabaseFiles>
    {
    }

    /// <summary>Removes this run's database files once the collection's tests are done.</summary>
    public class DatabaseFiles : IDisposable
    {
        public void Dispose()
        {
            TestDatabase.DeleteFiles();
        }
    }

    public static class TestDatabase
    {
        private static readonly string Folder = Path.Combine(Path.GetTempPath(), "projectlibraries-tests");
        private static string template;
        private static readonly System.Collections.Generic.List<string> made = new System.Collections.Generic.List<string>();
        private static bool loggerStarted;

        /// <summary>
        /// Points every new EFDbContext at a new database file with the full schema: a copy of a
        /// file whose tables were made once per process from EFDbContext's model.
        /// </summary>
        public static string Fresh()
        {
            Directory.CreateDirectory(Folder);
            if (template == null)
            {
                string first = Path.Combine(Folder, Guid.NewGuid().ToString("N") + ".template.db");
                made.Add(first);
                SqliteStandIn.Install(first);
                using (var context = new EFDbContext())
                    SqliteStandIn.CreateSchemaIfNew(context);
                template = first;
            }
            string path = Path.Combine(Folder, Guid.NewGuid().ToString("N") + ".db");
            File.Copy(template, path);
            made.Add(path);
            SqliteStandIn.Install(path);
            return path;
        }

        internal static void DeleteFiles()
        {
            foreach (string file in made)
            {
                try { File.Delete(file); } catch (IOException) { }
            }
            made.Clear();
            template = null;
        }

        /// <summary>
        /// MWebLogger can be started once per process (its severity map stays for the process); its
        /// LogSetting row goes into the database current at the first call. Default settings: every
        /// severity on except Debug.
        /// </summary>
        public static void StartLogger()
        {
            if (loggerStarted)
                return;
            MWebLogger.StartMweblogger(new UnitOfWork(new EFDbContext()));
            loggerStarted = true;
        }
    }
}
