/*
 * Maps one row of latest-event data. It pairs a text with its nullable time for setup info,
 * masterlink admin info, history warnings and errors, and added codes. It also holds a message
 * with creation and submission times, a user name, a result-file flag and a socket id.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ModelLibrary.Interfaces;

namespace ModelLibrary.Models
{
    /// <summary>
    /// A row of dbo.HistoryLatestEvents.
    /// </summary>
    public class HistoryLatestEvent
    {
        // The table's identity key (frontPage migration); without [Key] EF would take "Id" as the key.
        [Key]
        public int HistoryLatestEventId { get; set; }
        /// <summary>
        /// A plain required int column, not the key, since [Key] sits on HistoryLatestEventId; a
        /// new row has 0 here.
        /// </summary>
        public int Id { get; set; }
        public DateTime? created { get; set; }
        [StringLength(256)]
        public string message { get; set; }
        public DateTime? submitted_at { get; set; }
        [StringLength(256)]
        public string username { get; set; }
        public bool hasResultFile { get; set; }
        public DateTime? SetupInfoTime { get; set; }
        [StringLength(256)]
        public string SetupInfoPage { get; set; }
        public DateTime? InfoOnMasterlinkAdminRecTime { get; set; }
        [StringLength(256)]
        public string InfoOnMasterlinkAdminPage { get; set; }
        /// <summary>
        /// Non-nullable, so 0 when never set; hasResultFile likewise defaults to false.
        /// </summary>
        public int MasterlinkSocketId { get; set; }
        public string HistWarningAdded { get; set; }
        public DateTime? HistWarningAddedTime { get; set; }
        public string HistErrorAdded { get; set; }
        public DateTime? HistErrorAddedTime { get; set; }
        public string EWiCodeAdded { get; set; }
        public DateTime? EWiCodeAddedTime { get; set; }
        public string MsgCodeAdded { get; set; }
        public DateTime? MsgCodeAddedTime { get; set; }
    }
}
