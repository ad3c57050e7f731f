/*
 * Alarm settings for one CA sensor tag, found through CaSensorTagId. For each of Uac, Edc and
 * EoffStructure there is an enabled flag, a reset flag with its date, a limit value, a comment and
 * a mail date; Edc and EoffStructure also carry a second value with the suffix 1.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ModelLibrary.Interfaces;

namespace ModelLibrary.Models
{
    /// <summary>
    /// A row of dbo.CaSensorTagAlarms.
    /// </summary>
    public class CaSensorTagAlarm : ISensorAlarm
    {
        public int CaSensorTagAlarmId { get; set; }
        public bool UacAlarmEnabled { get; set; }
        public bool UacAlarmIsReset { get; set; }
        public DateTime? UacAlarmIsResetDate { get; set; }
        public double? UacAlarm { get; set; }
        public string UacAlarmComment { get; set; }
        public bool EdcAlarmEnabled { get; set; }
        public bool EdcAlarmIsReset { get; set; }
        public DateTime? EdcAlarmIsResetDate { get; set; }
        public double? EdcAlarm { get; set; }
        public double? EdcAlarm1 { get; set; }
        public string EdcAlarmComment { get; set; }
        public DateTime? UacAlarmEmailDate { get; set; }
        public DateTime? EdcAlarmEmailDate { get; set; }
        public bool EoffStructureAlarmEnabled { get; set; }
        public bool EoffStructureAlarmIsReset { get; set; }
        public DateTime? EoffStructureAlarmIsResetDate { get; set; }
        public DateTime? EoffStructureAlarmEmailDate { get; set; }
        public double? EoffStructureAlarm { get; set; }
        public double? EoffStructureAlarm1 { get; set; }
        /// <summary>
        /// Only this comment has a length limit; the Uac and Edc comments are strings of any
        /// length.
        /// </summary>
        [StringLength(4000)]
        public string EoffStructureAlarmComment { get; set; }
        public int CaSensorTagId { get; set; }

        /// <summary>
        /// The explicit implementation exposes the key as SensorAlarmId, the name shared with the
        /// ACM alarm type.
        /// </summary>
        int ISensorAlarm.SensorAlarmId { get { return CaSensorTagAlarmId; } }
    }
}
