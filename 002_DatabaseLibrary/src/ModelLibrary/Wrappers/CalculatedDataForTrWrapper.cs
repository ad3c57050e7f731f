/*
 * Puts a CalculatedDataForTrSensorTag entity behind ICalculatedDataWrapper so it can be processed
 * alongside the other calculated-data kinds. All work on the data happens in a
 * CalculatedDataCommon helper, which each method calls with the wrapped entity. Apart from
 * deleting the entity through the context, the wrapper adds no logic of its own. The helper is
 * constructed with the same context and repository the wrapper stores.
 */
using System.Collections.Generic;
using DatabaseLibrary.ModelLibrary.Interfaces;
using ModelLibrary.Interfaces;
using ModelLibrary.Models;

namespace ModelLibrary.Wrappers
{
    public class CalculatedDataForTrWrapper : ICalculatedDataWrapper
    {
        private CalculatedDataForTrSensorTag calculatedDataForTrSensorTag;

        /// <summary>
        /// Qualified with DataClasses because ModelLibrary.DataClasses is not imported in this
        /// file.
        /// </summary>
        private DataClasses.CalculatedDataCommon calculatedDataCommon;
        private IEFDbContext eFDbContext;
        private IRepository repository;
        /// <summary>
        /// Setting a value of another ICalculatedData type throws InvalidCastException at the cast;
        /// null is allowed.
        /// </summary>
        public ICalculatedData CalculatedData { get => calculatedDataForTrSensorTag; set => calculatedDataForTrSensorTag = (CalculatedDataForTrSensorTag)value; }

        public CalculatedDataForTrWrapper(CalculatedDataForTrSensorTag calculatedDataForTrSensorTag, IEFDbContext eFDbContext, IRepository repository)
        {
            this.calculatedDataForTrSensorTag = calculatedDataForTrSensorTag;
            this.eFDbContext = eFDbContext;
            this.repository = repository;
            calculatedDataCommon = new DataClasses.CalculatedDataCommon(eFDbContext, repository);
        }
        /// <summary>
        /// Forwards the concrete ProbeAlarm; the ISensorAlarm overload further down does the same
        /// for the interface type.
        /// </summary>
        public bool AllParametersNotSet(ProbeAlarm pa)
        {
            return calculatedDataCommon.AllParametersNotSet(calculatedDataForTrSensorTag, pa);
        }

        public void CheckAndSetFoundAlarmValues(List<ILoggerline> plls, ISensorTagWrapper sensorTagWrapper, AlarmsToCheckEnum alarmsToCheck, CalculateDataHandling.ThicknessAndCorrosionModel thicknessAndCorrosionModel, ISensorAlarm probeAlarm)
        {
            // Passes every argument in the caller's order, with the wrapped entity prepended.
            calculatedDataCommon.CheckAndSetFoundAlarmValues(calculatedDataForTrSensorTag, plls, sensorTagWrapper, alarmsToCheck, thicknessAndCorrosionModel, probeAlarm);
        }

        public void Set(ILoggerline pll)
        {
           
            calculatedDataCommon.Set(calculatedDataForTrSensorTag, pll);
        }

        public void SetAverage(List<ILoggerline> plls)
        {
            calculatedDataCommon.SetAverage(calculatedDataForTrSensorTag, plls);
        }

        public void SetDefinedAlarms(ISensorTagWrapper sensorTagWrapper, ISensorAlarm sensorAlarm)
        {
          
            calculatedDataCommon.SetDefinedAlarms(calculatedDataForTrSensorTag, sensorTagWrapper, sensorAlarm);
        }
        
        public bool AllParametersNotSet(ISensorAlarm pa)
        {
            
            return calculatedDataCommon.AllParametersNotSet(calculatedDataForTrSensorTag, pa);
        }

        /// <summary>
        /// Removes the wrapped record and saves right away; with no data nothing happens.
        /// </summary>
        public void DelCalculatedDataForSensor()
        {
            if (calculatedDataForTrSensorTag != null)
            {
                eFDbContext.CalculatedDataForTrSensorTags.Remove(calculatedDataForTrSensorTag);
                eFDbContext.SaveChanges();
            }
        }

        public void StoreSetupInfoForSetupLink(ILoggerline latestLoggerline, ISensorTagWrapper sensorTagWrapper)
        {
            
            // GetSetupData expects the entity last, after the logger line and the sensor tag
            // wrapper, unlike the other forwards.
            calculatedDataCommon.GetSetupData(latestLoggerline, sensorTagWrapper, calculatedDataForTrSensorTag);
        }
    }
}
