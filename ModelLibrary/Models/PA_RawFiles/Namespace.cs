// Namespace imported by IAceServiceExtractDataCreator.cs; none of the first commit's files uses a type of it, so it declares none.
namespace ModelLibrary.Models.PA_RawFiles
{
}
