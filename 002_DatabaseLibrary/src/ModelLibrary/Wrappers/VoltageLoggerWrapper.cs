/*
 * Wraps a VoltageLogger together with the database context passed in beside it, exposing the
 * logger as an ILoggerModule through ILoggerWrapper. Reload and Update both hand the same logger
 * to that context: Reload calls the context's Reload, and Update calls Modified and then
 * SaveChanges.
 */
using DatabaseLibrary.ModelLibrary.Interfaces;
using ModelLibrary.Interfaces;
using ModelLibrary.Models;

namespace ModelLibrary.Wrappers
{
    public class VoltageLoggerWrapper : ILoggerWrapper
    {
        private VoltageLogger voltageLogger;
        private IEFDbContext eFDbContext;

        public VoltageLoggerWrapper(VoltageLogger logger, IEFDbContext eFDbContext)
        {
            voltageLogger = logger;
            this.eFDbContext = eFDbContext;
        }


        public ILoggerModule Logger
        {
            get
            {
                return voltageLogger;
            }
        }

        public void Reload()
        {
            eFDbContext.Reload(voltageLogger);
        }

        public void Update()
        {
            // Modified runs before SaveChanges so that the logger is already flagged when the save
            // runs.
            eFDbContext.Modified(voltageLogger);
            eFDbContext.SaveChanges();
        }
    }
}
