/*
 * Holds the two integer keys of an alarm row and exposes LcsSensorTagAlarmId as
 * ISensorAlarm.SensorAlarmId, which is reachable only through the interface.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ModelLibrary.Interfaces;

namespace ModelLibrary.Models
{
    /// <summary>
    /// A row of dbo.LcsSensorTagAlarms.
    /// </summary>
    public class LcsSensorTagAlarm : ISensorAlarm
    {
        public int LcsSensorTagAlarmId { get; set; }
        public int LcsSensorTagId { get; set; }

        int ISensorAlarm.SensorAlarmId { get { return LcsSensorTagAlarmId; } }
    }
}
