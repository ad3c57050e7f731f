/*
 * Wraps one CalculatedDataForCaSensorTag entity behind ICalculatedDataWrapper so it can be handled
 * like the other calculated-data kinds. Each calculation and alarm method forwards to a
 * CalculatedDataCommon helper and hands over the wrapped entity, so the helper works on it
 * directly. The constructor builds the helper from the same context and repository the wrapper
 * keeps. Deletion uses the context itself.
 */
using System.Collections.Generic;
using DatabaseLibrary.ModelLibrary.Interfaces;
using ModelLibrary.DataClasses;
using ModelLibrary.Interfaces;
using ModelLibrary.Models;

namespace ModelLibrary.Wrappers
{
    public class CalculatedDataForCaWrapper : ICalculatedDataWrapper
    {
        private CalculatedDataForCaSensorTag calculatedDataForCaSensorTag;

        private IEFDbContext eFDbContext;
        private IRepository repository;
        private CalculatedDataCommon calculatedDataCommon;
        /// <summary>
        /// The setter casts to CalculatedDataForCaSensorTag, so assigning any other ICalculatedData
        /// type throws InvalidCastException, while null passes through.
        /// </summary>
        public ICalculatedData CalculatedData { get => calculatedDataForCaSensorTag; set => calculatedDataForCaSensorTag = (CalculatedDataForCaSensorTag)value; }

        public CalculatedDataForCaWrapper(CalculatedDataForCaSensorTag calculatedDataForCaSensorTag, IEFDbContext eFDbContext, IRepository repository)
        {
            this.calculatedDataForCaSensorTag = calculatedDataForCaSensorTag;
            this.eFDbContext = eFDbContext;
            this.repository = repository;
            // Each wrapper gets its own helper, built on the same context and repository instances
            // passed in here.
            calculatedDataCommon = new CalculatedDataCommon(eFDbContext, repository);
        }
        /// <summary>
        /// This overload takes the concrete ProbeAlarm and passes it unchanged, with the wrapped
        /// entity, to the helper; the ISensorAlarm overload below does the same for the interface
        /// type.
        /// </summary>
        public bool AllParametersNotSet(ProbeAlarm pa)
        {
            return calculatedDataCommon.AllParametersNotSet(calculatedDataForCaSensorTag, pa);
        }

        public void CheckAndSetFoundAlarmValues(List<ILoggerline> plls, ISensorTagWrapper sensorTagWrapper, AlarmsToCheckEnum alarmsToCheck, CalculateDataHandling.ThicknessAndCorrosionModel thicknessAndCorrosionModel, ISensorAlarm probeAlarm)
        {
            calculatedDataCommon.CheckAndSetFoundAlarmValues(calculatedDataForCaSensorTag, plls, sensorTagWrapper, alarmsToCheck, thicknessAndCorrosionModel, probeAlarm);
        }

        public void Set(ILoggerline pll)
        {

            calculatedDataCommon.Set(calculatedDataForCaSensorTag, pll);
        }

        public void SetAverage(List<ILoggerline> plls)
        {
            calculatedDataCommon.SetAverage(calculatedDataForCaSensorTag, plls);
        }

        public void SetDefinedAlarms(ISensorTagWrapper sensorTagWrapper, ISensorAlarm sensorAlarm)
        {

           
            calculatedDataCommon.SetDefinedAlarms(calculatedDataForCaSensorTag, sensorTagWrapper, sensorAlarm);
        }


        
        public bool AllParametersNotSet(ISensorAlarm pa)
        {
            
            return calculatedDataCommon.AllParametersNotSet(calculatedDataForCaSensorTag, pa);
        }

        /// <summary>
        /// Removes the wrapped record and saves right away; with no data nothing happens.
        /// </summary>
        public void DelCalculatedDataForSensor()
        {
            if (calculatedDataForCaSensorTag != null)
            {
                eFDbContext.CalculatedDataForCaSensorTags.Remove(calculatedDataForCaSensorTag);
                eFDbContext.SaveChanges();
            }
        }

        public void StoreSetupInfoForSetupLink(ILoggerline latestLoggerline, ISensorTagWrapper sensorTagWrapper)
        {
           
            // Unlike the other forwards, GetSetupData takes the wrapped entity last, after the
            // logger line and the sensor tag wrapper.
            calculatedDataCommon.GetSetupData(latestLoggerline, sensorTagWrapper, calculatedDataForCaSensorTag);
        }
    }
}
