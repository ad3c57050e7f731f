/*
 * Carries one module record as settable properties with no behaviour of its own. Through
 * ILoggerModule it can be handled alongside the other logger module types.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ModelLibrary.Interfaces;

namespace ModelLibrary.Models
{
    /// <summary>
    /// A row of dbo.IclModules.
    /// </summary>
    public class IclModule : ILoggerModule
    {
        public int IclModuleId { get; set; }
        public int? TimeShiftInMinutes { get; set; }
        public ConnectedModuletype MyConnectedModuletype { get; set; }
        public int CustomerId { get; set; }
        /// <summary>
        /// Each probe slot has a nullable id and a separate enabled flag, so a slot can hold an id
        /// while disabled, or be enabled with no id set.
        /// </summary>
        public int? ProbeId2 { get; set; }
        public bool Probe2Enabled { get; set; }
        public int? ProbeId1 { get; set; }
        public bool Probe1Enabled { get; set; }
        public string LoggerSN { get; set; }
        public int? MasterlinkId { get; set; }
        public DateTime ActivationDate { get; set; }
    }
}
