/*
 * Wraps one CalculatedDataForProbe entity as an ICalculatedDataWrapper and forwards every
 * calculation, alarm and setup call to a CalculatedDataCommon helper together with that entity.
 * Unlike the sensor tag wrappers, the constructor takes the context and repository before the
 * entity, and AllParametersNotSet is offered only in its ISensorAlarm form. Deletion removes the
 * entity through the context's CalculatedDataForProbes set.
 */
using System.Collections.Generic;
using CommonNetCode;
using DatabaseLibrary.ModelLibrary.Interfaces;
using ModelLibrary.DataClasses;
using ModelLibrary.Interfaces;
using ModelLibrary.Models;

namespace ModelLibrary.Wrappers
{
    /// <summary>
    /// Wrapper for probe calculated data.
    /// </summary>
    public class CalculatedDataForProbeWrapper : ICalculatedDataWrapper
    {
        private CalculatedDataCommon calculatedDataCommon;
        private CalculatedDataForProbe calculatedDataForProbe;
        private IEFDbContext eFDbContext;
        private IRepository repository;
        public CalculatedDataForProbeWrapper(IEFDbContext eFDbContext, IRepository repository, CalculatedDataForProbe calculatedDataForProbe)
        {
            this.eFDbContext = eFDbContext;
            this.repository = repository;
            this.calculatedDataForProbe = calculatedDataForProbe;
            // The helper shares the same context and repository instances as this wrapper.
            calculatedDataCommon = new CalculatedDataCommon(eFDbContext, repository);
        }

        /// <summary>
        /// The setter casts to CalculatedDataForProbe, so other ICalculatedData types throw
        /// InvalidCastException; null is accepted.
        /// </summary>
        public ICalculatedData CalculatedData { get => calculatedDataForProbe; set => calculatedDataForProbe = (CalculatedDataForProbe)value; }

        public void SetAverage(List<ILoggerline> plls)
        {
           
            calculatedDataCommon.SetAverage(calculatedDataForProbe, plls);
        }
        public void Set(ILoggerline pll)
        {
          
            calculatedDataCommon.Set(calculatedDataForProbe, pll);
        }

        public void CheckAndSetFoundAlarmValues(List<ILoggerline> plls, ISensorTagWrapper sensorTagWrapper, AlarmsToCheckEnum alarmsToCheck, CalculateDataHandling.ThicknessAndCorrosionModel thicknessAndCorrosionModel, ISensorAlarm probeAlarm)
        {
            calculatedDataCommon.CheckAndSetFoundAlarmValues(calculatedDataForProbe, plls, sensorTagWrapper, alarmsToCheck, thicknessAndCorrosionModel, probeAlarm);
        }

     
        public void SetDefinedAlarms(ISensorTagWrapper sensorTagWrapper, ISensorAlarm sensorAlarm)
        {
            calculatedDataCommon.SetDefinedAlarms(calculatedDataForProbe, sensorTagWrapper, sensorAlarm);
            
        }
        
        public bool AllParametersNotSet(ISensorAlarm pa)
        {
            // Returns the helper's result for the wrapped entity and the given alarm.
            return calculatedDataCommon.AllParametersNotSet(calculatedDataForProbe, pa);
        }

        public void DelCalculatedDataForSensor()
        {
            if (calculatedDataForProbe != null)
            {
                // Removal and save run only when an entity is wrapped, and the field keeps its
                // reference afterwards.
                eFDbContext.CalculatedDataForProbes.Remove(calculatedDataForProbe);
                eFDbContext.SaveChanges();
            }
        }

        public void StoreSetupInfoForSetupLink(ILoggerline latestLoggerline, ISensorTagWrapper sensorTagWrapper)
        {
           
            // The wrapped entity goes last in this helper call, after the logger line and the
            // sensor tag wrapper.
            calculatedDataCommon.GetSetupData(latestLoggerline, sensorTagWrapper, calculatedDataForProbe);
        }
    }
}
