/*
 * Holds one status record for a DFU update: the status number and state, the queue and log
 * counters, the BTleMac, ApType and ApApplication strings, several firmware version strings and
 * session text. It is linked to a settings row and a socket by plain integer ids, with no
 * navigation properties.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ModelLibrary.Interfaces;

namespace ModelLibrary.Models
{
    /// <summary>
    /// A row of dbo.StatusDfuUpdates.
    /// </summary>
    public class StatusDfuUpdate
    {
        public int StatusDfuUpdateId { get; set; }
        public int Status_number { get; set; }
        public DateTime Timestamp { get; set; }
        public int Logged { get; set; }
        public int InQueue { get; set; }
        public int SettingsId { get; set; }
        /// <summary>
        /// StringLength(256) limits this field and the other version and type strings to 256
        /// characters; SessionInfo has no such limit.
        /// </summary>
        [StringLength(256)]
        public string BTleMac { get; set; }
        [StringLength(256)]
        public string ApType { get; set; }
        [StringLength(256)]
        public string ApApplication { get; set; }
        [StringLength(256)]
        public string FwVersionInMlWhenRequestWasDetected { get; set; }
        [StringLength(256)]
        public string CurrentFinalVersionInFtpUpdate { get; set; }
        [StringLength(256)]
        public string CurrentTemporaryVersionInFtpUpdate { get; set; }
        public string SessionInfo { get; set; }
        public int MyMasterlinkSocketId { get; set; }
        public DateTime LatestStatusUpdateTime { get; set; }
        public int MyDfuStatusState { get; set; }
        [StringLength(256)]
        public string FwVersionForOngoingUpdate { get; set; }
    }
}
