using System;
using System.Diagnostics;

namespace ModelLibrary.Helpers
{
    /// <summary>
    /// Shared names and small conversions used by the data layer: the source name for log entries,
    /// the placeholder names for unnamed sensors, the default pipeline/tag and the unknown
    /// customer, and the time conversions applied before times are stored.
    /// </summary>
    public static class Helper
    {
        /// <summary>
        /// Customer/source name given to log entries written by the system itself.
        /// </summary>
        public const string System = "System";

        /// <summary>
        /// Serial number under which a sensor without a serial number is stored and looked up.
        /// </summary>
        public const string NoName = "NoName";

        /// <summary>
        /// Name of each customer's default pipeline and of the default tag in it.
        /// </summary>
        public const string DeFaultPipelineTag = "Default";

        /// <summary>
        /// Name of the customer that owns units not (or no longer) assigned to a real customer.
        /// </summary>
        public const string UnknownCustomerName = "Unknown";

        /// <summary>
        /// Time stamp a value carries before it has been set (e.g. LastUpdated of a new position):
        /// the base date of SQL Server's datetime type, so any date column can hold it.
        /// </summary>
        public static readonly DateTime MyNotSetValue = new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// Reference time of the second counts stored in the database (MLinkEmail.Received,
        /// EwsSetting.TimeforLastRead): the Unix epoch, UTC.
        /// </summary>
        private static readonly DateTime refTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// Writes a line to the attached debug listeners (the debugger's output), not to the log.
        /// </summary>
        public static void WriteDebugLine(string line)
        {
            Debug.WriteLine(line);
        }

        /// <summary>
        /// Composite-format variant: the arguments are put into the format as string.Format does.
        /// </summary>
        public static void WriteDebugLine(string format, params object[] args)
        {
            Debug.WriteLine(format, args);
        }

        /// <summary>
        /// Whole seconds from the reference time to the given time; a time that is not marked as
        /// local is taken as UTC, and parts of a second are dropped.
        /// </summary>
        public static long SecondsSinceRefTime(DateTime time)
        {
            DateTime utc = time.Kind == DateTimeKind.Local ? time.ToUniversalTime() : DateTime.SpecifyKind(time, DateTimeKind.Utc);
            return (utc.Ticks - refTime.Ticks) / TimeSpan.TicksPerSecond;
        }

        /// <summary>
        /// Drops the milliseconds (and any smaller part) of a time, so that a time is stored as
        /// whole seconds and a later exact lookup of the same instant finds the stored row.
        /// The kind of the time is kept.
        /// </summary>
        public static DateTime RoundMilisecondsBeforeStoringInDb(this DateTime time)
        {
            return new DateTime(time.Ticks - (time.Ticks % TimeSpan.TicksPerSecond), time.Kind);
        }
    }
}
