/*
 * Keeps three factory delegates in static fields and exposes them through instance getters, so a
 * registration made through any instance is seen by every instance. Each getter invokes its
 * delegate on every call and returns null while nothing is registered.
 */
using DatabaseLibrary.ModelLibrary.Interfaces;

namespace DatabaseLibrary.ModelLibrary

{
    public class RegisterDBaccess : IRegisterDBaccess
    {

        private static GiveMeUnitOfWorkDelegate giveMeUnitOfWorkStat; 
        private static GiveMeRepositoryDelegate giveMeRepositoryStat;
        private static GiveMeEFDbContextDelegate giveMeEFDbContextStat;
        /// <summary>
        /// Overwrites all three slots at once; passing null for one clears it, and its getter then
        /// returns null.
        /// </summary>
        public void DBAccessRegister(GiveMeRepositoryDelegate giveMeRepository, GiveMeUnitOfWorkDelegate giveMeUnitOfWork, GiveMeEFDbContextDelegate giveMeEFDbContext)
        {
            giveMeUnitOfWorkStat = giveMeUnitOfWork;
            giveMeRepositoryStat = giveMeRepository;
            giveMeEFDbContextStat = giveMeEFDbContext;
        }

        public IEFDbContext GiveMeEFDbContext()
        {
            IEFDbContext result = null;
            if (giveMeEFDbContextStat != null)
            {
                result = giveMeEFDbContextStat();
            }
            return result;
        }


        /// <summary>
        /// Whether repeated calls share one object or get a fresh one depends entirely on the
        /// registered delegate.
        /// </summary>
        public IRepository GiveMeRepository()
        {
                IRepository result = null;
                if (giveMeRepositoryStat != null )
                {
                    result =  giveMeRepositoryStat();
                }
            return result;
        }

        public IUnitOfWork GiveMeUnitOfWork()
        {            
            IUnitOfWork result = null;
            if (giveMeUnitOfWorkStat != null)
            {
                result = giveMeUnitOfWorkStat();
            }
            return result;
        }
    }
}
