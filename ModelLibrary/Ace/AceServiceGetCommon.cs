using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using ModelLibrary.Helpers;
using ModelLibrary.Interfaces;

namespace ModelLibrary.Ace
{
    /// <summary>
    /// The part of an export service that is the same for every sensor type: the columns are a
    /// list of measured values of the loggerline, narrowed to the ones the user selected, and the
    /// header lists the sensor tag and every plain value of its certificate.
    /// </summary>
    public abstract class AceServiceGetCommon : IAceServiceGet
    {
        /// <summary>
        /// One column: its name and how to read it from a loggerline.
        /// </summary>
        protected class Column
        {
            public string Name;
            public Func<ILoggerline, string> Read;
        }

        private readonly GetDataSourceAsString getDataSourceAsString;
        private readonly ParametersViewModel parametersViewModel;
        private List<Column> selectedColumns;

        protected AceServiceGetCommon(GetDataSourceAsString getDataSourceAsString, ParametersViewModel parametersViewModel)
        {
            this.getDataSourceAsString = getDataSourceAsString;
            this.parametersViewModel = parametersViewModel;
        }

        public abstract string SensorTypeName { get; }

        protected abstract ISensorTag SensorTag { get; }

        protected abstract ISensorTagCertificate Certificate { get; }

        /// <summary>
        /// All the columns the sensor type has, in file order.
        /// </summary>
        protected abstract List<Column> AllColumns();

        protected static Column Value(string name, Func<ILoggerline, double?> read)
        {
            return new Column { Name = name, Read = l => Format(read(l)) };
        }

        protected static Column Flag(string name, Func<ILoggerline, bool?> read)
        {
            return new Column { Name = name, Read = l => { bool? b = read(l); return b.HasValue ? (b.Value ? "1" : "0") : ""; } };
        }

        protected static string Format(double? value)
        {
            return value.HasValue ? value.Value.ToString("R", CultureInfo.InvariantCulture) : "";
        }

        private List<Column> SelectedColumns()
        {
            if (selectedColumns == null)
            {
                selectedColumns = AllColumns()
                    .Where(c => parametersViewModel == null || parametersViewModel.IsSelected(c.Name))
                    .ToList();
            }
            return selectedColumns;
        }

        public List<string> GetColumnNames()
        {
            return SelectedColumns().Select(c => c.Name).ToList();
        }

        public List<string> GetValues(ILoggerline loggerline)
        {
            return SelectedColumns().Select(c => c.Read(loggerline)).ToList();
        }

        /// <summary>
        /// The host's text for the source when it gave a converter, else the source's name.
        /// </summary>
        public string GetDataSource(ILoggerline loggerline)
        {
            if (getDataSourceAsString != null)
                return getDataSourceAsString(loggerline.dataSource, loggerline.DataSourceId);
            return loggerline.dataSource.ToString();
        }

        /// <summary>
        /// Serial number, type and comment of the sensor tag, then each plain value of the
        /// certificate (texts, numbers, dates, flags; no keys) as "Certificate.Name".
        /// </summary>
        public virtual List<KeyValuePair<string, string>> GetHeaderFields()
        {
            var fields = new List<KeyValuePair<string, string>>();
            if (SensorTag != null)
            {
                fields.Add(new KeyValuePair<string, string>("SerialNo", SensorTag.SerialNo));
                fields.Add(new KeyValuePair<string, string>("SensorTypeName", SensorTag.SensorTypeName));
                fields.Add(new KeyValuePair<string, string>("Comment", SensorTag.SensorTagComment));
            }
            if (Certificate != null)
            {
                foreach (var p in Certificate.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance).OrderBy(p => p.MetadataToken))
                {
                    if (!p.CanRead || p.GetIndexParameters().Length > 0 || !IsPlain(p.PropertyType) || p.Name.EndsWith("Id", StringComparison.Ordinal))
                        continue;
                    fields.Add(new KeyValuePair<string, string>("Certificate." + p.Name, FormatObject(p.GetValue(Certificate))));
                }
            }
            return fields;
        }

        private static bool IsPlain(Type t)
        {
            t = Nullable.GetUnderlyingType(t) ?? t;
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal) || t == typeof(DateTime) || t == typeof(Guid);
        }

        private static string FormatObject(object value)
        {
            switch (value)
            {
                case null:
                    return "";
                case DateTime dt:
                    return dt.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
                case double d:
                    return d.ToString("R", CultureInfo.InvariantCulture);
                case float f:
                    return f.ToString("R", CultureInfo.InvariantCulture);
                case bool b:
                    return b ? "1" : "0";
                case IFormattable fo:
                    return fo.ToString(null, CultureInfo.InvariantCulture);
                default:
                    return value.ToString();
            }
        }
    }
}
