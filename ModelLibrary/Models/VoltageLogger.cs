/*
 * Holds an int key, a time shift in minutes, an optional component id with its component type, the
 * owning customer, a serial number, an optional master link and an activation date. An optional id
 * of the last reported voltage sensor tag completes the row.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ModelLibrary.Interfaces;

namespace ModelLibrary.Models
{
    /// <summary>
    /// A row of dbo.VoltageLoggers.
    /// </summary>
    public class VoltageLogger : ILoggerModule
    {
        public int VoltageLoggerId { get; set; }
        public int TimeShiftInMinutes { get; set; }
        public int? MyComponentId { get; set; }
        public SelectedComponentType MySelectedCompentType { get; set; }
        public int CustomerId { get; set; }
        public string LoggerSN { get; set; }
        public int? MasterlinkId { get; set; }
        public DateTime ActivationDate { get; set; }
        /// <summary>
        /// Nullable, so null stands for no reported voltage sensor tag, kept apart from an id of 0.
        /// </summary>
        public int? LastReportedVoltageSensorTagId { get; set; }
    }
}
