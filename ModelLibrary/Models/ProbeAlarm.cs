/*
 * Holds the alarm settings for one probe, linked by ProbeId. Nine alarm kinds each have a nullable
 * threshold and an enabled flag, and seven of them also have a nullable email date. Thickness and
 * VCorr have no email date.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ModelLibrary.Interfaces;

namespace ModelLibrary.Models
{
    /// <summary>
    /// A row of dbo.ProbeAlarms.
    /// </summary>
    public class ProbeAlarm : ISensorAlarm
    {
        public int ProbeAlarmId { get; set; }
        public DateTime? EirFreeAlarmEmailDate { get; set; }
        public DateTime? JdcAlarmEmailDate { get; set; }
        public DateTime? UacAlarmEmailDate { get; set; }
        public DateTime? JacAlarmEmailDate { get; set; }
        public DateTime? RsAlarmEmailDate { get; set; }
        public DateTime? EdcAlarmEmailDate { get; set; }
        public DateTime? IdcAlarmEmailDate { get; set; }
        public int ProbeId { get; set; }
        /// <summary>
        /// A threshold may be null while its enabled flag is true; nothing here ties the two
        /// together.
        /// </summary>
        public double? EdcAlarm { get; set; }
        public double? EirFreeAlarm { get; set; }
        public double? IdcAlarm { get; set; }
        public double? JacAlarm { get; set; }
        public double? JdcAlarm { get; set; }
        public double? RsAlarm { get; set; }
        public double? ThicknessAlarm { get; set; }
        public double? UacAlarm { get; set; }
        public double? VCorrAlarm { get; set; }
        public bool EdcAlarmEnabled { get; set; }
        public bool EirFreeAlarmEnabled { get; set; }
        public bool IdcAlarmEnabled { get; set; }
        public bool JacAlarmEnabled { get; set; }
        public bool JdcAlarmEnabled { get; set; }
        public bool RsAlarmEnabled { get; set; }
        public bool ThicknessAlarmEnabled { get; set; }
        public bool UacAlarmEnabled { get; set; }
        public bool VCorrAlarmEnabled { get; set; }

        /// <summary>
        /// Explicit implementation, so SensorAlarmId is reachable only through an ISensorAlarm
        /// reference, and it returns ProbeAlarmId.
        /// </summary>
        int ISensorAlarm.SensorAlarmId { get { return ProbeAlarmId; } }
    }
}
