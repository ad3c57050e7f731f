/*
 * Maps one alarm record for a Ga sensor tag in three groups (Uac, EoffStructure, Edc). Each group
 * has an enabled flag, a reset flag with its date, threshold values, a comment and an email date.
 * Uac has one threshold, while the other two groups have two each (Alarm and Alarm1). All
 * thresholds and dates are nullable, so an unset one stays null.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ModelLibrary.Interfaces;

namespace ModelLibrary.Models
{
    /// <summary>
    /// A row of dbo.GaSensorTagAlarms.
    /// </summary>
    public class GaSensorTagAlarm : ISensorAlarm
    {
        public int GaSensorTagAlarmId { get; set; }
        public bool UacAlarmEnabled { get; set; }
        public bool UacAlarmIsReset { get; set; }
        public DateTime? UacAlarmIsResetDate { get; set; }
        public double? UacAlarm { get; set; }
        public string UacAlarmComment { get; set; }
        public DateTime? UacAlarmEmailDate { get; set; }
        public bool EoffStructureAlarmEnabled { get; set; }
        public bool EoffStructureAlarmIsReset { get; set; }
        public DateTime? EoffStructureAlarmIsResetDate { get; set; }
        public DateTime? EoffStructureAlarmEmailDate { get; set; }
        public double? EoffStructureAlarm { get; set; }
        public double? EoffStructureAlarm1 { get; set; }
        public string EoffStructureAlarmComment { get; set; }
        public bool EdcAlarmEnabled { get; set; }
        public bool EdcAlarmIsReset { get; set; }
        public DateTime? EdcAlarmIsResetDate { get; set; }
        public double? EdcAlarm { get; set; }
        public double? EdcAlarm1 { get; set; }
        public string EdcAlarmComment { get; set; }
        public DateTime? EdcAlarmEmailDate { get; set; }
        public int GaSensorTagId { get; set; }

        /// <summary>
        /// Explicit implementation that exposes the key under the name shared by all alarm types.
        /// </summary>
        int ISensorAlarm.SensorAlarmId { get { return GaSensorTagAlarmId; } }
    }
}
