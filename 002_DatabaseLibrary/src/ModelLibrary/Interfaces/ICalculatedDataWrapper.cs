using ModelLibrary.CalculateDataHandling;
using ModelLibrary.CalculateDataHandling.Classes;
using ModelLibrary.Helpers;
using ModelLibrary.Interfaces;

using System.Collections.Generic;

namespace DatabaseLibrary.ModelLibrary.Interfaces {
  /// <summary>
  /// Holds the computed data for one sensor and the alarm state derived from it.
  /// </summary>
  public interface ICalculatedDataWrapper {
    ICalculatedData CalculatedData { get; set; }

    /// <summary>
    /// Sets the average value of probe loggerlines.
    /// </summary>
    /// <param name="plls"></param>
    void SetAverage(List<ILoggerline> plls);


    /// <summary>
    /// Sets the loggerline
    /// </summary>
    /// <param name="pll"></param>
    void Set(ILoggerline pll);

    /// <summary>
    /// Sets the defined alarms per sensor tag.
    /// </summary>
    /// <param name="sensorTagWrapper"></param>
    /// <param name="sensorAlarm"></param>
    void SetDefinedAlarms(ISensorTagWrapper sensorTagWrapper, ISensorAlarm sensorAlarm);

    /// <param name="plls"></param>
    /// <param name="sensorTagWrapper"></param>
    /// <param name="alarmsToCheck"></param>
    /// <param name="thicknessAndCorrosionModel"></param>
    /// <param name="probeAlarm"></param>
    void CheckAndSetFoundAlarmValues(List<ILoggerline> plls, ISensorTagWrapper sensorTagWrapper,
      AlarmsToCheckEnum alarmsToCheck,
      ThicknessAndCorrosionModel thicknessAndCorrosionModel, ISensorAlarm probeAlarm);

    /// <summary>
    /// Check if all parameters for the found loggerline and defined alarms are set for the sensorTag
    /// </summary>
    /// <param name="pa"></param>
    /// <returns></returns>
    bool AllParametersNotSet(ISensorAlarm pa);

    /// <summary>
    /// Deletes the rows for current sensorid in table calculateddataforoneprobe
    /// </summary>
    void DelCalculatedDataForSensor();

    /// <summary>
    /// Stores the setup info i setup link
    /// </summary>
    /// <param name="latestLoggerline"></param>
    /// <param name="sensorTagWrapper"></param>
    void StoreSetupInfoForSetupLink(ILoggerline latestLoggerline, ISensorTagWrapper sensorTagWrapper);
  }
}
