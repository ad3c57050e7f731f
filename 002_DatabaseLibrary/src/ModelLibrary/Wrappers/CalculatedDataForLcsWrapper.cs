/*
 * Keeps one CalculatedDataForLcsSensorTag entity and lets callers work with it through
 * ICalculatedDataWrapper. The wrapper does no calculation of its own. Averaging, setting from one
 * logger line, alarm definition and checking, and setup storage all go to a CalculatedDataCommon
 * helper along with the wrapped entity. The helper shares the context and repository given to the
 * constructor, and only the context is used to delete the entity.
 */
using System.Collections.Generic;
using DatabaseLibrary.ModelLibrary.Interfaces;
using ModelLibrary.Interfaces;
using ModelLibrary.Models;

namespace ModelLibrary.Wrappers
{
    public class CalculatedDataForLcsWrapper : ICalculatedDataWrapper
    {
        private CalculatedDataForLcsSensorTag calculatedDataForLcsSensorTag;
        private IEFDbContext eFDbContext;
        private IRepository repository;

        /// <summary>
        /// The DataClasses prefix resolves to ModelLibrary.DataClasses from within
        /// ModelLibrary.Wrappers, since no using imports it here.
        /// </summary>
        private DataClasses.CalculatedDataCommon calculatedDataCommon;
        /// <summary>
        /// Assigning anything other than a CalculatedDataForLcsSensorTag or null throws
        /// InvalidCastException from the cast in the setter.
        /// </summary>
        public ICalculatedData CalculatedData { get => calculatedDataForLcsSensorTag; set => calculatedDataForLcsSensorTag = (CalculatedDataForLcsSensorTag)value; }

        public CalculatedDataForLcsWrapper(CalculatedDataForLcsSensorTag calculatedDataForLcsSensorTag, IEFDbContext eFDbContext, IRepository repository)
        {
            this.calculatedDataForLcsSensorTag = calculatedDataForLcsSensorTag;
            this.repository = repository;
            this.eFDbContext = eFDbContext;
            calculatedDataCommon = new DataClasses.CalculatedDataCommon(eFDbContext, repository);
        }
        public bool AllParametersNotSet(ProbeAlarm pa)
        {
            return calculatedDataCommon.AllParametersNotSet(calculatedDataForLcsSensorTag, pa);
        }

        public void CheckAndSetFoundAlarmValues(List<ILoggerline> plls, ISensorTagWrapper sensorTagWrapper, AlarmsToCheckEnum alarmsToCheck, CalculateDataHandling.ThicknessAndCorrosionModel thicknessAndCorrosionModel, ISensorAlarm probeAlarm)
        {
            calculatedDataCommon.CheckAndSetFoundAlarmValues(calculatedDataForLcsSensorTag, plls, sensorTagWrapper, alarmsToCheck, thicknessAndCorrosionModel, probeAlarm);
        }

        public void Set(ILoggerline pll)
        {
           
            calculatedDataCommon.Set(calculatedDataForLcsSensorTag, pll);
        }

        public void SetAverage(List<ILoggerline> plls)
        {
            calculatedDataCommon.SetAverage(calculatedDataForLcsSensorTag, plls);
        }

        public void SetDefinedAlarms(ISensorTagWrapper sensorTagWrapper, ISensorAlarm sensorAlarm)
        {
           
            calculatedDataCommon.SetDefinedAlarms(calculatedDataForLcsSensorTag, sensorTagWrapper, sensorAlarm);
        }

        /// <summary>
        /// This is the interface-typed counterpart of the ProbeAlarm overload; both return the
        /// helper's answer for the wrapped entity and the given alarm.
        /// </summary>
        public bool AllParametersNotSet(ISensorAlarm pa)
        {
            
            return calculatedDataCommon.AllParametersNotSet(calculatedDataForLcsSensorTag, pa);
        }

        /// <summary>
        /// Removes the wrapped record and saves right away; with no data nothing happens.
        /// </summary>
        public void DelCalculatedDataForSensor()
        {
            if (calculatedDataForLcsSensorTag != null)
            {
                eFDbContext.CalculatedDataForLcsSensorTags.Remove(calculatedDataForLcsSensorTag);
                eFDbContext.SaveChanges();
            }
        }

        public void StoreSetupInfoForSetupLink(ILoggerline latestLoggerline, ISensorTagWrapper sensorTagWrapper)
        {
           
            // The wrapped entity is the last argument of GetSetupData, not the first as in the
            // other helper calls.
            calculatedDataCommon.GetSetupData(latestLoggerline, sensorTagWrapper, calculatedDataForLcsSensorTag);
        }
    }
}
