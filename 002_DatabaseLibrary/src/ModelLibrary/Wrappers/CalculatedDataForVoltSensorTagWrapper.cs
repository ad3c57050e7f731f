/*
 * Adapts one volt-sensor calculated-data record to the ICalculatedDataWrapper contract. Each
 * averaging, setting, alarm and setup operation is forwarded to a CalculatedDataCommon helper,
 * with the wrapped record passed as the target. Deletion is the one operation that works on the
 * database context directly.
 */
using DatabaseLibrary.ModelLibrary.Interfaces;
using ModelLibrary.CalculateDataHandling;
using ModelLibrary.DataClasses;
using ModelLibrary.Interfaces;
using ModelLibrary.Models;
using System.Collections.Generic;

namespace ModelLibrary.Wrappers
{
    public class CalculatedDataForVoltSensorTagWrapper : ICalculatedDataWrapper
    {
        /// <summary>
        /// The record every call acts on; it may be null, which the delete method checks for.
        /// </summary>
        private CalculatedDataForVoltSensorTag calculatedDataForVoltSensorTag;
        private CalculatedDataCommon calculatedDataCommon;
        private IEFDbContext eFDbContext;
        private IRepository repository;

        public CalculatedDataForVoltSensorTagWrapper(CalculatedDataForVoltSensorTag calculatedDataForVoltSensorTag, IEFDbContext eFDbContext, IRepository repository)
        {
            this.calculatedDataForVoltSensorTag = calculatedDataForVoltSensorTag;
            this.eFDbContext = eFDbContext;
            this.repository = repository;

            // The helper is built from the same context and repository, so its changes and this
            // wrapper's delete go through one context.
            calculatedDataCommon = new CalculatedDataCommon(eFDbContext, repository);
        }

        public void SetAverage(List<ILoggerline> plls)
        {
            calculatedDataCommon.SetAverage(calculatedDataForVoltSensorTag, plls);
        }

        public void Set(ILoggerline pll)
        {
            calculatedDataCommon.Set((ICalculatedData)calculatedDataForVoltSensorTag, pll);
        }

        /// <summary>
        /// The setter casts, so assigning a different ICalculatedData implementation throws
        /// InvalidCastException, while null passes through.
        /// </summary>
        public ICalculatedData CalculatedData { get => calculatedDataForVoltSensorTag; set => calculatedDataForVoltSensorTag = (CalculatedDataForVoltSensorTag)value; }

        public void CheckAndSetFoundAlarmValues(List<ILoggerline> plls, ISensorTagWrapper sensorTagWrapper, AlarmsToCheckEnum alarmsToCheck, ThicknessAndCorrosionModel thicknessAndCorrosionModel, ISensorAlarm probeAlarm)
        {
            // The wrapped record is handed to the helper as the object that receives the alarm
            // values found.
            calculatedDataCommon.CheckAndSetFoundAlarmValues(calculatedDataForVoltSensorTag, plls, sensorTagWrapper, alarmsToCheck, thicknessAndCorrosionModel, probeAlarm);
        }

        public void SetDefinedAlarms(ISensorTagWrapper sensorTagWrapper, ISensorAlarm sensorAlarm)
        {
            calculatedDataCommon.SetDefinedAlarms(calculatedDataForVoltSensorTag, sensorTagWrapper, sensorAlarm);
        }

        public bool AllParametersNotSet(ISensorAlarm pa)
        {
            return calculatedDataCommon.AllParametersNotSet(calculatedDataForVoltSensorTag, pa);
        }

        /// <summary>
        /// Removes the wrapped record and saves right away; with no data nothing happens.
        /// </summary>
        public void DelCalculatedDataForSensor()
        {
            if (calculatedDataForVoltSensorTag != null)
            {
                eFDbContext.CalculatedDataForVoltSensorTags.Remove(calculatedDataForVoltSensorTag);
                // Remove only marks the entity as deleted, and SaveChanges then commits it.
                // SaveChanges also commits any other pending changes tracked by this shared
                // context.
                eFDbContext.SaveChanges();
            }
        }

        public void StoreSetupInfoForSetupLink(ILoggerline latestLoggerline, ISensorTagWrapper sensorTagWrapper)
        {
            // Unlike the other calls, the wrapped record is passed last here.
            calculatedDataCommon.GetSetupData(latestLoggerline, sensorTagWrapper, calculatedDataForVoltSensorTag);
        }
    }
}
