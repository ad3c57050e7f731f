namespace ModelLibrary.DataClasses
{
    /// <summary>
    /// What every loggerline presenter shows besides the measured values.
    /// </summary>
    public class ProbeLoglineCommon
    {
        /// <summary>
        /// The loggerline's warning code as stored; 0 means no warning.
        /// </summary>
        public int? WarningAsInt { get; set; }
    }
}
