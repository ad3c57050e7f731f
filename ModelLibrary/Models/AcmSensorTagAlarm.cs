/*
 * Holds only the key of an alarm row and exposes it through ISensorAlarm, so code written against
 * any sensor alarm type can read the id.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ModelLibrary.Interfaces;

namespace ModelLibrary.Models
{
    /// <summary>
    /// A row of dbo.AcmSensorTagAlarms.
    /// </summary>
    public class AcmSensorTagAlarm : ISensorAlarm
    {
        public int AcmSensorTagAlarmId { get; set; }

        int ISensorAlarm.SensorAlarmId { get { return AcmSensorTagAlarmId; } }
    }
}
