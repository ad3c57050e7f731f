/*
 * Declares access to voltage loggers, their voltage sensor tags and volt log lines. It covers
 * creating a tag, finding a logger and tag by serial number, adding lines, reading the first, last
 * or time-ordered lines, fetching calculated data, and saving. The list reads return ILoggerline,
 * the same element type as the sensor-tag interfaces, and signal SQL trouble through an out bool.
 */
namespace DatabaseLibrary.ModelLibrary.Interfaces
{
    using System.Collections.Generic;
    using global::ModelLibrary.Models;
    using global::ModelLibrary.Interfaces;
    using global::ModelLibrary.DataClasses;

    using CommonNetCode.Helpers;
    using static CommonNetCode.Helpers.ExceptionLogger;
    using static global::ModelLibrary.DataClasses.ModelEnumerations;

    public interface IUnitOfWorkVoltLogLine
    {
        /// <summary>
        /// Needs the customer id, logger, tag, serial number and comment, and returns the created
        /// VoltageSensorTag.
        /// </summary>
        VoltageSensorTag CreateVoltageSensorTag(int customerId,
                                                VoltageLogger voltageLogger,
                                                Tag tag,
                                               string voltageSensorTagSerialNo,
                                               string sensorTagComment);
        /// <summary>
        /// Both results come back through out parameters, so each is assigned on return, though
        /// either may be null.
        /// </summary>
        void Find(Customer myCustomer, string loggerSN,
                  out VoltageLogger voltageLogger,
                  out VoltageSensorTag voltageSensorTag);
        /// <summary>
        /// saveChgs decides whether this call saves. SaveUnitOfWorkVoltLogline is this interface's
        /// separate save method.
        /// </summary>
        string AddVolLogLine(VoltLogline volt1ChLogline, bool saveChgs);
        /// <summary>
        /// The first and last lookups key on voltageSensorTagId, while the list reads below key on
        /// loggerId or on loggerSN plus customerId.
        /// </summary>
        VoltLogline GetFirstLogline(int voltageSensorTagId);
        VoltLogline GetLastLogline(int voltageSensorTagId);
        /// <summary>
        /// The loggerId overloads differ only in range: no dates, first to last, and from first
        /// onward.
        /// </summary>
        List<ILoggerline> GetAllVoltLogLinesTimelyOrdered(int loggerId,
                                                          bool includeIntensiveMeasurement,
                                                          out bool exceptionInSql);
        List<ILoggerline> GetAllVoltLogLinesTimelyOrdered(int loggerId,
                                                          System.DateTime firstDateTime,
                                                          System.DateTime lastDateTime,
                                                          bool includeIntensiveMeasurement,
                                                          out bool exceptionInSql);
        List<ILoggerline> GetAllVoltLogLinesTimelyOrdered(string loggerSN, int customerId,
                                                          bool includeIntensiveMeasurement,
                                                          out bool exceptionInSql);
        /// <summary>
        /// This is the only reverse-ordered read, and maxNumberOfReturnedLines limits how many
        /// lines it returns.
        /// </summary>
        List<ILoggerline> GetVoltLogLinesReverseTimelyOrdered(string loggerSN, int customerId,
                                                 bool includeIntensiveMeasurement,
                                                 int maxNumberOfReturnedLines,
                                                 out bool exceptionInSql);
        List<ILoggerline> GetAllVoltLogLinesTimelyOrdered(int loggerId,
                                                          System.DateTime firstDateTime,
                                                          bool includeIntensiveMeasurement,
                                                          out bool exceptionInSql);
        /// <summary>
        /// The short form returns c0, cAlarm and cSetAlarm. The overload below adds c7, c30, cAll
        /// and the probe alarm, mirroring ISensorTagLoggerlineAccess.
        /// </summary>
        void GetCalculatedDataForVoltageSensorTag(VoltageSensorTag voltageSensorTag,
                                         out CalculatedDataForVoltSensorTag c0,
                                         out CalculatedDataForVoltSensorTag cAlarm,
                                         out CalculatedDataForVoltSensorTag cSetAlarm);
        void GetCalculatedDataForVoltageSensorTag(VoltageSensorTag voltageSensorTag,
                                 out CalculatedDataForVoltSensorTag c0,
                                 out CalculatedDataForVoltSensorTag c7,
                                 out CalculatedDataForVoltSensorTag c30,
                                 out CalculatedDataForVoltSensorTag cAll,
                                 out CalculatedDataForVoltSensorTag cAlarm,
                                 out CalculatedDataForVoltSensorTag cSetAlarm, 
                                 out ISensorAlarm probeAlarm);
        /// <summary>
        /// caseIsSensitive decides whether serialNumber must match with case taken into account.
        /// </summary>
        VoltageSensorTag GetVoltageSensorTag(int customerId, string serialNumber, bool caseIsSensitive);

        void SaveUnitOfWorkVoltLogline();
        /// <summary>
        /// Declared directly rather than through IDisposable, so this interface type cannot go
        /// straight into a using statement.
        /// </summary>
        void Dispose();
    }
}
