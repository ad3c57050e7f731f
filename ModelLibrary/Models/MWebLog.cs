/*
 * Keeps one log entry: observation text, the non-nullable time it was received, a LogSeverity
 * level from ModelLibrary.DataClasses, customer log data and a free comment.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ModelLibrary.Interfaces;
using ModelLibrary.DataClasses;

namespace ModelLibrary.Models
{
    /// <summary>
    /// A row of dbo.MWebLogs.
    /// </summary>
    public class MWebLog
    {
        public int MWebLogId { get; set; }
        public string Observation { get; set; }
        public DateTime ReceivedTime { get; set; }
        public LogSeverity Severity { get; set; }
        public string LogDataCustomer { get; set; }
        public string Comment { get; set; }
    }
}
