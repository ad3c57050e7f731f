using ModelLibrary.Models;

namespace ModelLibrary.Ace
{
    /// <summary>
    /// Supplied by the host: the text written in the export file for where a loggerline came
    /// from (for example the upload or modem named by dataSourceId).
    /// </summary>
    public delegate string GetDataSourceAsString(DataSource dataSource, int? dataSourceId);
}
