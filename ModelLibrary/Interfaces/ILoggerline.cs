/*
 * Read-only view of one stored logger line, shared by every sensor type's line class. A line
 * carries a nullable slot for each quantity any sensor type measures, and a type leaves unused
 * slots null. Calculations and presenters read the values through this view. ReceivedTime is the
 * only member that callers may set.
 */
using System;
using ModelLibrary.Models;

namespace ModelLibrary.Interfaces
{
    /// <summary>
    /// One stored logger line of any sensor type, as the calculations and presenters read it.
    /// </summary>
    public interface ILoggerline
    {
        bool? CasingOk { get; }
        int? DataSourceId { get; }
        double? Edc { get; }
        double? EdcCaForeign { get; }
        double? EdcForeign { get; }
        double? Eoff { get; }
        double? EoffCaForeign { get; }
        double? EoffStructure { get; }
        double? IAcIj { get; }
        double? IDcIj { get; }
        double? IGaAc { get; }
        double? IGaDc { get; }
        double? ILcs { get; }
        double? ILcsAc { get; }
        double? Iac { get; }
        double? IcatAc { get; }
        double? IcatDc { get; }
        double? Idc { get; }
        double? IoffLcs { get; }
        double? IonLcs { get; }
        bool? IsolationJointOk { get; }
        double? Jac { get; }
        double? Jdc { get; }
        double? Latitude { get; }
        double? Longitude { get; }
        /// <summary>
        /// Normal or intensive; the numbers match DataMeasurement.MeasurementTypeEnum, so Normal is
        /// 0 and Intensive is 1.
        /// </summary>
        MeasurementType MeasurementTypes { get; }
        int? OriginalErrCode { get; }
        double? Power { get; }
        int ProbeId { get; }
        int ProbeLogLineId { get; }
        double? RSys { get; }
        double? Rc { get; }
        /// <summary>
        /// The only settable member, so a caller holding just the interface can still change the
        /// time stamp.
        /// </summary>
        DateTime ReceivedTime { get; set; }
        double? Rr { get; }
        double? Rs { get; }
        double? RsGa { get; }
        string SensorDetails { get; }
        double? TempCoupon { get; }
        double? Temperature { get; }
        double? Thickness { get; }
        double? ULcsAc { get; }
        double? ULcsDc { get; }
        double? Uac { get; }
        double? UacCaForeign { get; }
        double? UacForeign { get; }
        Guid? UserId { get; }
        double? VGashuntAc { get; }
        double? VGashuntDc { get; }
        double? VoffLcs { get; }
        double? VonLcs { get; }
        double? VshuntAc { get; }
        double? VshuntDc { get; }
        double? VtrAc { get; }
        double? VtrDc { get; }
        /// <summary>
        /// Not nullable, unlike OriginalErrCode, so every line has a warning code.
        /// </summary>
        int Warning { get; }
        DataSource dataSource { get; }
    }
}
