using DatabaseLibrary.ModelLibrary.Interfaces;

namespace DatabaseLibrary.ModelLibrary.DataClasses
{
    /// <summary>
    /// The unit of work, context and repository that a piece of work uses together, e.g. the
    /// sensor-tag collections, which query through EFDbContext.
    /// </summary>
    public class ColOfRepos : IColOfRepos
    {
        public IUnitOfWork UnitOfWork { get; set; }

        public IEFDbContext EFDbContext { get; set; }

        public IRepository Repository { get; set; }
    }
}
