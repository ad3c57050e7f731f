// Namespace imported by Repository.cs; none of the first commit's files uses a type of it, so it declares none.
namespace DatabaseLibrary.MyCommon
{
}
