/*
 * Keeps the latest communication state of one Masterlink, linked by MyMasterlinkId. It holds the
 * received line count and timestamps, pending fetch and time-shift requests, operator and network
 * data, hardware versions, update progress and the current status code with its extra text. Every
 * property is a plain value; no method here updates them together.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ModelLibrary.Interfaces;

namespace ModelLibrary.Models
{
    /// <summary>
    /// A row of dbo.MasterlinkSockets.
    /// </summary>
    public class MasterlinkSocket
    {
        public int MasterlinkSocketId { get; set; }
        public int MyTempParameterNotUsed { get; set; }
        public DateTime? TimeStampForLatestReceivedLoggerline { get; set; }
        public int? HmcCmdIndex { get; set; }
        public int FetchSingleMeasPrDayRequest { get; set; }
        public DateTime? FetchSingleMeasPrDayRequestTime { get; set; }
        public DateTime? TimeShiftPeriodRequestTime { get; set; }
        public int? TimeShiftInSeconds { get; set; }
        /// <summary>
        /// StringLength caps OperatorName at 256 characters for data-annotation validation;
        /// ReceivedNetStateString below has no cap.
        /// </summary>
        [StringLength(256)]
        public string OperatorName { get; set; }
        public string ReceivedNetStateString { get; set; }
        public DateTime? DateForNetTypeAndStrength { get; set; }
        [StringLength(256)]
        public string HwVersion { get; set; }
        /// <summary>
        /// A numeric form kept beside the HwVersion string; nothing here keeps the two in step, so
        /// a writer sets both.
        /// </summary>
        public int? HwVersionAsInt { get; set; }
        public int? HwIobVersionAsInt { get; set; }
        public int? StatusDfuUpdateId { get; set; }
        public bool IsDfuUpdateOngoing { get; set; }
        public int? StatusCode { get; set; }
        public int StatusHistForMasterlinkId { get; set; }
        /// <summary>
        /// Both extra status texts are capped at 128 characters, while TechnicalStatus is uncapped.
        /// </summary>
        [StringLength(128)]
        public string StatusCodeAddInfo1 { get; set; }
        [StringLength(128)]
        public string StatusCodeAddInfo2 { get; set; }
        public string TechnicalStatus { get; set; }
        public int? StatusCodeForMsgToUser { get; set; }
        public int NumberOfReceivedLoggerlines { get; set; }
        public int? HistoryLatestEventId { get; set; }
        public DateTime? ReceivedTimeInLastSession { get; set; }
        /// <summary>
        /// A required int, while Masterlink.MasterlinkSocketId is nullable, so a socket row always
        /// carries a Masterlink key, 0 if never set.
        /// </summary>
        public int MyMasterlinkId { get; set; }
        public DateTime ReceivedTime { get; set; }
    }
}
