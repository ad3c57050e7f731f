/*
 * Adapts an Icl record to ILoggerWrapper: Logger exposes that record, while Reload and Update pass
 * it to the injected context.
 */
using DatabaseLibrary.ModelLibrary.Interfaces;
using ModelLibrary.Interfaces;
using ModelLibrary.Models;

namespace ModelLibrary.Wrappers
{
    public class IclWrapper : ILoggerWrapper
    {
        private Icl icl;
        private IEFDbContext eFDbContext;

        public IclWrapper(Icl logger, IEFDbContext eFDbContext)
        {
            icl = logger;
            this.eFDbContext = eFDbContext;
        }

        public ILoggerModule Logger { get => icl; }
        public void Reload()
        {
            eFDbContext.Reload(icl);
        }
        public void Update()
        {
            // Update passes icl to Modified before calling SaveChanges.
            eFDbContext.Modified(icl);
            eFDbContext.SaveChanges();
        }
    }
}
