// Namespace imported by Repository.ProbeLogLinesAndStatistics.cs; none of the first commit's files uses a type of it, so it declares none.
namespace ModelLibrary.Search_Classes
{
}
