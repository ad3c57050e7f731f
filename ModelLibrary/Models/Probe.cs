/*
 * Models one probe sensor tag: measurement and certificate values, references to calculated data,
 * alarm and certificate rows, and the first and latest logger line positions. It implements
 * ISensorTag by exposing ProbeId as SensorTagId, a fixed Probe type and the name "Probe". Set
 * copies another Probe into this one field by field, and its flags decide which groups of stored
 * values survive the copy. Certificate values are held both here and in ProbeCertificate rows, and
 * a keep flag protects only the ProbeCertificateId link.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ModelLibrary.Interfaces;

namespace ModelLibrary.Models
{
    /// <summary>
    /// A row of dbo.Probes.
    /// </summary>
    public class Probe : ISensorTag
    {
        public int ProbeId { get; set; }
        public bool IsEOffStructurePotentialDataAvailable { get; set; }
        /// <summary>
        /// Caps the comment at 2048 characters for data-annotation validation.
        /// </summary>
        [StringLength(2048)]
        public string SensorTagComment { get; set; }
        public SensorTagProcessingState MyProcessingState { get; set; }
        public int? NbOfLines { get; set; }
        public DateTime? NbOfLinesTime { get; set; }
        public NbOfLoglinesForPeriod NbOfLinesForPeriod { get; set; }
        /// <summary>
        /// InfoRelatedToSensor is capped at 256 characters; the other strings here are uncapped.
        /// </summary>
        [StringLength(256)]
        public string InfoRelatedToSensor { get; set; }
        public double ResTempCoeff { get; set; }
        public bool AskForCertificate { get; set; }
        public string SerialNo { get; set; }
        public int? CustomerId { get; set; }
        public int? TagId { get; set; }
        public int DetectedSQLErrors { get; set; }
        public DateTime? DTForLatestDetectedSQLErr { get; set; }
        public bool IsEOffPotentialDataAvailable { get; set; }
        public DateTime? LastTimeDataWasReceived { get; set; }
        /// <summary>
        /// These six nullable ints and MyProbeAlarmId1 below are the references that Set keeps when
        /// keepStoredReferences is true.
        /// </summary>
        public int? CalculatedDataForProbe0Days { get; set; }
        public int? CalculatedDataForProbe7Days { get; set; }
        public int? CalculatedDataForProbe30Days { get; set; }
        public int? CalculatedDataForProbeAll { get; set; }
        public int? CalculatedDataForProbeAlarm30days { get; set; }
        public int? CalculatedDataForProbeShowSetAlarms { get; set; }
        public int? MyProbeAlarmId1 { get; set; }
        public int? AdditionalProbeId { get; set; }
        /// <summary>
        /// The stored certificate link; CertificateId below reads and writes this same property,
        /// and Set keeps it when keepStoredCertificate is true.
        /// </summary>
        public int? ProbeCertificateId { get; set; }
        public int ProbeNB { get; set; }
        public string Commment { get; set; }
        public string LoggerserialNo { get; set; }
        public string LoggerFirmwareVersion { get; set; }
        public string LoggerType { get; set; }
        public string TagDescription { get; set; }
        public string ProbeTagNo { get; set; }
        public bool IsTheProbeIntelligent { get; set; }
        public string MatSpec { get; set; }
        public string Note { get; set; }
        public double? Temp { get; set; }
        public ProbeTypes MyProbeType { get; set; }
        /// <summary>
        /// ProbeAlarm has its own ThicknessAlarmEnabled; this one belongs to the probe row, and Set
        /// copies it whatever the flags.
        /// </summary>
        public bool ThicknessAlarmEnabled { get; set; }
        /// <summary>ProbeWrapper reads the first and latest line under these names and stores them in the columns below.</summary>
        [NotMapped]
        public int? FirstLogLine { get { return FirstProbeLogLine; } set { FirstProbeLogLine = value; } }
        /// <summary>
        /// Same pass-through as FirstLogLine: reading or writing it touches LatestProbeLogLine, and
        /// NotMapped keeps it out of the table mapping, so the value is stored once.
        /// </summary>
        [NotMapped]
        public int? LatestLogLine { get { return LatestProbeLogLine; } set { LatestProbeLogLine = value; } }
        /// <summary>
        /// The mapped properties behind FirstLogLine and LatestLogLine; both are null by default.
        /// </summary>
        public int? FirstProbeLogLine { get; set; }
        public int? LatestProbeLogLine { get; set; }
        public bool MissToUpdateCalculatedData { get; set; }
        public FileTypeForRecalculation MyfileTypeForRecalculation { get; set; }
        /// <summary>
        /// ProbeArea through ProbeType repeat the fields of ProbeCertificate; Set copies them every
        /// time, even when keepStoredCertificate keeps the certificate link.
        /// </summary>
        public double? ProbeArea { get; set; }
        public double? ProbeCertificateRc { get; set; }
        public double? ProbeCertificateRr { get; set; }
        public double? ProbeInitialThickness { get; set; }
        public string ProbeType { get; set; }

        /// <summary>
        /// Copies the values of source onto this instance (usually the tracked row). The key is copied only
        /// when includeKey is set; each keep flag makes this row keep its own value of that group:
        /// calculated data and alarm references, the certificate reference, and the customer and tag.
        /// </summary>
        public void Set(Probe source, bool includeKey, bool keepStoredReferences, bool keepStoredCertificate, bool keepStoredCustomerAndTag)
        {
            // With includeKey false the row keeps its own ProbeId, so the values of any Probe can
            // be copied into an existing row without changing its key.
            if (includeKey) ProbeId = source.ProbeId;
            IsEOffStructurePotentialDataAvailable = source.IsEOffStructurePotentialDataAvailable;
            SensorTagComment = source.SensorTagComment;
            MyProcessingState = source.MyProcessingState;
            NbOfLines = source.NbOfLines;
            NbOfLinesTime = source.NbOfLinesTime;
            NbOfLinesForPeriod = source.NbOfLinesForPeriod;
            InfoRelatedToSensor = source.InfoRelatedToSensor;
            ResTempCoeff = source.ResTempCoeff;
            AskForCertificate = source.AskForCertificate;
            SerialNo = source.SerialNo;
            // One flag guards both CustomerId and TagId; Set never assigns the Tag navigation
            // property, only TagId.
            if (!keepStoredCustomerAndTag) CustomerId = source.CustomerId;
            if (!keepStoredCustomerAndTag) TagId = source.TagId;
            DetectedSQLErrors = source.DetectedSQLErrors;
            DTForLatestDetectedSQLErr = source.DTForLatestDetectedSQLErr;
            IsEOffPotentialDataAvailable = source.IsEOffPotentialDataAvailable;
            LastTimeDataWasReceived = source.LastTimeDataWasReceived;
            // keepStoredReferences guards the six calculated-data references, MyProbeAlarmId1 and
            // the four log line properties below. For example, Set(src, false, true, false, false)
            // keeps ProbeId, these references and the line positions, and copies everything else,
            // including CustomerId, TagId and ProbeCertificateId.
            if (!keepStoredReferences) CalculatedDataForProbe0Days = source.CalculatedDataForProbe0Days;
            if (!keepStoredReferences) CalculatedDataForProbe7Days = source.CalculatedDataForProbe7Days;
            if (!keepStoredReferences) CalculatedDataForProbe30Days = source.CalculatedDataForProbe30Days;
            if (!keepStoredReferences) CalculatedDataForProbeAll = source.CalculatedDataForProbeAll;
            if (!keepStoredReferences) CalculatedDataForProbeAlarm30days = source.CalculatedDataForProbeAlarm30days;
            if (!keepStoredReferences) CalculatedDataForProbeShowSetAlarms = source.CalculatedDataForProbeShowSetAlarms;
            if (!keepStoredReferences) MyProbeAlarmId1 = source.MyProbeAlarmId1;
            // AdditionalProbeId is copied whatever the flags, unlike the references around it.
            AdditionalProbeId = source.AdditionalProbeId;
            // Only the link is guarded; the certificate values further down are copied regardless.
            if (!keepStoredCertificate) ProbeCertificateId = source.ProbeCertificateId;
            ProbeNB = source.ProbeNB;
            Commment = source.Commment;
            LoggerserialNo = source.LoggerserialNo;
            LoggerFirmwareVersion = source.LoggerFirmwareVersion;
            LoggerType = source.LoggerType;
            TagDescription = source.TagDescription;
            ProbeTagNo = source.ProbeTagNo;
            IsTheProbeIntelligent = source.IsTheProbeIntelligent;
            MatSpec = source.MatSpec;
            Note = source.Note;
            Temp = source.Temp;
            MyProbeType = source.MyProbeType;
            ThicknessAlarmEnabled = source.ThicknessAlarmEnabled;
            // FirstLogLine and LatestLogLine forward to FirstProbeLogLine and LatestProbeLogLine
            // on both objects, so these two steps and the next two write the same two properties
            // with the same values.
            if (!keepStoredReferences) FirstLogLine = source.FirstLogLine;
            if (!keepStoredReferences) LatestLogLine = source.LatestLogLine;
            if (!keepStoredReferences) FirstProbeLogLine = source.FirstProbeLogLine;
            if (!keepStoredReferences) LatestProbeLogLine = source.LatestProbeLogLine;
            // Copied from source even when keepStoredReferences keeps the calculated-data
            // references.
            MissToUpdateCalculatedData = source.MissToUpdateCalculatedData;
            MyfileTypeForRecalculation = source.MyfileTypeForRecalculation;
            ProbeArea = source.ProbeArea;
            ProbeCertificateRc = source.ProbeCertificateRc;
            ProbeCertificateRr = source.ProbeCertificateRr;
            ProbeInitialThickness = source.ProbeInitialThickness;
            ProbeType = source.ProbeType;
        }

        /// <summary>
        /// The key under the name shared by all sensor tag types.
        /// </summary>
        [NotMapped]
        public int SensorTagId { get { return ProbeId; } }

        /// <summary>
        /// Always SensorTagType.Probe; NotMapped, so it is computed on each read and never stored.
        /// </summary>
        [NotMapped]
        public SensorTagType MySensorTagType { get { return SensorTagType.Probe; } }

        /// <summary>
        /// Explicit implementation: the fixed name "Probe" is reachable only through an ISensorTag
        /// reference, not through a Probe variable.
        /// </summary>
        string ISensorTag.SensorTypeName { get { return "Probe"; } }

        /// <summary>
        /// Another name for ProbeCertificateId, the column that holds the link.
        /// </summary>
        [NotMapped]
        public int? CertificateId
        {
            get { return ProbeCertificateId; }
            set { ProbeCertificateId = value; }
        }

        /// <summary>
        /// Navigation to the Tag row, virtual so an ORM proxy can load it lazily; the nullable
        /// TagId above is the key kept beside it.
        /// </summary>
        public virtual Tag Tag { get; set; }

        /// <summary>
        /// A new, unsaved sensor tag with the placeholder serial number used before a real one is known.
        /// </summary>
        public static Probe GetDefaultProbe()
        {
            // ProbeId stays 0 and all references stay null, so the new probe has no customer, tag,
            // certificate or alarm link.
            return new Probe { SerialNo = "Default", SensorTagComment = "Default probe" };
        }
    }
}
