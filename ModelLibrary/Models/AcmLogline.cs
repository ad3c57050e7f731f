/*
 * Entity for one ACM logger line that fills every ILoggerline slot with a public read-write
 * property of the same name. All of the interface's members are implemented implicitly, so the
 * mapper and code holding the class can set values that ILoggerline only exposes for reading. Most
 * values are nullable, so a quantity the ACM does not measure is stored as null rather than as
 * zero. ProbeLogLineId, ProbeId, ReceivedTime, MeasurementTypes and Warning are not nullable and
 * always have a value.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ModelLibrary.Interfaces;

namespace ModelLibrary.Models
{
    /// <summary>
    /// A row of dbo.AcmLoglines.
    /// </summary>
    public class AcmLogline : ILoggerline
    {
        /// <summary>
        /// Marked explicitly as the key because its name does not follow the ClassName plus Id
        /// convention.
        /// </summary>
        [Key]
        public int ProbeLogLineId { get; set; }
        public bool? CasingOk { get; set; }
        public int? DataSourceId { get; set; }
        public double? Edc { get; set; }
        public double? EdcCaForeign { get; set; }
        public double? EdcForeign { get; set; }
        public double? Eoff { get; set; }
        public double? EoffCaForeign { get; set; }
        public double? EoffStructure { get; set; }
        public double? IAcIj { get; set; }
        public double? IDcIj { get; set; }
        public double? IGaAc { get; set; }
        public double? IGaDc { get; set; }
        public double? ILcs { get; set; }
        public double? ILcsAc { get; set; }
        public double? Iac { get; set; }
        public double? IcatAc { get; set; }
        public double? IcatDc { get; set; }
        public double? Idc { get; set; }
        public double? IoffLcs { get; set; }
        public double? IonLcs { get; set; }
        public bool? IsolationJointOk { get; set; }
        public double? Jac { get; set; }
        public double? Jdc { get; set; }
        public double? Latitude { get; set; }
        public double? Longitude { get; set; }
        /// <summary>
        /// Stored as the enum's number: 0 for normal, 1 for intensive.
        /// </summary>
        public MeasurementType MeasurementTypes { get; set; }
        public int? OriginalErrCode { get; set; }
        public double? Power { get; set; }
        /// <summary>
        /// Plain integer with no navigation property, so nothing here loads the owning record.
        /// </summary>
        public int ProbeId { get; set; }
        public double? RSys { get; set; }
        public double? Rc { get; set; }
        public DateTime ReceivedTime { get; set; }
        public double? Rr { get; set; }
        public double? Rs { get; set; }
        public double? RsGa { get; set; }
        public string SensorDetails { get; set; }
        public double? TempCoupon { get; set; }
        public double? Temperature { get; set; }
        public double? Thickness { get; set; }
        public double? ULcsAc { get; set; }
        public double? ULcsDc { get; set; }
        public double? Uac { get; set; }
        public double? UacCaForeign { get; set; }
        public double? UacForeign { get; set; }
        public Guid? UserId { get; set; }
        public double? VGashuntAc { get; set; }
        public double? VGashuntDc { get; set; }
        public double? VoffLcs { get; set; }
        public double? VonLcs { get; set; }
        public double? VshuntAc { get; set; }
        public double? VshuntDc { get; set; }
        public double? VtrAc { get; set; }
        public double? VtrDc { get; set; }
        public int Warning { get; set; }
        /// <summary>
        /// Navigation to the data source row; DataSourceId holds its key.
        /// </summary>
        public DataSource dataSource { get; set; }
    }
}
