/*
 * Factory delegates that each return a unit of work, a database context or a repository, and an
 * interface that holds one settable instance of each.
 */
using ModelLibrary.Interfaces;
using ModelLibrary.Models;

namespace DatabaseLibrary.ModelLibrary.Interfaces {
    public delegate IUnitOfWork GiveMeUnitOfWorkDelegate();
    public delegate IEFDbContext GiveMeEFDbContextDelegate();
    public delegate IRepository GiveMeRepositoryDelegate();

    public interface IColOfRepos {
        IUnitOfWork UnitOfWork { get; set; }

        IEFDbContext EFDbContext { get; set; }

        IRepository Repository { get; set; }
    } 
}
