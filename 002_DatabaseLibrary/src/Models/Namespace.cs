// Namespace imported by Hmc_cpp.cs; none of the first commit's files uses a type of it, so it declares none.
namespace DatabaseLibrary.Models
{
}
