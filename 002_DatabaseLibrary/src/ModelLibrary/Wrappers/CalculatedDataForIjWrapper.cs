/*
 * Adapts a single CalculatedDataForIjSensorTag entity to ICalculatedDataWrapper. Every
 * calculation, alarm and setup call is passed on to a CalculatedDataCommon helper together with
 * that entity, and the helper fills in its values. The wrapper itself only handles removing the
 * entity, which it does through the injected context.
 */
using System.Collections.Generic;
using DatabaseLibrary.ModelLibrary.Interfaces;
using ModelLibrary.Interfaces;
using ModelLibrary.Models;

namespace ModelLibrary.Wrappers
{
    public class CalculatedDataForIjWrapper : ICalculatedDataWrapper
    {

        private CalculatedDataForIjSensorTag calculatedDataForIjSensorTag;

        /// <summary>
        /// Written as DataClasses.CalculatedDataCommon because this file has no using for
        /// ModelLibrary.DataClasses; inside namespace ModelLibrary.Wrappers the prefix resolves to
        /// ModelLibrary.DataClasses.
        /// </summary>
        private DataClasses.CalculatedDataCommon calculatedDataCommon;
        private IEFDbContext eFDbContext;
        private IRepository repository;
        /// <summary>
        /// The setter casts, so only a CalculatedDataForIjSensorTag or null may be assigned; any
        /// other ICalculatedData throws InvalidCastException.
        /// </summary>
        public ICalculatedData CalculatedData { get => calculatedDataForIjSensorTag; set => calculatedDataForIjSensorTag = (CalculatedDataForIjSensorTag)value; }

       
        public CalculatedDataForIjWrapper(CalculatedDataForIjSensorTag calculatedDataForIjSensorTag, IEFDbContext eFDbContext, IRepository repository)
        {
            this.calculatedDataForIjSensorTag = calculatedDataForIjSensorTag;
            this.eFDbContext = eFDbContext;
            this.repository = repository;
            calculatedDataCommon = new DataClasses.CalculatedDataCommon(eFDbContext, repository);
        }

        public bool AllParametersNotSet(ProbeAlarm pa)
        {
            return calculatedDataCommon.AllParametersNotSet(calculatedDataForIjSensorTag, pa);
        }

        public void CheckAndSetFoundAlarmValues(List<ILoggerline> plls, ISensorTagWrapper sensorTagWrapper, AlarmsToCheckEnum alarmsToCheck, CalculateDataHandling.ThicknessAndCorrosionModel thicknessAndCorrosionModel, ISensorAlarm probeAlarm)
        {
            // All arguments go through in their original order, with the wrapped entity added in
            // front.
            calculatedDataCommon.CheckAndSetFoundAlarmValues(calculatedDataForIjSensorTag, plls, sensorTagWrapper, alarmsToCheck, thicknessAndCorrosionModel, probeAlarm);
        }

        public void Set(ILoggerline pll)
        {
           
            calculatedDataCommon.Set(calculatedDataForIjSensorTag, pll);
        }

        public void SetAverage(List<ILoggerline> plls)
        {
            calculatedDataCommon.SetAverage(calculatedDataForIjSensorTag, plls);
        }

        public void SetDefinedAlarms(ISensorTagWrapper sensorTagWrapper, ISensorAlarm sensorAlarm)
        {
           
            calculatedDataCommon.SetDefinedAlarms(calculatedDataForIjSensorTag, sensorTagWrapper, sensorAlarm);
        }

        public bool AllParametersNotSet(ISensorAlarm pa)
        {
            
            return calculatedDataCommon.AllParametersNotSet(calculatedDataForIjSensorTag, pa);
        }

        /// <summary>
        /// Removes the wrapped record and saves right away; with no data nothing happens.
        /// </summary>
        public void DelCalculatedDataForSensor()
        {
            if (calculatedDataForIjSensorTag != null)
            {
                eFDbContext.CalculatedDataForIjSensorTags.Remove(calculatedDataForIjSensorTag);
                // The field is not cleared after removal, so CalculatedData still returns the
                // removed entity afterwards.
                eFDbContext.SaveChanges();
            }
        }

        public void StoreSetupInfoForSetupLink(ILoggerline latestLoggerline, ISensorTagWrapper sensorTagWrapper)
        {
           
            // Here the helper expects the wrapped entity as the final argument rather than the
            // first.
            calculatedDataCommon.GetSetupData(latestLoggerline, sensorTagWrapper, calculatedDataForIjSensorTag);
        }
    }
}
