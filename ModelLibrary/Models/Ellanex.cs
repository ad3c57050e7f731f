/*
 * Holds one Ellanex unit's settings and state: its customer, optional Icl and position, receive
 * times, deep-sleep periods, SIM service number, type, and a status text with a priority.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ModelLibrary.Interfaces;

namespace ModelLibrary.Models
{
    /// <summary>
    /// A row of dbo.Ellanexs.
    /// </summary>
    [Table("Ellanexs")]
    public class Ellanex
    {
        public int EllanexId { get; set; }
        [StringLength(255)]
        public string Note { get; set; }
        public bool UsedWithSatComm { get; set; }
        public string MobileID { get; set; }
        public int CustomerId { get; set; }
        /// <summary>
        /// IclId may be null, so Icl may be absent; the navigation property and IclId describe the
        /// same link.
        /// </summary>
        public int? IclId { get; set; }
        public DateTime? ReceivedTime { get; set; }
        /// <summary>
        /// RecTimePrev sits beside ReceivedTime; nothing in this class moves one into the other
        /// when a new time arrives.
        /// </summary>
        public DateTime? RecTimePrev { get; set; }
        public int DeepSleepPeriodForOK { get; set; }
        public int? PositionId { get; set; }
        public int DeepSleepPeriodForFailure { get; set; }
        public string SimServiceNumber { get; set; }
        public ModemTypeInstatus MyType { get; set; }
        public DateTime? ActivationDate { get; set; }
        public string Status { get; set; }
        public StatusPriorityEnum StatusPriority { get; set; }

        public virtual Icl Icl { get; set; }

        /// <summary>
        /// Stores a status text for the web page together with its priority.
        /// </summary>
        public void SetStatusAndPriority(string status, StatusPriorityEnum priority)
        {
            // Writing both together means a new status text never keeps the priority of an earlier
            // one.
            Status = status;
            StatusPriority = priority;
        }
    }
}
