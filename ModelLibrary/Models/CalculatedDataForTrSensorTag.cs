/*
 * Holds one calculated-data record for a Tr sensor tag: nullable readings, each main value with
 * its date, plus source, setup and position fields. SetTooManyLogLinesDefaultData nulls every
 * reading and date, including the undated IcatDc1, VTrDc1 and Edc1, and raises TooManyLogLines. It
 * leaves the keys, TrSensorTagId, source, setup fields, ShowLinkToRmu, Latitude, Longitude and
 * LatestAsDateTime unchanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ModelLibrary.Interfaces;

namespace ModelLibrary.Models
{
    /// <summary>
    /// A row of dbo.CalculatedDataForTrSensorTags.
    /// </summary>
    public class CalculatedDataForTrSensorTag : ICalculatedData
    {
        public int CalculatedDataForTrSensorTagId { get; set; }
        public double? EoffStructure { get; set; }
        public DateTime? EoffStructureDate { get; set; }
        public double? EoffStructure1 { get; set; }
        /// <summary>
        /// IcatDc1 and VTrDc1 carry no dates of their own; the only dates nearby are IcatDcDate and
        /// VTrDcDate on their unsuffixed partners.
        /// </summary>
        public double? IcatDc1 { get; set; }
        public double? VTrDc1 { get; set; }
        /// <summary>
        /// The enum and the nullable DataSourceId are separate fields; nothing here keeps them in
        /// step.
        /// </summary>
        public DataSource dataSource { get; set; }
        public int? DataSourceId { get; set; }
        public Guid? UserId { get; set; }
        /// <summary>
        /// Data-annotation validation rejects SetupText over 255 characters and SetupTextError over
        /// 2048.
        /// </summary>
        [StringLength(255)]
        public string SetupText { get; set; }
        public DateTime? SetUpTime { get; set; }
        [StringLength(2048)]
        public string SetupTextError { get; set; }
        public bool ShowLinkToRmu { get; set; }
        public double? Edc1 { get; set; }
        public double? TempLogger { get; set; }
        public double? TempLogger1 { get; set; }
        public DateTime? TempLoggerDate { get; set; }
        public DateTime? LatestAsDateTime { get; set; }
        public double? Latitude { get; set; }
        public double? Longitude { get; set; }
        public double? Thickness { get; set; }
        public DateTime? ThicknessDate { get; set; }
        public bool TooManyLogLines { get; set; }
        public double? Edc { get; set; }
        public DateTime? EdcDate { get; set; }
        public double? Eoff { get; set; }
        public DateTime? EoffDate { get; set; }
        public double? Uac { get; set; }
        public DateTime? UacDate { get; set; }
        public double? IcatAc { get; set; }
        public DateTime? IcatAcDate { get; set; }
        public double? IcatDc { get; set; }
        public DateTime? IcatDcDate { get; set; }
        public double? VTrAc { get; set; }
        public DateTime? VTrAcDate { get; set; }
        public double? VTrDc { get; set; }
        public DateTime? VTrDcDate { get; set; }
        /// <summary>
        /// Not nullable, so a fresh instance refers to tag 0 until assigned.
        /// </summary>
        public int TrSensorTagId { get; set; }

        /// <summary>
        /// Runs in place; repeating it changes nothing further.
        /// </summary>
        public void SetTooManyLogLinesDefaultData()
        {
            EoffStructure = null;
            EoffStructureDate = null;
            EoffStructure1 = null;
            IcatDc1 = null;
            VTrDc1 = null;
            Edc1 = null;
            TempLogger = null;
            TempLogger1 = null;
            TempLoggerDate = null;
            Thickness = null;
            ThicknessDate = null;
            Edc = null;
            EdcDate = null;
            Eoff = null;
            EoffDate = null;
            Uac = null;
            UacDate = null;
            IcatAc = null;
            IcatAcDate = null;
            IcatDc = null;
            IcatDcDate = null;
            VTrAc = null;
            VTrAcDate = null;
            VTrDc = null;
            VTrDcDate = null;
            TooManyLogLines = true;
        }
    }
}
