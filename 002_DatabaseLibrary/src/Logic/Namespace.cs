// Namespace imported by Repository.LogsSettingsAndMLinks.cs; none of the first commit's files uses a type of it, so it declares none.
namespace DatabaseLibrary.Logic
{
}
