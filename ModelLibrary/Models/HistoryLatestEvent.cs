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
        [NotMapped]
        public int MasterlinkSocketId { get; set; }
        [NotMapped]
        public string HistWarningAdded { get; set; }
        [NotMapped]
        public DateTime? HistWarningAddedTime { get; set; }
        [NotMapped]
        public string HistErrorAdded { get; set; }
        [NotMapped]
        public DateTime? HistErrorAddedTime { get; set; }
        [NotMapped]
        public string EWiCodeAdded { get; set; }
        [NotMapped]
        public DateTime? EWiCodeAddedTime { get; set; }
        [NotMapped]
        public string MsgCodeAdded { get; set; }
        [NotMapped]
        public DateTime? MsgCodeAddedTime { get; set; }
    }
}
