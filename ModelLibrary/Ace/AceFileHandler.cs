using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using ModelLibrary.Interfaces;

namespace ModelLibrary.Ace
{
    /// <summary>
    /// Lays out an export file for one sensor tag. The file is text:
    ///
    ///   [ACE]
    ///   SensorType=ER probe
    ///   SerialNo=...                 (the header fields of the sensor type, one per line)
    ///   Exported=2024-03-01 12:00:00 (UTC)
    ///   NumberOfLines=2
    ///   [DATA]
    ///   Time;Thickness;...;DataSource[;Latitude;Longitude]
    ///   2024-02-01 00:00:00;0.5;...;Modem
    ///
    /// Times are UTC, numbers use '.' as decimal mark, an empty field is a missing value, and the
    /// lines come in time order.
    /// </summary>
    public class AceFileHandler
    {
        public const string HeaderSection = "[ACE]";
        public const string DataSection = "[DATA]";
        public const char Separator = ';';
        private const string TimeFormat = "yyyy-MM-dd HH:mm:ss";

        private readonly IAceServiceGet aceService;

        public AceFileHandler(IAceServiceGet aceService)
        {
            this.aceService = aceService;
        }

        /// <summary>
        /// Returns the file text; fileName is the serial number with the first and last day of
        /// the data, e.g. "P123_20240101_20240131.ace", or just the serial number with no data.
        /// </summary>
        public string GetAceFile(string serialNo, List<ILoggerline> loggerlines, bool includePos, out string fileName)
        {
            var lines = (loggerlines ?? new List<ILoggerline>()).Where(l => l != null).OrderBy(l => l.ReceivedTime).ToList();

            string safeSerial = SafeFileNamePart(string.IsNullOrEmpty(serialNo) ? "Unknown" : serialNo);
            if (lines.Count > 0)
            {
                fileName = string.Format(CultureInfo.InvariantCulture, "{0}_{1:yyyyMMdd}_{2:yyyyMMdd}.ace", safeSerial, lines[0].ReceivedTime, lines[lines.Count - 1].ReceivedTime);
            }
            else
            {
                fileName = safeSerial + ".ace";
            }

            StringBuilder sb = new StringBuilder();
            sb.AppendLine(HeaderSection);
            AppendField(sb, "SensorType", aceService.SensorTypeName);
            foreach (var field in aceService.GetHeaderFields())
            {
                AppendField(sb, field.Key, field.Value);
            }
            AppendField(sb, "Exported", DateTime.UtcNow.ToString(TimeFormat, CultureInfo.InvariantCulture));
            AppendField(sb, "NumberOfLines", lines.Count.ToString(CultureInfo.InvariantCulture));

            sb.AppendLine(DataSection);
            var columns = new List<string> { "Time" };
            columns.AddRange(aceService.GetColumnNames());
            columns.Add("DataSource");
            if (includePos)
            {
                columns.Add("Latitude");
                columns.Add("Longitude");
            }
            sb.AppendLine(string.Join(Separator.ToString(), columns));

            foreach (var line in lines)
            {
                var values = new List<string> { line.ReceivedTime.ToString(TimeFormat, CultureInfo.InvariantCulture) };
                values.AddRange(aceService.GetValues(line));
                values.Add(aceService.GetDataSource(line));
                if (includePos)
                {
                    values.Add(line.Latitude.HasValue ? line.Latitude.Value.ToString("R", CultureInfo.InvariantCulture) : "");
                    values.Add(line.Longitude.HasValue ? line.Longitude.Value.ToString("R", CultureInfo.InvariantCulture) : "");
                }
                sb.AppendLine(string.Join(Separator.ToString(), values.Select(Clean)));
            }

            return sb.ToString();
        }

        private static void AppendField(StringBuilder sb, string name, string value)
        {
            sb.Append(name).Append('=').AppendLine(Clean(value));
        }

        /// <summary>
        /// A value may not break the layout: line breaks become spaces and the separator a comma.
        /// </summary>
        private static string Clean(string value)
        {
            if (value == null)
                return "";
            return value.Replace("\r\n", " ").Replace('\r', ' ').Replace('\n', ' ').Replace(Separator, ',');
        }

        private static string SafeFileNamePart(string name)
        {
            char[] invalid = Path.GetInvalidFileNameChars();
            var sb = new StringBuilder(name.Length);
            foreach (char c in name)
            {
                sb.Append(invalid.Contains(c) || char.IsWhiteSpace(c) ? '_' : c);
            }
            return sb.ToString();
        }
    }
}
