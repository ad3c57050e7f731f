using System.Collections.Generic;
using ModelLibrary.Interfaces;

namespace ModelLibrary.Ace
{
    /// <summary>
    /// What one sensor type puts into an export file; AceFileHandler lays it out.
    /// </summary>
    public interface IAceServiceGet
    {
        /// <summary>
        /// Sensor type as written in the file and its name.
        /// </summary>
        string SensorTypeName { get; }

        /// <summary>
        /// Name and value of each header field: the sensor tag and its certificate.
        /// </summary>
        List<KeyValuePair<string, string>> GetHeaderFields();

        /// <summary>
        /// Names of the measured values, in column order.
        /// </summary>
        List<string> GetColumnNames();

        /// <summary>
        /// The measured values of one loggerline, formatted, in the order of GetColumnNames;
        /// an empty text where the line has no value.
        /// </summary>
        List<string> GetValues(ILoggerline loggerline);

        /// <summary>
        /// Where the loggerline came from, as text.
        /// </summary>
        string GetDataSource(ILoggerline loggerline);
    }
}
