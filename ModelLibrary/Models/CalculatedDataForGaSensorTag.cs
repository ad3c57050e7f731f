/*
 * Latest calculated values for one GA sensor tag, linked by GaSensorTagId. Besides the quantities
 * it shares with the CA version, it holds the Ga shunt voltages, the Ga currents and RsGa, each
 * with a date. Set overwrites this row in place from another row of the same type, and
 * SetTooManyLogLinesDefaultData empties the quantities and raises the flag.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ModelLibrary.Interfaces;

namespace ModelLibrary.Models
{
    /// <summary>
    /// A row of dbo.CalculatedDataForGaSensorTags.
    /// </summary>
    public class CalculatedDataForGaSensorTag : ICalculatedData
    {
        public int CalculatedDataForGaSensorTagId { get; set; }
        public double? EoffStructure { get; set; }
        public DateTime? EoffStructureDate { get; set; }
        public double? EoffStructure1 { get; set; }
        public DataSource dataSource { get; set; }
        public int? DataSourceId { get; set; }
        public Guid? UserId { get; set; }
        [StringLength(255)]
        public string SetupText { get; set; }
        public DateTime? SetUpTime { get; set; }
        [StringLength(2048)]
        public string SetupTextError { get; set; }
        public bool ShowLinkToRmu { get; set; }
        public double? Edc1 { get; set; }
        /// <summary>
        /// Each Ga value has its own date member beside it; Set copies both and the reset clears
        /// both.
        /// </summary>
        public double? VGashuntDc { get; set; }
        public DateTime? VGashuntDcDate { get; set; }
        public double? VGashuntAc { get; set; }
        public DateTime? VGashuntAcDate { get; set; }
        public double? TempLogger { get; set; }
        public double? TempLogger1 { get; set; }
        public DateTime? TempLoggerDate { get; set; }
        /// <summary>
        /// As in the other calculated data types, LatestAsDateTime, Latitude and Longitude are left
        /// alone by SetTooManyLogLinesDefaultData.
        /// </summary>
        public DateTime? LatestAsDateTime { get; set; }
        public double? Latitude { get; set; }
        public double? Longitude { get; set; }
        public double? Thickness { get; set; }
        public DateTime? ThicknessDate { get; set; }
        /// <summary>
        /// Raised by SetTooManyLogLinesDefaultData; in this class only Set, from a source whose
        /// flag is false, lowers it again.
        /// </summary>
        public bool TooManyLogLines { get; set; }
        public double? Edc { get; set; }
        public DateTime? EdcDate { get; set; }
        public double? Eoff { get; set; }
        public DateTime? EoffDate { get; set; }
        public double? Uac { get; set; }
        public DateTime? UacDate { get; set; }
        public double? IGaDc { get; set; }
        public DateTime? IGaDcDate { get; set; }
        public double? IGaAc { get; set; }
        public DateTime? IGaAcDate { get; set; }
        public double? RsGa { get; set; }
        public DateTime? RsGaDate { get; set; }
        public int GaSensorTagId { get; set; }

        /// <summary>
        /// Copies all calculated values of source onto this row; the key is kept.
        /// </summary>
        public void Set(CalculatedDataForGaSensorTag source)
        {
            // Copies every member except the row's own key, with no null or range checks; a null
            // source throws before anything is assigned.
            EoffStructure = source.EoffStructure;
            EoffStructureDate = source.EoffStructureDate;
            EoffStructure1 = source.EoffStructure1;
            dataSource = source.dataSource;
            DataSourceId = source.DataSourceId;
            UserId = source.UserId;
            SetupText = source.SetupText;
            SetUpTime = source.SetUpTime;
            SetupTextError = source.SetupTextError;
            ShowLinkToRmu = source.ShowLinkToRmu;
            Edc1 = source.Edc1;
            VGashuntDc = source.VGashuntDc;
            VGashuntDcDate = source.VGashuntDcDate;
            VGashuntAc = source.VGashuntAc;
            VGashuntAcDate = source.VGashuntAcDate;
            TempLogger = source.TempLogger;
            TempLogger1 = source.TempLogger1;
            TempLoggerDate = source.TempLoggerDate;
            LatestAsDateTime = source.LatestAsDateTime;
            Latitude = source.Latitude;
            Longitude = source.Longitude;
            Thickness = source.Thickness;
            ThicknessDate = source.ThicknessDate;
            TooManyLogLines = source.TooManyLogLines;
            Edc = source.Edc;
            EdcDate = source.EdcDate;
            Eoff = source.Eoff;
            EoffDate = source.EoffDate;
            Uac = source.Uac;
            UacDate = source.UacDate;
            IGaDc = source.IGaDc;
            IGaDcDate = source.IGaDcDate;
            IGaAc = source.IGaAc;
            IGaAcDate = source.IGaAcDate;
            RsGa = source.RsGa;
            RsGaDate = source.RsGaDate;
            // GaSensorTagId is overwritten, so this row then belongs to the source's sensor tag.
            GaSensorTagId = source.GaSensorTagId;
        }

        /// <summary>
        /// Nulls 25 members, every measured value and date, then sets TooManyLogLines. Set-up text
        /// and time, data source, user, ShowLinkToRmu, LatestAsDateTime, position and GaSensorTagId
        /// are kept, so a row with VGashuntDc -0.92 and SetupText filled ends with VGashuntDc null
        /// and the text unchanged.
        /// </summary>
        public void SetTooManyLogLinesDefaultData()
        {
            EoffStructure = null;
            EoffStructureDate = null;
            EoffStructure1 = null;
            Edc1 = null;
            VGashuntDc = null;
            VGashuntDcDate = null;
            VGashuntAc = null;
            VGashuntAcDate = null;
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
            IGaDc = null;
            IGaDcDate = null;
            IGaAc = null;
            IGaAcDate = null;
            RsGa = null;
            RsGaDate = null;
            // Comes after the clearing, so repeated calls leave the row as it was after the first
            // one.
            TooManyLogLines = true;
        }
    }
}
