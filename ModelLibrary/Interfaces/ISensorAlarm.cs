using System;

namespace ModelLibrary.Interfaces
{
    /// <summary>
    /// The alarm settings row of a sensor tag; SensorAlarmId is the row's key.
    /// </summary>
    public interface ISensorAlarm
    {
        int SensorAlarmId { get; }
    }
}
