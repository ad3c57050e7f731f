using System;
using System.Collections;
using System.Globalization;
using System.Reflection;
using System.Text;

namespace ModelLibrary.BinaryHandlerModels
{
    /// <summary>
    /// Time conversion and the readable text form of a decoded message.
    /// </summary>
    public static class BinaryStructHelpers
    {
        private static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// The payloads' time is a time_t: seconds since 1970-01-01 UTC.
        /// </summary>
        public static DateTime Time_t_AsDateTime(uint time)
        {
            return Epoch.AddSeconds(time);
        }

        /// <summary>
        /// The header as "cmd: X, len: N, crc: 0xHHHH", followed, when includePrimeObject is true
        /// and there is a payload, by "; TypeName { field: value, ... }" with arrays as [a, b].
        /// Numbers use the invariant culture.
        /// </summary>
        public static string ObjectToStringStatic(HmcHead hmcHead, object myOutputStruct, bool includePrimeObject)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat(CultureInfo.InvariantCulture, "cmd: {0}, len: {1}, crc: 0x{2:X4}", hmcHead.cmd, hmcHead.len, hmcHead.crc);
            if (includePrimeObject && myOutputStruct != null)
            {
                sb.Append("; ").Append(myOutputStruct.GetType().Name).Append(" {");
                bool first = true;
                foreach (FieldInfo field in myOutputStruct.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                {
                    sb.Append(first ? " " : ", ").Append(field.Name).Append(": ").Append(ValueToString(field.GetValue(myOutputStruct)));
                    first = false;
                }
                sb.Append(" }");
            }
            return sb.ToString();
        }

        private static string ValueToString(object value)
        {
            if (value == null)
            {
                return "null";
            }
            if (value is Array)
            {
                StringBuilder sb = new StringBuilder("[");
                bool first = true;
                foreach (object item in (IEnumerable)value)
                {
                    sb.Append(first ? "" : ", ").Append(ValueToString(item));
                    first = false;
                }
                return sb.Append("]").ToString();
            }
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }
    }
}
