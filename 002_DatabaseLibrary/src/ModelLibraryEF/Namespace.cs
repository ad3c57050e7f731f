// Namespace imported by IUnitOfWork.cs, IUnitOfWorkEllanex.cs, IEllanexWrapper.cs and ISensorTagAccessAndMaintenance.cs; none of the first commit's files uses a type of it, so it declares none.
namespace ModelLibraryEF
{
}
