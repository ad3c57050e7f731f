/*
 * Maps one stored Er sensor tag and serves it wherever an ISensorTag is expected. Its own columns
 * cover identity, comment, line counts, serial number, customer and tag ids, SQL-error tracking,
 * data-availability flags, first and latest logger line and processing state. The ISensorTag
 * members it has no column for (calculated data, alarms, additional probe, certificate) answer a
 * fixed null, and its type name and SensorTagType are constants. Set copies a detached instance
 * onto a tracked one, and GetDefaultSensorTag builds an unsaved placeholder.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ModelLibrary.Interfaces;

namespace ModelLibrary.Models
{
    /// <summary>
    /// A row of dbo.ErSensorTags.
    /// </summary>
    public class ErSensorTag : ISensorTag
    {
        public int ErSensorTagId { get; set; }
        public bool IsEOffStructurePotentialDataAvailable { get; set; }
        /// <summary>
        /// StringLength caps the comment at 2048 characters, both for validation and for the column
        /// size Entity Framework derives from it.
        /// </summary>
        [StringLength(2048)]
        public string SensorTagComment { get; set; }
        public int? NbOfLines { get; set; }
        public DateTime? NbOfLinesTime { get; set; }
        public NbOfLoglinesForPeriod NbOfLinesForPeriod { get; set; }
        [StringLength(256)]
        public string InfoRelatedToSensor { get; set; }
        public string SerialNo { get; set; }
        public int? CustomerId { get; set; }
        public int? TagId { get; set; }
        /// <summary>
        /// Non-nullable count, so a new tag starts at 0, while DTForLatestDetectedSQLErr stays null
        /// until a time is set.
        /// </summary>
        public int DetectedSQLErrors { get; set; }
        public DateTime? DTForLatestDetectedSQLErr { get; set; }
        public bool IsEOffPotentialDataAvailable { get; set; }
        public DateTime? LastTimeDataWasReceived { get; set; }
        public int? LatestLogLine { get; set; }
        public int? FirstLogLine { get; set; }
        public SensorTagProcessingState MyProcessingState { get; set; }
        public bool MissToUpdateCalculatedData { get; set; }
        public FileTypeForRecalculation MyfileTypeForRecalculation { get; set; }

        /// <summary>
        /// Copies the values of source onto this instance (usually the tracked row). The key is copied only
        /// when includeKey is set; with keepStoredReferences this row keeps its own references to
        /// calculated data, alarm settings and first and latest logger line.
        /// </summary>
        public void Set(ErSensorTag source, bool includeKey, bool keepStoredReferences)
        {
            // With includeKey false the tracked row keeps its own id: copying a posted tag with id
            // 0 onto row 15 leaves the id at 15.
            if (includeKey) ErSensorTagId = source.ErSensorTagId;
            IsEOffStructurePotentialDataAvailable = source.IsEOffStructurePotentialDataAvailable;
            SensorTagComment = source.SensorTagComment;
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
            // Only LatestLogLine and FirstLogLine depend on keepStoredReferences here; every other
            // column is copied whatever the flags are.
            if (!keepStoredReferences) LatestLogLine = source.LatestLogLine;
            if (!keepStoredReferences) FirstLogLine = source.FirstLogLine;
            MyProcessingState = source.MyProcessingState;
            MissToUpdateCalculatedData = source.MissToUpdateCalculatedData;
            MyfileTypeForRecalculation = source.MyfileTypeForRecalculation;
        }

        /// <summary>
        /// The key under the name shared by all sensor tag types.
        /// </summary>
        [NotMapped]
        public int SensorTagId { get { return ErSensorTagId; } }

        /// <summary>
        /// Computed rather than stored, so no column exists and the value is always
        /// EarthResistance.
        /// </summary>
        [NotMapped]
        public SensorTagType MySensorTagType { get { return SensorTagType.EarthResistance; } }

        string ISensorTag.SensorTypeName { get { return "Earth resistance"; } }

        /// <summary>
        /// Explicit implementations are reachable only through an ISensorTag reference. Each of
        /// these returns null because this type stores no calculated-data, alarm, additional-probe
        /// or certificate id.
        /// </summary>
        int? ISensorTag.CalculatedDataForProbe0Days { get { return null; } }

        int? ISensorTag.CalculatedDataForProbe7Days { get { return null; } }

        int? ISensorTag.CalculatedDataForProbe30Days { get { return null; } }

        int? ISensorTag.CalculatedDataForProbeAll { get { return null; } }

        int? ISensorTag.CalculatedDataForProbeAlarm30days { get { return null; } }

        int? ISensorTag.CalculatedDataForProbeShowSetAlarms { get { return null; } }

        int? ISensorTag.MyProbeAlarmId1 { get { return null; } }

        int? ISensorTag.AdditionalProbeId { get { return null; } }

        int? ISensorTag.CertificateId { get { return null; } }

        /// <summary>
        /// A new, unsaved sensor tag with the placeholder serial number used before a real one is known.
        /// </summary>
        public static ErSensorTag GetDefaultSensorTag()
        {
            // All other members keep their defaults: key 0, nullable counts null,
            // DetectedSQLErrors 0, and MyfileTypeForRecalculation Tmp1, the only
            // FileTypeForRecalculation member.
            return new ErSensorTag { SerialNo = "Default", SensorTagComment = "Default earth resistance sensor" };
        }
    }
}
