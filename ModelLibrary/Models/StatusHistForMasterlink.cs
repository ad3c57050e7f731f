/*
 * Holds one status history entry: the mut-prefixed ids, sync and creation stamps, a status code
 * with two extra info fields, and paired technical status, wake-up time, sleep time, previous
 * status and logger line count values numbered 1 and 2. The class has no behaviour, so any
 * agreement between the 1 and 2 values is up to the code that fills it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ModelLibrary.Interfaces;

namespace ModelLibrary.Models
{
    /// <summary>
    /// A row of dbo.StatusHistForMasterlinks.
    /// </summary>
    public class StatusHistForMasterlink
    {
        public int StatusHistForMasterlinkId { get; set; }
        public int mutSiaid { get; set; }
        public int mutAssemblyLineId { get; set; }
        [StringLength(512)]
        public string mutMasterlinkId { get; set; }
        /// <summary>
        /// mutSocketId may be null, but mutRemovalSocketId is a plain int and reads 0 when it is
        /// never set.
        /// </summary>
        public int? mutSocketId { get; set; }
        public int mutRemovalSocketId { get; set; }
        public DateTime? syncTimestamp { get; set; }
        [StringLength(128)]
        public string syncUser { get; set; }
        [StringLength(128)]
        public string statusCodeAddInfo1 { get; set; }
        public int syncState { get; set; }
        [StringLength(512)]
        public string statusCode { get; set; }
        public int? mutRessourceId { get; set; }
        public int createdBase { get; set; }
        public DateTime? createdBaseDate { get; set; }
        [StringLength(128)]
        public string createdBaseUser { get; set; }
        [StringLength(128)]
        public string statusCodeAddInfo2 { get; set; }
        /// <summary>
        /// These strings carry no StringLength, unlike the status code fields above, so their
        /// length is not checked here.
        /// </summary>
        public string TechnicalStatus1 { get; set; }
        public string TechnicalStatus2 { get; set; }
        public DateTime? ExpectedTimeForNextWakeup1 { get; set; }
        public int LatReportGoodSleepTimeInMin1 { get; set; }
        /// <summary>
        /// A missing wake-up time is null, while the sleep time beside it falls back to 0.
        /// </summary>
        public DateTime? ExpectedTimeForNextWakeup2 { get; set; }
        public int LatReportGoodSleepTimeInMin2 { get; set; }
        public string StatusFromBeforeThis1 { get; set; }
        public string StatusFromBeforeThis2 { get; set; }
        public int? NumberOfReceivedLoggerlines1 { get; set; }
        public int? NumberOfReceivedLoggerlines2 { get; set; }
    }
}
