/*
 * Holds its own key and the SensorTagId it belongs to. The key is also exposed, read-only, as
 * ISensorAlarm.SensorAlarmId through an explicit implementation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ModelLibrary.Interfaces;

namespace ModelLibrary.Models
{
    /// <summary>
    /// A row of dbo.VoltageSensorTagAlarms.
    /// </summary>
    public class VoltageSensorTagAlarm : ISensorAlarm
    {
        public int VoltageSensorTagAlarmId { get; set; }
        public int SensorTagId { get; set; }

        int ISensorAlarm.SensorAlarmId { get { return VoltageSensorTagAlarmId; } }
    }
}
