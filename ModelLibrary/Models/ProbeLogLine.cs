/*
 * Holds one logged probe measurement: nullable readings for potentials, currents, voltages,
 * resistances and position, plus the probe, campaign and receive time the line belongs to. It
 * implements ILoggerline, so the Set methods of ReLogline and ScLogline can copy its readings.
 * Those two methods do not read UpdateDone, CampaignId or UtcTimeOffset, so these values do not
 * travel with such a copy. The static TransLateOriginalErrorCodeFromML turns the stored
 * OriginalErrCode bit field into text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ModelLibrary.Interfaces;

namespace ModelLibrary.Models
{
    /// <summary>
    /// A row of dbo.ProbeLogLines.
    /// </summary>
    public class ProbeLogLine : ILoggerline
    {
        /// <summary>
        /// The key matches the type-name-plus-Id convention, so no Key attribute is needed here,
        /// unlike ReLogline and ScLogline, which use the same property name.
        /// </summary>
        public int ProbeLogLineId { get; set; }
        public bool? UpdateDone { get; set; }
        public int CampaignId { get; set; }
        public double? Latitude { get; set; }
        public double? Longitude { get; set; }
        public double? TempCoupon { get; set; }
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
        public MeasurementType MeasurementTypes { get; set; }
        /// <summary>
        /// Raw bit field decoded by TransLateOriginalErrorCodeFromML. Null means no code was
        /// stored, and callers must pass the value itself to decode it.
        /// </summary>
        public int? OriginalErrCode { get; set; }
        public double? Power { get; set; }
        public int ProbeId { get; set; }
        public double? RSys { get; set; }
        public double? Rc { get; set; }
        public DateTime ReceivedTime { get; set; }
        public double? Rr { get; set; }
        public double? Rs { get; set; }
        public double? RsGa { get; set; }
        public string SensorDetails { get; set; }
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
        public DataSource dataSource { get; set; }
        public double UtcTimeOffset { get; set; }

        /// <summary>
        /// Readable form of a masterlink error code: the low byte is the measurement error number,
        /// bits 24 to 27 the channel-enabled flags (old and new firmware), bit 28 a native probe and
        /// bit 29 an intensive measurement. For example 0x38000003 gives
        /// "error 3; channel 2 enabled; native probe; intensive measurement".
        /// </summary>
        public static string TransLateOriginalErrorCodeFromML(int originalErrCode)
        {
            // Masking with 0xFF keeps only the low byte, so the error number is always 0 to 255,
            // even for a negative code with bit 31 set. Bits 8 to 23, 30 and 31 add no text.
            System.Text.StringBuilder text = new System.Text.StringBuilder("error " + (originalErrCode & 0xFF));
            // The old and new firmware flags for a channel are ORed into one test, so the text
            // appears once even when both are set: 0x05000000 (bits 24 and 26) gives "error 0;
            // channel 1 enabled".
            if ((originalErrCode & (1 << 26)) != 0 || (originalErrCode & (1 << 24)) != 0) text.Append("; channel 1 enabled");
            if ((originalErrCode & (1 << 27)) != 0 || (originalErrCode & (1 << 25)) != 0) text.Append("; channel 2 enabled");
            if ((originalErrCode & (1 << 28)) != 0) text.Append("; native probe");
            if ((originalErrCode & (1 << 29)) != 0) text.Append("; intensive measurement");
            return text.ToString();
        }
    }
}
