/*
 * Takes three factory delegates, for repository, unit of work and EF context, and each GiveMe
 * method returns one of those three types.
 */
using ModelLibrary.DataClasses;


namespace DatabaseLibrary.ModelLibrary.Interfaces
{
    public interface IRegisterDBaccess
    {
        void DBAccessRegister(GiveMeRepositoryDelegate giveMeRepository, GiveMeUnitOfWorkDelegate giveMeUnitOfWork, GiveMeEFDbContextDelegate giveMeEFDbContext);
        IRepository GiveMeRepository();
        IUnitOfWork GiveMeUnitOfWork();
        IEFDbContext GiveMeEFDbContext();
    }
}
