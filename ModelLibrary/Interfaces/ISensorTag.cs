/*
 * Common face of every sensor tag type, used by the shared code. The type-specific key is exposed
 * as SensorTagId, and the type is given by MySensorTagType and SensorTypeName. Its writable
 * members let shared code record data arrival and failed database reads.
 */
using System;

namespace ModelLibrary.Interfaces
{
    /// <summary>
    /// A sensor tag of any type, as the shared wrappers, calculations and alarm e-mails use it.
    /// </summary>
    public interface ISensorTag
    {
        int SensorTagId { get; }
        string SerialNo { get; set; }
        int? CustomerId { get; set; }
        int? TagId { get; set; }
        int? CertificateId { get; }
        int? AdditionalProbeId { get; }
        int? CalculatedDataForProbe0Days { get; }
        int? CalculatedDataForProbe7Days { get; }
        int? CalculatedDataForProbe30Days { get; }
        int? CalculatedDataForProbeAll { get; }
        int? CalculatedDataForProbeAlarm30days { get; }
        int? CalculatedDataForProbeShowSetAlarms { get; }
        int? MyProbeAlarmId1 { get; }
        /// <summary>
        /// Bit field. Bit n is set when the read numbered n in ErrorContants failed; for example, a
        /// failed ErrUpdateLastLoggerLineFromDB (4) sets 16.
        /// </summary>
        int DetectedSQLErrors { get; set; }
        /// <summary>
        /// Time of the most recent failure that was recorded in DetectedSQLErrors.
        /// </summary>
        DateTime? DTForLatestDetectedSQLErr { get; set; }
        bool IsEOffPotentialDataAvailable { get; set; }
        bool IsEOffStructurePotentialDataAvailable { get; set; }
        DateTime? LastTimeDataWasReceived { get; set; }
        SensorTagType MySensorTagType { get; }
        string SensorTypeName { get; }
        string SensorTagComment { get; set; }
    }
}
