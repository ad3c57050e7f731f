/*
 * Holds one CalculatedDataForGaSensorTag entity and exposes it through ICalculatedDataWrapper.
 * Averaging, setting from a single line, alarm checks and setup storage are all delegated to a
 * CalculatedDataCommon instance, which receives the wrapped entity with every call and updates it.
 * Only DelCalculatedDataForSensor talks to the context directly. The repository field is used only
 * to build the helper.
 */
using System.Collections.Generic;
using DatabaseLibrary.ModelLibrary.Interfaces;
using ModelLibrary.DataClasses;
using ModelLibrary.Interfaces;
using ModelLibrary.Models;

namespace ModelLibrary.Wrappers
{
    public class CalculatedDataForGaWrapper : ICalculatedDataWrapper
    {
        private CalculatedDataForGaSensorTag calculatedDataForGaSensorTag;

        private CalculatedDataCommon calculatedDataCommon;
        private IEFDbContext eFDbContext;
        private IRepository repository;
        /// <summary>
        /// Reading returns the wrapped entity typed as ICalculatedData; writing casts back to
        /// CalculatedDataForGaSensorTag and throws InvalidCastException for any other
        /// implementation.
        /// </summary>
        public ICalculatedData CalculatedData { get => calculatedDataForGaSensorTag; set => calculatedDataForGaSensorTag = (CalculatedDataForGaSensorTag)value; }

        public CalculatedDataForGaWrapper(CalculatedDataForGaSensorTag calculatedDataForGaSensorTag, IEFDbContext eFDbContext, IRepository repository)
        {
            this.calculatedDataForGaSensorTag = calculatedDataForGaSensorTag;
            this.eFDbContext = eFDbContext;
            this.repository = repository;
            // The helper is created once here, so every later call reuses it with the same context
            // and repository.
            calculatedDataCommon = new CalculatedDataCommon(eFDbContext, repository);
        }
        public bool AllParametersNotSet(ProbeAlarm pa)
        {
            return calculatedDataCommon.AllParametersNotSet(calculatedDataForGaSensorTag, pa);
        }

        public void CheckAndSetFoundAlarmValues(List<ILoggerline> plls, ISensorTagWrapper sensorTagWrapper, AlarmsToCheckEnum alarmsToCheck, CalculateDataHandling.ThicknessAndCorrosionModel thicknessAndCorrosionModel, ISensorAlarm probeAlarm)
        {
            calculatedDataCommon.CheckAndSetFoundAlarmValues(calculatedDataForGaSensorTag, plls, sensorTagWrapper, alarmsToCheck, thicknessAndCorrosionModel, probeAlarm);
        }

        public void Set(ILoggerline pll)
        {

            calculatedDataCommon.Set(calculatedDataForGaSensorTag, pll);
        }

        public void SetAverage(List<ILoggerline> plls)
        {
            calculatedDataCommon.SetAverage(calculatedDataForGaSensorTag, plls);
        }

        public void SetDefinedAlarms(ISensorTagWrapper sensorTagWrapper, ISensorAlarm sensorAlarm)
        {

            calculatedDataCommon.SetDefinedAlarms(calculatedDataForGaSensorTag, sensorTagWrapper, sensorAlarm);
        }

        /// <summary>
        /// Takes the interface type, whereas the overload above takes ProbeAlarm; both pass the
        /// alarm to the helper with the wrapped entity.
        /// </summary>
        public bool AllParametersNotSet(ISensorAlarm pa)
        {

            return calculatedDataCommon.AllParametersNotSet(calculatedDataForGaSensorTag, pa);
        }

        /// <summary>
        /// Removes the wrapped record and saves right away; with no data nothing happens.
        /// </summary>
        public void DelCalculatedDataForSensor()
        {
            if (calculatedDataForGaSensorTag != null)
            {
                eFDbContext.CalculatedDataForGaSensorTags.Remove(calculatedDataForGaSensorTag);
                eFDbContext.SaveChanges();
            }
        }

        public void StoreSetupInfoForSetupLink(ILoggerline latestLoggerline, ISensorTagWrapper sensorTagWrapper)
        {

            // Argument order differs from the other forwards: the logger line and sensor tag
            // wrapper come first and the wrapped entity comes last.
            calculatedDataCommon.GetSetupData(latestLoggerline, sensorTagWrapper, calculatedDataForGaSensorTag);
        }
    }
}
