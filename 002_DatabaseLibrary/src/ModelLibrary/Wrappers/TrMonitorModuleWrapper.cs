using DatabaseLibrary.ModelLibrary.Interfaces;
using ModelLibrary.Interfaces;
using ModelLibrary.Models;

namespace DatabaseLibrary.ModelLibrary.Wrappers
{
    /// <summary>
    /// Wraps one TrMonitorModule so it can be reloaded from, or written back to, the database.
    /// </summary>
    public class TrMonitorModuleWrapper : ILoggerWrapper
    {
        private TrMonitorModule trMonitorModule;
        private IEFDbContext eFDbContext;

        public TrMonitorModuleWrapper(TrMonitorModule logger, IEFDbContext eFDbContext)
        {
            trMonitorModule = logger;
            this.eFDbContext = eFDbContext;
        }

        public ILoggerModule Logger { get => trMonitorModule; }

        /// <summary>
        /// Discards unsaved changes by re-reading the row from the database.
        /// </summary>
        public void Reload()
        {
            eFDbContext.Reload(trMonitorModule);
        }

        /// <summary>
        /// Marks the whole entity as modified, so every column is written back.
        /// </summary>
        public void Update()
        {
            eFDbContext.Modified(trMonitorModule);
            eFDbContext.SaveChanges();
        }
    }
}
