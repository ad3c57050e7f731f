/*
 * Entity for one ACM sensor tag that adapts its own columns to ISensorTag. Its key AcmSensorTagId
 * is shown to shared code as SensorTagId. Members without columns are computed: the type is fixed
 * as UNKNOWN, the type name as "ACM", and the certificate and additional probe ids as null. The
 * explicit interface implementations are hidden from the class's public members, so the mapper
 * does not treat them as columns.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ModelLibrary.Interfaces;

namespace ModelLibrary.Models
{
    /// <summary>
    /// A row of dbo.AcmSensorTags.
    /// </summary>
    public class AcmSensorTag : ISensorTag
    {
        /// <summary>
        /// Key by the ClassName plus Id convention.
        /// </summary>
        public int AcmSensorTagId { get; set; }
        public string SerialNo { get; set; }
        public string SensorTagComment { get; set; }
        public int? CustomerId { get; set; }
        public int? TagId { get; set; }
        public int DetectedSQLErrors { get; set; }
        public DateTime? DTForLatestDetectedSQLErr { get; set; }
        public bool IsEOffPotentialDataAvailable { get; set; }
        public bool IsEOffStructurePotentialDataAvailable { get; set; }
        public DateTime? LastTimeDataWasReceived { get; set; }
        public int? CalculatedDataForProbe0Days { get; set; }
        public int? CalculatedDataForProbe7Days { get; set; }
        public int? CalculatedDataForProbe30Days { get; set; }
        public int? CalculatedDataForProbeAll { get; set; }
        public int? CalculatedDataForProbeAlarm30days { get; set; }
        public int? CalculatedDataForProbeShowSetAlarms { get; set; }
        public int? MyProbeAlarmId1 { get; set; }

        /// <summary>
        /// The key under the name shared by all sensor tag types.
        /// </summary>
        [NotMapped]
        public int SensorTagId { get { return AcmSensorTagId; } }

        /// <summary>
        /// SensorTagType has no ACM member, so every AcmSensorTag reports UNKNOWN.
        /// </summary>
        [NotMapped]
        public SensorTagType MySensorTagType { get { return SensorTagType.UNKNOWN; } }

        string ISensorTag.SensorTypeName { get { return "ACM"; } }

        /// <summary>
        /// ACM tags have no additional probe here; the getter always yields null.
        /// </summary>
        int? ISensorTag.AdditionalProbeId { get { return null; } }

        /// <summary>
        /// Always null, so an ACM tag is never paired with a certificate row.
        /// </summary>
        int? ISensorTag.CertificateId { get { return null; } }
    }
}
