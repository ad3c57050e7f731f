/*
 * Latest calculated values for one CA sensor tag, linked by CaSensorTagId. Each quantity is a
 * nullable double, most paired with the date it belongs to, alongside set-up text, position and a
 * too-many-lines flag. Set copies a whole row of the same type onto this one, and
 * SetTooManyLogLinesDefaultData blanks the quantities while keeping the row's identity and set-up
 * data. Both work in place, so a caller updates the row it already holds instead of creating a new
 * one.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ModelLibrary.Interfaces;

namespace ModelLibrary.Models
{
    /// <summary>
    /// A row of dbo.CalculatedDataForCaSensorTags.
    /// </summary>
    public class CalculatedDataForCaSensorTag : ICalculatedData
    {
        public int CalculatedDataForCaSensorTagId { get; set; }
        public double? EoffStructure { get; set; }
        public DateTime? EoffStructureDate { get; set; }
        /// <summary>
        /// The suffix-1 members (EoffStructure1, Edc1, TempLogger1, EirFree1, Jdc1) have no date of
        /// their own and are copied and cleared with the rest.
        /// </summary>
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
        public double? TempLogger { get; set; }
        public double? TempLogger1 { get; set; }
        public DateTime? TempLoggerDate { get; set; }
        /// <summary>
        /// LatestAsDateTime, Latitude and Longitude survive SetTooManyLogLinesDefaultData, unlike
        /// the measured values around them.
        /// </summary>
        public DateTime? LatestAsDateTime { get; set; }
        public double? Latitude { get; set; }
        public double? Longitude { get; set; }
        public double? Thickness { get; set; }
        public DateTime? ThicknessDate { get; set; }
        /// <summary>
        /// Becomes true in SetTooManyLogLinesDefaultData; in this class only Set can bring it back
        /// to false, by copying a source whose flag is false.
        /// </summary>
        public bool TooManyLogLines { get; set; }
        public double? Edc { get; set; }
        public double? EirFree { get; set; }
        public double? EirFree1 { get; set; }
        public double? Iac { get; set; }
        public double? Idc { get; set; }
        public double? Jac { get; set; }
        public double? Jdc { get; set; }
        public double? Jdc1 { get; set; }
        public double? Rc { get; set; }
        public double? Rr { get; set; }
        public double? Rs { get; set; }
        public double? Uac { get; set; }
        public double? Vcorr { get; set; }
        public DateTime? EdcDate { get; set; }
        public DateTime? EirFreeDate { get; set; }
        public DateTime? IacDate { get; set; }
        public DateTime? IdcDate { get; set; }
        public DateTime? JacDate { get; set; }
        public DateTime? JdcDate { get; set; }
        public DateTime? RcDate { get; set; }
        public DateTime? RrDate { get; set; }
        public DateTime? RsDate { get; set; }
        public DateTime? UacDate { get; set; }
        public DateTime? VcorrDate { get; set; }
        public double? Eoff { get; set; }
        public DateTime? EoffDate { get; set; }
        public int CaSensorTagId { get; set; }

        /// <summary>
        /// Copies all calculated values of source onto this row; the key is kept.
        /// </summary>
        public void Set(CalculatedDataForCaSensorTag source)
        {
            // A straight member-by-member copy with no checks; a null source throws
            // NullReferenceException at the first read, before this row changes.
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
            EirFree = source.EirFree;
            EirFree1 = source.EirFree1;
            Iac = source.Iac;
            Idc = source.Idc;
            Jac = source.Jac;
            Jdc = source.Jdc;
            Jdc1 = source.Jdc1;
            Rc = source.Rc;
            Rr = source.Rr;
            Rs = source.Rs;
            Uac = source.Uac;
            Vcorr = source.Vcorr;
            EdcDate = source.EdcDate;
            EirFreeDate = source.EirFreeDate;
            IacDate = source.IacDate;
            IdcDate = source.IdcDate;
            JacDate = source.JacDate;
            JdcDate = source.JdcDate;
            RcDate = source.RcDate;
            RrDate = source.RrDate;
            RsDate = source.RsDate;
            UacDate = source.UacDate;
            VcorrDate = source.VcorrDate;
            Eoff = source.Eoff;
            EoffDate = source.EoffDate;
            // CaSensorTagId is copied, so after Set this row refers to the source's sensor tag,
            // while CalculatedDataForCaSensorTagId is not assigned.
            CaSensorTagId = source.CaSensorTagId;
        }

        /// <summary>
        /// Nulls every measured value and its date and raises TooManyLogLines; set-up text and
        /// time, data source, user, ShowLinkToRmu, LatestAsDateTime, position and both ids are
        /// kept, so a row with Edc 0.85 and Latitude 59.9 ends with Edc null, Latitude 59.9 and
        /// TooManyLogLines true.
        /// </summary>
        public void SetTooManyLogLinesDefaultData()
        {
            EoffStructure = null;
            EoffStructureDate = null;
            EoffStructure1 = null;
            Edc1 = null;
            TempLogger = null;
            TempLogger1 = null;
            TempLoggerDate = null;
            Thickness = null;
            ThicknessDate = null;
            Edc = null;
            EirFree = null;
            EirFree1 = null;
            Iac = null;
            Idc = null;
            Jac = null;
            Jdc = null;
            Jdc1 = null;
            Rc = null;
            Rr = null;
            Rs = null;
            Uac = null;
            Vcorr = null;
            EdcDate = null;
            EirFreeDate = null;
            IacDate = null;
            IdcDate = null;
            JacDate = null;
            JdcDate = null;
            RcDate = null;
            RrDate = null;
            RsDate = null;
            UacDate = null;
            VcorrDate = null;
            Eoff = null;
            EoffDate = null;
            // Set last, after the values are cleared; calling the method twice gives the same
            // result as calling it once.
            TooManyLogLines = true;
        }
    }
}
