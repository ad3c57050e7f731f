/*
 * Stores alarm settings for one sensor tag, linked through TrSensorTagId, in seven groups named
 * Uac, Edc, EoffStructure, ItrDc, ItrAc, VtrDc and VtrAc. Each group has an enabled flag, a reset
 * flag, nullable reset and email dates, a nullable threshold and a comment. The Edc,
 * EoffStructure, ItrDc, VtrDc and VtrAc groups also carry a second nullable value with the suffix
 * 1. The class holds no logic of its own, and only its key is mapped onto the ISensorAlarm
 * interface.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ModelLibrary.Interfaces;

namespace ModelLibrary.Models
{
    /// <summary>
    /// A row of dbo.TrSensorTagAlarms.
    /// </summary>
    public class TrSensorTagAlarm : ISensorAlarm
    {
        /// <summary>
        /// Key of the row, and also the value that ISensorAlarm.SensorAlarmId returns.
        /// </summary>
        public int TrSensorTagAlarmId { get; set; }
        public bool UacAlarmEnabled { get; set; }
        public bool UacAlarmIsReset { get; set; }
        public DateTime? UacAlarmIsResetDate { get; set; }
        /// <summary>
        /// Null means no Uac threshold is stored; the double? keeps null apart from a threshold of
        /// 0.
        /// </summary>
        public double? UacAlarm { get; set; }
        /// <summary>
        /// Caps the comment at 256 characters, the same cap every comment of this class carries.
        /// </summary>
        [StringLength(256)]
        public string UacAlarmComment { get; set; }
        public bool EdcAlarmEnabled { get; set; }
        public bool EdcAlarmIsReset { get; set; }
        public DateTime? EdcAlarmIsResetDate { get; set; }
        public double? EdcAlarm { get; set; }
        public double? EdcAlarm1 { get; set; }
        [StringLength(256)]
        public string EdcAlarmComment { get; set; }
        /// <summary>
        /// The email dates of the Uac and Edc groups sit here, apart from their groups, while the
        /// other groups list theirs next to the reset date.
        /// </summary>
        public DateTime? UacAlarmEmailDate { get; set; }
        public DateTime? EdcAlarmEmailDate { get; set; }
        public bool EoffStructureAlarmEnabled { get; set; }
        public bool EoffStructureAlarmIsReset { get; set; }
        public DateTime? EoffStructureAlarmIsResetDate { get; set; }
        public DateTime? EoffStructureAlarmEmailDate { get; set; }
        public double? EoffStructureAlarm { get; set; }
        public double? EoffStructureAlarm1 { get; set; }
        [StringLength(256)]
        public string EoffStructureAlarmComment { get; set; }
        public bool ItrDcAlarmEnabled { get; set; }
        public bool ItrDcAlarmIsReset { get; set; }
        public DateTime? ItrDcAlarmIsResetDate { get; set; }
        public DateTime? ItrDcAlarmEmailDate { get; set; }
        public double? ItrDcAlarm { get; set; }
        public double? ItrDcAlarm1 { get; set; }
        [StringLength(256)]
        public string ItrDcAlarmComment { get; set; }
        public bool ItrAcAlarmEnabled { get; set; }
        public bool ItrAcAlarmIsReset { get; set; }
        public DateTime? ItrAcAlarmIsResetDate { get; set; }
        public DateTime? ItrAcAlarmEmailDate { get; set; }
        public double? ItrAcAlarm { get; set; }
        [StringLength(256)]
        public string ItrAcAlarmComment { get; set; }
        public bool VtrDcAlarmEnabled { get; set; }
        public bool VtrDcAlarmIsReset { get; set; }
        public DateTime? VtrDcAlarmIsResetDate { get; set; }
        public DateTime? VtrDcAlarmEmailDate { get; set; }
        public double? VtrDcAlarm { get; set; }
        public double? VtrDcAlarm1 { get; set; }
        [StringLength(256)]
        public string VtrDcAlarmComment { get; set; }
        public bool VtrAcAlarmEnabled { get; set; }
        public bool VtrAcAlarmIsReset { get; set; }
        public DateTime? VtrAcAlarmIsResetDate { get; set; }
        public DateTime? VtrAcAlarmEmailDate { get; set; }
        public double? VtrAcAlarm { get; set; }
        public double? VtrAcAlarm1 { get; set; }
        [StringLength(256)]
        public string VtrAcAlarmComment { get; set; }
        /// <summary>
        /// Non-nullable, so every alarm row carries a sensor tag id; a new instance starts at 0.
        /// </summary>
        public int TrSensorTagId { get; set; }

        /// <summary>
        /// Explicit implementation with no setter, so the key can be read only through an
        /// ISensorAlarm reference, where alarm rows of any sensor type expose it under one name.
        /// </summary>
        int ISensorAlarm.SensorAlarmId { get { return TrSensorTagAlarmId; } }
    }
}
