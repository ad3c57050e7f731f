/*
 * Declares data access for one sensor tag's logger lines and related data. Lines can be read in
 * time order over the whole history, a date range, from a start date onward, or as the latest N.
 * It also offers counts, first and latest lines, deletion and storage, alongside calculated data,
 * probe alarms and time plots. Most database reads signal trouble through an out bool next to the
 * returned list, so a caller must check that flag before trusting the list.
 */
namespace DatabaseLibrary.ModelLibrary.Interfaces
{
    using System;
    using System.Collections.Generic;
    using global::ModelLibrary.Models;
    using global::ModelLibrary.Interfaces;
    using global::ModelLibrary.Helpers;
    using global::ModelLibrary.DataClasses;
    using static global::ModelLibrary.DataClasses.ModelEnumerations;

    public interface ISensorTagLoggerlineAccess
    {              
        ISensorTag SensorTag { get; }
        bool IsValid();
        /// <summary>
        /// Nullable int, so a caller must handle a sensor tag that has no customer id.
        /// </summary>
        int? CustomerId { get; }
        bool DoesTheSensorHaveIntensMeas { get; }
        void AddCalculatedDataForSensor(ICalculatedDataWrapper cal);
        /// <summary>
        /// The created sensor comes back through an out parameter rather than the return value, and
        /// both setup arguments are typed object.
        /// </summary>
        void AddNewSensorToNotDefTag(out ISensorTag sensorTag,
                             Customer myCustomer,
                             string serialNo,
                             ILoggerModule logger,
                             object newSensorSetupData1,
                             object newSensorSetupData2);
        /// <summary>
        /// Reads from an additional logger's lines rather than the tag's own, and needs both a
        /// first and a last DateTime.
        /// </summary>
        List<ILoggerline> GetAllFromAdditionalLoggerLoggerlinesTimelyOrderedFromDB(DateTime firstDateTime,
                                        DateTime lastDateTime,
                                        bool includeIntensiveMeasurement,
                                        out bool exceptionInSql);
        List<ILoggerline> GetAllLoggerlinesTimelyOrderedFromDBAndUpdateMaxMin(out bool exceptionInSql);
        List<ILoggerline> GetLoggerlinesTimelyOrderedFromDBAndUpdateMax(int nbOfDays, out bool exceptionInSql);
        /// <summary>
        /// This overload and the two below differ only in range: no dates, first to last, and from
        /// first onward.
        /// </summary>
        List<ILoggerline> GetAllLoggerlinesTimelyOrderedFromDB(bool includeIntensiveMeasurement,
                                                      out bool exceptionInSql);
        List<ILoggerline> GetAllLoggerlinesTimelyOrderedFromDB(DateTime firstDateTime,
                                                      DateTime lastDateTime,
                                                      bool includeIntensiveMeasurement,
                                                      out bool exceptionInSql);
        List<ILoggerline> GetAllLoggerlinesTimelyOrderedFromDB(DateTime firstDateTime,
                                                      bool includeIntensiveMeasurement,
                                                      out bool exceptionInSql);
        /// <summary>
        /// nbOfLoggerLines sets how many of the most recent lines are requested.
        /// </summary>
        List<ILoggerline> GetLastestLoggerlinesTimelyOrderedFromDBAsNoTracking(int nbOfLoggerLines,
                                                               bool includeIntensiveMeasurement,
                                                               out bool exceptionInSql);

        /// <summary>
        /// Both sensor listings take the customer id as a plain int, not the nullable CustomerId
        /// property.
        /// </summary>
        List<ISensorTag> GetAllSensorsFromNotDefTag(int myCustomerId);
        List<ISensorTag> GetAllSensorTags(int myCustomerId);
        List<ITimePlot> GetAllTimePlots();
        /// <summary>
        /// Returns seven results through out parameters: c0, c7, c30, cAll, cAlarm, cSetAlarm and
        /// the probe alarm. The overload below returns only c0, cAlarm and cSetAlarm.
        /// </summary>
        void GetCalculatedDataForSensor(out ICalculatedDataWrapper c0,
                                        out ICalculatedDataWrapper c7,
                                        out ICalculatedDataWrapper c30,
                                        out ICalculatedDataWrapper cAll,
                                        out ICalculatedDataWrapper cAlarm,
                                        out ICalculatedDataWrapper cSetAlarm,
                                        out ISensorAlarm probeAlarm);
        void GetCalculatedDataForSensor(out ICalculatedDataWrapper c0,
                                        out ICalculatedDataWrapper cAlarm,
                                        out ICalculatedDataWrapper cSetAlarm);
        /// <summary>
        /// Fetches one calculated data record by its id instead of the out-parameter sets.
        /// </summary>
        ICalculatedData GetCalculatedDataForSensor(int calculatedDataId);
        ILoggerline GetFirstLoggerLine();
        ILoggerline GetLatestLoggerLine();
        int GetNumberOfLoggerlines();
        ISensorAlarm GetProbeAlarmId1();
        void StoreProbeAlarmId1(ISensorAlarm pa);
        /// <summary>
        /// Both Update methods return a line and also report SQL trouble through their out flag.
        /// </summary>
        ILoggerline UpdateFirstLoggerlineFromDB(out bool exceptionInSql);
        ILoggerline UpdateLastLoggerLineFromDB(out bool exceptionInSql);
        /// <summary>
        /// Both deletes take the message broker config, customer id, user name and a nullable user
        /// Guid. The second selects lines by a start and end time instead of one id.
        /// </summary>
        void DeleteLoggerLine(IMsgBrokerStoredConfig msgBrokerStoredConfig, 
                             int loggerLineID,
                             int customerId, string userName, Guid? userID);
        void DeleteLoggerLines(IMsgBrokerStoredConfig msgBrokerStoredConfig, 
                              DateTime startTime,
                              DateTime endTime,
                              int customerId, string userName, Guid? userID);
        /// <summary>
        /// Counts lines between the two times without loading them.
        /// </summary>
        int NumberOfLoggerLines(DateTime startTime, DateTime endTime);
        ILoggerline GetLoggerLine(int loggerLineId);
        /// <summary>
        /// Returns a string and also sets cannotBeProceeded. mightContainMilliSeconds is passed
        /// through so the implementation can treat timestamps that may carry sub-second parts.
        /// </summary>
        string StoreLoggerlines(List<ILoggerline> loglines,
                               bool mightContainMilliSeconds,
                               out bool cannotBeProceeded);
        /// <summary>
        /// saveChgs decides whether this single add or update also saves, so a caller can add
        /// several lines before saving.
        /// </summary>
        string AddOrUpdateLogLine(bool mightContainMilliSeconds,
                                  ILoggerline loggerline, bool saveChgs);
        /// <summary>
        /// The failure flag here is named exceptionWasThrown rather than exceptionInSql.
        /// </summary>
        List<IntensivInfo> GetAllIntensivInfoFromLoggerlinesTimelyOrderedFromDBAsNoTracking(DateTime firstDateTime, 
                                                                     DateTime lastDateTime,
                                                                     bool includeIntensiveMeasurement,
                                                                     out bool exceptionWasThrown);

        /// <summary>
        /// Of the three count overloads, only this one reports an error state through its out bool.
        /// The others filter by a start date or a number of days.
        /// </summary>
        int GetNbOfLoggerlines(out bool noErrorOcurred);
        int GetNbOfLoggerlines(DateTime dateTimeFromDate);
        int GetNbOfLoggerlines(int nbOfDays);
        bool DownloadOfAcdFileOptionIsRelevant();
        bool DownloadOfAceFileOptionIsRelevant();

        /// <summary>
        /// Returns a bool and hands out the logger id and module type through out parameters.
        /// </summary>
        bool DetailsForConnectedLogger(out int loggerId, 
                         out ConnectedModuletype connectedModuletype);

        /// <summary>
        /// Performs checks whether SN for CL has been set
        /// and enter correct values in fields:
        ///  LoggerSN, InnerLoggerType, LoggerFamily, TypeOfProbe
        /// </summary>
        void CopyLoggerInformationToSensorTag();
    }
}
