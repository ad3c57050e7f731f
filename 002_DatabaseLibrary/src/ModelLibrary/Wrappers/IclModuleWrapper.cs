using DatabaseLibrary.ModelLibrary.Interfaces;
using ModelLibrary.Interfaces;
using ModelLibrary.Models;

namespace DatabaseLibrary.ModelLibrary.Wrappers
{
    /// <summary>
    /// Wraps one IclModule so it can be reloaded from, or written back to, the database.
    /// </summary>
    public class IclModuleWrapper : ILoggerWrapper
    {
        private IclModule iclModule;
        private IEFDbContext eFDbContext;

        public IclModuleWrapper(IclModule logger, IEFDbContext eFDbContext)
        {
            iclModule = logger;
            this.eFDbContext = eFDbContext;
        }

        public ILoggerModule Logger { get => iclModule; }

        /// <summary>
        /// Discards unsaved changes by re-reading the row from the database.
        /// </summary>
        public void Reload()
        {
            eFDbContext.Reload(iclModule);
        }

        /// <summary>
        /// Marks the whole entity as modified, so every column is written back.
        /// </summary>
        public void Update()
        {
            eFDbContext.Modified(iclModule);
            eFDbContext.SaveChanges();
        }
    }
}
