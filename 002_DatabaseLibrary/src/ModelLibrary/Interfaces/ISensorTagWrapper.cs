namespace DatabaseLibrary.ModelLibrary.Interfaces
{
    using System.Collections.Generic;
    using global::ModelLibrary.Interfaces;
    using global::ModelLibrary.Models;

    /// <summary>
    /// What the statistics code (SensorTagCalculations, the calculated-data wrappers) and the
    /// binary upload handling need from a sensor-tag wrapper of any sensor type: the tag and its
    /// customer, its logger lines, its alarm settings, storing the computed data and the
    /// recalculation flag, writing the tag back, and finding or adding a sensor by serial number.
    /// The wrappers implement it together with ISensorTagAccessAndMaintenance and
    /// ISensorTagLoggerlineAccess.
    /// </summary>
    public interface ISensorTagWrapper
    {
        ISensorTag SensorTag { get; }

        int? CustomerId { get; }

        ILoggerline GetLatestLoggerLine();

        /// <summary>
        /// All logger lines of the tag, oldest first, updating the tag's stored max/min values
        /// from them. exceptionInSql tells that the query failed.
        /// </summary>
        List<ILoggerline> GetAllLoggerlinesTimelyOrderedFromDBAndUpdateMaxMin(out bool exceptionInSql);

        /// <summary>
        /// The logger lines of the last nbOfDays days, oldest first, updating the tag's stored max
        /// values from them.
        /// </summary>
        List<ILoggerline> GetLoggerlinesTimelyOrderedFromDBAndUpdateMax(int nbOfDays, out bool exceptionInSql);

        ISensorAlarm GetProbeAlarmId1();

        void StoreProbeAlarmId1(ISensorAlarm pa);

        void AddCalculatedDataForSensor(ICalculatedDataWrapper cal);

        void SetSensorTagMissToUpdateCalculatedData(FileTypeForRecalculation fileType, bool modifyFileType);

        void SetSensorTagMiss_Not_ToUpdateCalculatedData();

        void UpdateToDB();

        /// <summary>
        /// Finds the customer's sensor with this serial number, adding it when absent, and updates
        /// its certificate from the untyped sensor tag and certificate objects (as declared by
        /// ISensorTagAccessAndMaintenance).
        /// </summary>
        ISensorTag FindOrAddSensor_And_UpdateCertificate(Customer myCustomer,
                                               string probeSerialnumber,
                                               object sensorTagObj,
                                               object certificateObj);
    }
}
