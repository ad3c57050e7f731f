// Namespace imported by IRepository.cs; none of the first commit's files uses a type of it, so it declares none.
namespace ModelLibrary.PostOfficeModel
{
}
