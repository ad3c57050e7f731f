// Namespace imported by IGenericRepository.cs, IModem.cs and IRepository.cs; none of the first commit's files uses a type of it, so it declares none.
namespace Utilities
{
}
