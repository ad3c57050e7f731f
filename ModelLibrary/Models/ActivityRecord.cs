/*
 * Plain data row for one recorded event. It holds the customer, the receive time, user and modem
 * names, data source, event type, reason and sensor tag type, plus optional integers and probe
 * names.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ModelLibrary.Interfaces;

namespace ModelLibrary.Models
{
    /// <summary>
    /// A row of dbo.ActivityRecords.
    /// </summary>
    public class ActivityRecord
    {
        public int ActivityRecordId { get; set; }
        public int CustomerId { get; set; }
        /// <summary>
        /// Integer1 and Integer2 are nullable, so a record may carry neither, one or both of them.
        /// </summary>
        public int? Integer1 { get; set; }
        public int? Integer2 { get; set; }
        public string ProbeName1 { get; set; }
        public string ProbeName2 { get; set; }
        public DataSource MyDataSource { get; set; }
        public EventType MyEventType { get; set; }
        public Reason MyReason { get; set; }
        public DateTime ReceivedTime { get; set; }
        public string UserName { get; set; }
        public SensorTagType MySensorTagType { get; set; }
        public string ModemName { get; set; }
    }
}
