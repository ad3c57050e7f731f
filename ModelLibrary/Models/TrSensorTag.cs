/*
 * Holds one TR sensor tag, with its calculated-data, alarm, certificate, sensor and logger
 * details, and exposes it through ISensorTag. Set copies another TrSensorTag onto this instance:
 * includeKey decides whether the key follows, and keepStoredReferences keeps this row's
 * calculated-data ids, MyProbeAlarmId1 and first and latest logger line. Unlike the TC type, the
 * calculated-data, alarm and certificate members of ISensorTag are real columns here, so only
 * AdditionalProbeId returns a fixed null. GetDefaultSensorTag builds an unsaved placeholder.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ModelLibrary.Interfaces;

namespace ModelLibrary.Models
{
    /// <summary>
    /// A row of dbo.TrSensorTags.
    /// </summary>
    public class TrSensorTag : ISensorTag
    {
        public int TrSensorTagId { get; set; }
        public bool IsEOffStructurePotentialDataAvailable { get; set; }
        /// <summary>
        /// Limits the comment to 2048 characters for validation; SerialNo and the logger strings
        /// have no such limit.
        /// </summary>
        [StringLength(2048)]
        public string SensorTagComment { get; set; }
        public SensorTagProcessingState MyProcessingState { get; set; }
        public int? NbOfLines { get; set; }
        public DateTime? NbOfLinesTime { get; set; }
        public NbOfLoglinesForPeriod NbOfLinesForPeriod { get; set; }
        [StringLength(256)]
        public string InfoRelatedToSensor { get; set; }
        public string SerialNo { get; set; }
        public int? CustomerId { get; set; }
        public int? TagId { get; set; }
        public int DetectedSQLErrors { get; set; }
        public DateTime? DTForLatestDetectedSQLErr { get; set; }
        public bool IsEOffPotentialDataAvailable { get; set; }
        public DateTime? LastTimeDataWasReceived { get; set; }
        /// <summary>
        /// These ids also implement the ISensorTag members of the same names, and Set leaves all
        /// six alone when keepStoredReferences is true.
        /// </summary>
        public int? CalculatedDataForProbe0Days { get; set; }
        public int? CalculatedDataForProbe7Days { get; set; }
        public int? CalculatedDataForProbe30Days { get; set; }
        public int? CalculatedDataForProbeAll { get; set; }
        public int? CalculatedDataForProbeAlarm30days { get; set; }
        public int? CalculatedDataForProbeShowSetAlarms { get; set; }
        /// <summary>
        /// Kept by Set under keepStoredReferences, like the calculated-data ids.
        /// </summary>
        public int? MyProbeAlarmId1 { get; set; }
        /// <summary>
        /// CertificateId and SensorId are copied by Set in every case, even when
        /// keepStoredReferences is true.
        /// </summary>
        public int? CertificateId { get; set; }
        public int? SensorId { get; set; }
        /// <summary>
        /// Logger line ids; Set skips both when keepStoredReferences is true.
        /// </summary>
        public int? FirstLogLine { get; set; }
        public int? LatestLogLine { get; set; }
        public bool MissToUpdateCalculatedData { get; set; }
        public FileTypeForRecalculation MyfileTypeForRecalculation { get; set; }
        /// <summary>
        /// Plain strings without StringLength, copied by Set unconditionally.
        /// </summary>
        public string LoggerserialNo { get; set; }
        public string LoggerFirmwareVersion { get; set; }
        public string LoggerType { get; set; }

        /// <summary>
        /// Copies the values of source onto this instance (usually the tracked row). The key is copied only
        /// when includeKey is set; with keepStoredReferences this row keeps its own references to
        /// calculated data, alarm settings and first and latest logger line.
        /// </summary>
        public void Set(TrSensorTag source, bool includeKey, bool keepStoredReferences)
        {
            // With includeKey false the key stays: a row with id 7, set from a source with id 0,
            // is still row 7.
            if (includeKey) TrSensorTagId = source.TrSensorTagId;
            IsEOffStructurePotentialDataAvailable = source.IsEOffStructurePotentialDataAvailable;
            SensorTagComment = source.SensorTagComment;
            MyProcessingState = source.MyProcessingState;
            NbOfLines = source.NbOfLines;
            NbOfLinesTime = source.NbOfLinesTime;
            NbOfLinesForPeriod = source.NbOfLinesForPeriod;
            InfoRelatedToSensor = source.InfoRelatedToSensor;
            SerialNo = source.SerialNo;
            CustomerId = source.CustomerId;
            TagId = source.TagId;
            DetectedSQLErrors = source.DetectedSQLErrors;
            DTForLatestDetectedSQLErr = source.DTForLatestDetectedSQLErr;
            IsEOffPotentialDataAvailable = source.IsEOffPotentialDataAvailable;
            LastTimeDataWasReceived = source.LastTimeDataWasReceived;
            // Example: a row with CalculatedDataForProbe7Days 12 and a source holding null keeps
            // 12 when keepStoredReferences is true and becomes null when it is false.
            if (!keepStoredReferences) CalculatedDataForProbe0Days = source.CalculatedDataForProbe0Days;
            if (!keepStoredReferences) CalculatedDataForProbe7Days = source.CalculatedDataForProbe7Days;
            if (!keepStoredReferences) CalculatedDataForProbe30Days = source.CalculatedDataForProbe30Days;
            if (!keepStoredReferences) CalculatedDataForProbeAll = source.CalculatedDataForProbeAll;
            if (!keepStoredReferences) CalculatedDataForProbeAlarm30days = source.CalculatedDataForProbeAlarm30days;
            if (!keepStoredReferences) CalculatedDataForProbeShowSetAlarms = source.CalculatedDataForProbeShowSetAlarms;
            if (!keepStoredReferences) MyProbeAlarmId1 = source.MyProbeAlarmId1;
            // Not guarded, so a source with a null CertificateId clears this row's value even when
            // stored references are kept.
            CertificateId = source.CertificateId;
            SensorId = source.SensorId;
            if (!keepStoredReferences) FirstLogLine = source.FirstLogLine;
            if (!keepStoredReferences) LatestLogLine = source.LatestLogLine;
            MissToUpdateCalculatedData = source.MissToUpdateCalculatedData;
            MyfileTypeForRecalculation = source.MyfileTypeForRecalculation;
            LoggerserialNo = source.LoggerserialNo;
            LoggerFirmwareVersion = source.LoggerFirmwareVersion;
            LoggerType = source.LoggerType;
        }

        /// <summary>
        /// The key under the name shared by all sensor tag types.
        /// </summary>
        [NotMapped]
        public int SensorTagId { get { return TrSensorTagId; } }

        /// <summary>
        /// Computed and [NotMapped], so it adds no column, and it always reports SensorTagType.TR.
        /// </summary>
        [NotMapped]
        public SensorTagType MySensorTagType { get { return SensorTagType.TR; } }

        /// <summary>
        /// Explicit interface member, reachable only through an ISensorTag reference, where it
        /// gives "TR".
        /// </summary>
        string ISensorTag.SensorTypeName { get { return "TR"; } }

        /// <summary>
        /// The one ISensorTag member with a fixed null here; callers must handle null.
        /// </summary>
        int? ISensorTag.AdditionalProbeId { get { return null; } }

        /// <summary>
        /// A new, unsaved sensor tag with the placeholder serial number used before a real one is known.
        /// </summary>
        public static TrSensorTag GetDefaultSensorTag()
        {
            // The id stays 0 and every nullable field null until the caller sets them.
            return new TrSensorTag { SerialNo = "Default", SensorTagComment = "Default TR sensor" };
        }
    }
}
