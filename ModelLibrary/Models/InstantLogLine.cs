/*
 * Holds one instant reading taken in a campaign, with serial numbers for two channels and its own
 * set of measured values. It does not implement ILoggerline, so the Set methods of the logger line
 * types cannot take it as a source. Its only behaviour is the error-code translation, which it
 * hands to ProbeLogLine. As a result, an instant line and a probe line with the same code produce
 * the same text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ModelLibrary.Interfaces;

namespace ModelLibrary.Models
{
    /// <summary>
    /// A row of dbo.InstantLogLines.
    /// </summary>
    public class InstantLogLine
    {
        public int InstantLogLineId { get; set; }
        public string Ch1SerialNo { get; set; }
        public string Ch2SerialNo { get; set; }
        public bool? UpdateDone { get; set; }
        public int CampaignId { get; set; }
        public double? RlcsDc { get; set; }
        public double? IonLcs { get; set; }
        public double? IoffLcs { get; set; }
        public double? Rshunt { get; set; }
        public double? VoffShunt { get; set; }
        public double? IoffTr { get; set; }
        public double? IcatDc { get; set; }
        public double? VshuntDc { get; set; }
        public double? VshuntAc { get; set; }
        /// <summary>
        /// Not nullable, so an unset Warning reads 0. OriginalErrCode below is nullable instead.
        /// </summary>
        public int Warning { get; set; }
        public int? OriginalErrCode { get; set; }
        public string SensorDetails { get; set; }
        public MeasurementType MeasurementTypes { get; set; }
        public double? ULcsAc { get; set; }
        public double? ULcsDc { get; set; }
        public double? ULcsDcInstant { get; set; }
        public double? ILcs { get; set; }
        public int SensorId { get; set; }
        public string SensorNo { get; set; }
        public int Channel { get; set; }
        public string SensorType { get; set; }
        public DateTime ReceivedTime { get; set; }
        /// <summary>
        /// A double, so offsets that are not whole numbers can be stored.
        /// </summary>
        public double UtcTimeOffset { get; set; }
        public DataSource dataSource { get; set; }
        public int? DataSourceId { get; set; }
        public double? Edc { get; set; }
        public double? Uac { get; set; }
        public double? EdcInstant { get; set; }
        public int TimeToFirstPps { get; set; }
        public double? Power { get; set; }
        public double? Temperature { get; set; }

        /// <summary>
        /// Same reading of the masterlink error code as for a probe logger line.
        /// </summary>
        public static string TransLateOriginalErrorCodeFromML(int originalErrCode)
        {
            // Takes int, while OriginalErrCode is int?, so a caller must supply a value first, for
            // example through OriginalErrCode.Value once it has checked HasValue. Calling .Value
            // on null throws InvalidOperationException.
            return ProbeLogLine.TransLateOriginalErrorCodeFromML(originalErrCode);
        }
    }
}
