/*
 * Shared base for sensor tag wrappers: it holds the context and repository, and leaves every
 * database-specific read, write and reference update to abstract members that subclasses supply.
 * The public readers fetch time-ordered logger lines through those members and, when a query
 * reports an exception, set a bit in the tag's DetectedSQLErrors mask and save it.
 * UpdateToDBCommon runs a fixed sequence of handler hooks for saving a tag and its certificate.
 * StoreLoggerlinesCommon decides whether a batch of lines can be stored in one range operation or
 * must be stored one by one.
 */
using ModelLibrary.DataClasses;
using ModelLibrary.Helpers;
using DatabaseLibrary.Repositories;
using System;
using System.Collections.Generic;
using System.Linq;
using ModelLibrary.Interfaces;
using System.Data.Entity.Validation;
using ModelLibrary.Models;
using DatabaseLibrary.ModelLibrary;
using DatabaseLibrary.ModelLibrary.Interfaces;

namespace ModelLibrary.Wrappers
{
    public abstract class SensorTagWrapperCommon
    {
        protected IEFDbContext eFDbContext;
        protected IRepository repository;
        abstract public ISensorTag SensorTag { get; }
        abstract public ISensorTagCertificate CertificateObject { get; set; }
        abstract public ISensorTagCertificate GetCertificateFromDb(int? id);
        abstract protected void SetFirstLoggerlineReference(int loggerlineId);
        abstract protected void SetLastLoggerlineReference(int loggerlineId);

        abstract protected void HandleSensorTagDataUpdate();
        abstract protected void HandleCertificateDataUpdate();
        abstract protected void HandleCalculatedDataReference();
        abstract protected void HandleNewSensorTagOrCertificate(out bool probeIsNew, out bool certificateIsNew);

        /// <summary>
        /// Records a failure kind by OR-ing one bit into the tag's error mask, stamps the UTC time
        /// and saves through UpdateToDB. Any exception from that is logged and swallowed, so a
        /// caller reporting an SQL error is not interrupted by a second one.
        /// </summary>
        protected void SetAndStoreBitInDetectedSQLErrors(int bitPosition)
        {
            try
            {
                // Bits accumulate: a mask of 1 with bitPosition 3 becomes 1 | 8 = 9, and setting a
                // bit that is already set leaves the mask unchanged.
                SensorTag.DetectedSQLErrors = SensorTag.DetectedSQLErrors | (1 << bitPosition);
                SensorTag.DTForLatestDetectedSQLErr = DateTime.UtcNow;
                UpdateToDB();
            }
            catch (Exception ex)
            {
                string str = "Warning: error when calling SetAndStoreBitInDetectedSQLErrors: " + ex.ToString();
                MWebLogger.Log(Repository.UniqueInstance, DateTime.UtcNow, LogSeverity.Error, Helper.System, str);
            }
        }

        abstract public void UpdateToDB();

        protected abstract List<ILoggerline> GetAllLogLinesTimelyOrderedAsNoTracking(bool additionalProbe,
            DateTime firstDateTime, DateTime lastDateTime, bool includeIntensiveMeasurement,
            out bool exceptionWasThrown);
        protected abstract List<ILoggerline> GetAllLogLinesTimelyOrderedAsNoTracking(
            bool includeIntensiveMeasurement, out bool exceptionWasThrown);
        protected abstract ILoggerline GetFirstLoggerline(out bool exceptionWasThrown);

        protected abstract ILoggerline GetLastLoggerline(out bool exceptionWasThrown);
        protected abstract bool AnyDataInRange(DateTime datetimeStart, DateTime dateTimeEnd);
        protected abstract void DelCalculatedDataForSensorTag(int calculatedDataForSensorTagId);
        /// <summary>
        /// Go ahead with this function only if old data already have been imported
        /// </summary>
        /// <param name="dateTimeStart"></param>
        protected abstract string StoreAllDataOneByOne(List<ILoggerline> loggerlines, DateTime dateTimeStart);
        protected abstract bool StoreAllDataInRange(List<ILoggerline> loggerlines, DateTime dateTimeStart);

        /// <summary>
        /// Returns a list of the measurements, timely ordered
        /// </summary>
        /// <returns></returns>
        public List<ILoggerline> GetAllFromAdditionalLoggerLoggerlinesTimelyOrderedFromDB(DateTime firstDateTime,
            DateTime lastDateTime, bool includeIntensiveMeasurement, out bool exceptionInSql)
        {
            // Only tags with an additional probe have such lines; otherwise the method returns
            // null with exceptionInSql set to false.
            if (SensorTag.AdditionalProbeId.HasValue)
            {
                // The first argument true selects the additional probe's lines within the given
                // time range.
                var retVal = GetAllLogLinesTimelyOrderedAsNoTracking(true, firstDateTime, lastDateTime,
                    includeIntensiveMeasurement, out exceptionInSql);

                if (exceptionInSql)
                {
                    SetAndStoreBitInDetectedSQLErrors(ErrorContants.ErrGetAllFromAdditionalLoggerLoggerlinesTimelyOrderedFromDB);
                }

                return retVal;
            }

            exceptionInSql = false;
            return null;
        }

        /// <summary>
        /// Returns a list of the measurements, timely ordered
        /// </summary>
        /// <returns></returns>
        public List<ILoggerline> GetAllLoggerlinesTimelyOrderedFromDBAndUpdateMaxMin(out bool exceptionInSql)
        {
            // The single bool passed here is includeIntensiveMeasurement, so intensive
            // measurements are always included in this read.
            var loglines = GetAllLogLinesTimelyOrderedAsNoTracking(true, out exceptionInSql);

            // The references are moved only when the read succeeded and returned at least one
            // line; because the list is time ordered, index 0 and the last index are the earliest
            // and latest lines.
            if (!exceptionInSql && loglines != null && loglines.Count > 0)
            {
                SetFirstLoggerlineReference(loglines[0].ProbeLogLineId);

                SetLastLoggerlineReference(loglines[loglines.Count - 1].ProbeLogLineId);

                UpdateToDB();
            }

            return loglines;
        }
        /// <summary>
        /// Returns a list of the measurements, timely ordered
        /// </summary>
        /// <returns></returns>
        public List<ILoggerline> GetAllLoggerlinesTimelyOrderedFromDB(bool includeIntensiveMeasurement,
            out bool exceptionInSql)
        {
            var loglines = GetAllLogLinesTimelyOrderedAsNoTracking(includeIntensiveMeasurement, out exceptionInSql);

            if (exceptionInSql)
            {
                SetAndStoreBitInDetectedSQLErrors(ErrorContants.ErrGetAllLoggerlinesTimelyOrderedFromDB);
            }

            return loglines;
        }

        public List<ILoggerline> GetAllLoggerlinesTimelyOrderedFromDB(DateTime firstDateTime, DateTime lastDateTime,
            bool includeIntensiveMeasurement, out bool exceptionInSql)
        {
            // The first argument false selects the tag's own lines, not the additional probe's.
            var loglines =
                GetAllLogLinesTimelyOrderedAsNoTracking(false, firstDateTime, lastDateTime,
                    includeIntensiveMeasurement, out exceptionInSql);

            if (exceptionInSql)
            {
                SetAndStoreBitInDetectedSQLErrors(ErrorContants.ErrGetAllLoggerlinesTimelyOrderedFromDB);
            }

            return loglines;
        }

        public List<ILoggerline> GetAllLoggerlinesTimelyOrderedFromDB(DateTime firstDateTime,
            bool includeIntensiveMeasurement, out bool exceptionInSql)
        {
            // With no end time given, ten days past the current UTC time is used as the upper
            // bound, so lines stamped slightly in the future are still returned.
            var loglines = GetAllLogLinesTimelyOrderedAsNoTracking(false, firstDateTime, DateTime.UtcNow.AddDays(10),
                includeIntensiveMeasurement, out exceptionInSql);

            if (exceptionInSql)
            {
                SetAndStoreBitInDetectedSQLErrors(ErrorContants.ErrGetAllLoggerlinesTimelyOrderedFromDB);
            }

            return loglines;
        }

        protected void UpdateToDBCommon()
        {
            if (SensorTag == null)
                return;

            // Only entity validation failures are caught. They are rethrown as a new exception
            // whose message appends every validation message; two errors A and B add " The
            // validation errors are: A; B". Other exceptions reach the caller unchanged.
            try
            {
                // Both flags stay false unless the tag or the certificate has id 0, meaning it has
                // no database id yet; the handler then reports which of the two it treated as new.
                bool probeIsNew = false;
                bool certificateIsNew = false;
                if (SensorTag.SensorTagId == 0 || (CertificateObject != null && CertificateObject.ISensorTagCertificateId == 0))
                {
                    HandleNewSensorTagOrCertificate(out probeIsNew, out certificateIsNew);
                }

                // A missing certificate is loaded by the tag's CertificateId, so the update hooks
                // below have one to work with.
                if (CertificateObject == null)
                {
                    // assume it already exists in db
                    CertificateObject = GetCertificateFromDb(SensorTag.CertificateId);
                }

                // The update hooks run only for a tag or certificate that was not just handled as
                // new.
                if (!probeIsNew)
                {
                    // compares the sensorTag data with the data in the DB
                    HandleSensorTagDataUpdate();
                }

                if (!certificateIsNew)
                {
                    HandleCertificateDataUpdate();
                }

                // The calculated data reference is handled on every call, after the tag and
                // certificate steps.
                HandleCalculatedDataReference();
            }
            catch (DbEntityValidationException ex)
            {
                // this is used to get better information on which field that is problematic
                var errorMessages = ex.EntityValidationErrors
                    .SelectMany(x => x.ValidationErrors)
                    .Select(x => x.ErrorMessage);

                // Join the list to a single string.
                var fullErrorMessage = string.Join("; ", errorMessages);

                // Combine the original exception message with the new one.
                var exceptionMessage = ex.Message + " The validation errors are: " + fullErrorMessage;

                // Throw a new DbEntityValidationException with the improved exception message.
                throw new DbEntityValidationException(exceptionMessage, ex.EntityValidationErrors);
            }
        }
        /// <summary>
        /// Will delete any CalculatedDataForSensorTag entree that is connected to this sensorTag               
        /// </summary>
        protected void DeleteCalculatedDataEntryInDB()
        {
            // Each of the six optional calculated-data ids is deleted independently, and absent
            // ones are skipped; the ids stored on the tag are not changed here.
            if (SensorTag.CalculatedDataForProbe0Days.HasValue)
                DelCalculatedDataForSensorTag(SensorTag.CalculatedDataForProbe0Days.Value);

            if (SensorTag.CalculatedDataForProbe7Days.HasValue)
                DelCalculatedDataForSensorTag(SensorTag.CalculatedDataForProbe7Days.Value);

            if (SensorTag.CalculatedDataForProbe30Days.HasValue)
                DelCalculatedDataForSensorTag(SensorTag.CalculatedDataForProbe30Days.Value);

            if (SensorTag.CalculatedDataForProbeAll.HasValue)
                DelCalculatedDataForSensorTag(SensorTag.CalculatedDataForProbeAll.Value);

            if (SensorTag.CalculatedDataForProbeAlarm30days.HasValue)
                DelCalculatedDataForSensorTag(SensorTag.CalculatedDataForProbeAlarm30days.Value);

            if (SensorTag.CalculatedDataForProbeShowSetAlarms.HasValue)
                DelCalculatedDataForSensorTag(SensorTag.CalculatedDataForProbeShowSetAlarms.Value);
        }

        /// <summary>
        /// Will store all data in the date range that comes as a parameter if there is no data in this range.
        /// If there is existing old data it will be checked before storing, does this happen then it might take a very long time. 
        /// The data will be sorted before storing.
        /// </summary>
        /// <param name="loglines"></param>
        /// <returns>A string if an error happened during storing</returns>
        protected string StoreLoggerlinesCommon(List<ILoggerline> loglines, bool mightContainMilliSeconds, out bool cannotBeProceeded)
        {
            // retMess stays null unless the one-by-one path runs and returns a message.
            string retMess = null;
            cannotBeProceeded = false;
            // The start of this call is used for the timing output and is passed on to both store
            // hooks.
            DateTime dateTimeStart = DateTime.UtcNow;
            DateTime dateTimeEnd = DateTime.MinValue;
            TimeSpan span = dateTimeEnd - dateTimeStart;
            Console.WriteLine("\n\n********************  StoreLoggerlines start: " + dateTimeStart.ToString());

            // A null or empty list stores nothing and returns null.
            if (loglines != null && loglines.Count() > 0)
            {
                // Rounding happens before sorting and before the overlap check, so both work on
                // the same times that will be stored.
                if (mightContainMilliSeconds)
                {
                    // round if containing seconds and pl.ReceivedTime contains seconds
                    foreach (var pl in loglines)
                    {
                        pl.ReceivedTime = Helper.RoundMilisecondsBeforeStoringInDb(pl.ReceivedTime);
                    }
                }

                // sort the list according to incremental time
                loglines = loglines.OrderBy(p => p.ReceivedTime).ToList();

                // The fast range store is chosen only when three checks pass: every line has the
                // first line's ProbeId, the database holds no data between the first and last
                // time, and the times never go backwards. If any check fails, the one-by-one store
                // is used.
                bool storingNotAlreadyProceeded = true;
                var probelineWithOtherProbeId = loglines.Where(p => p.ProbeId != loglines[0].ProbeId).FirstOrDefault();
                if (probelineWithOtherProbeId != null)
                {
                    Console.WriteLine("\n\n********************  StoreLoggerlines different probe id: " + probelineWithOtherProbeId.ProbeId.ToString());
                    storingNotAlreadyProceeded = false;
                }
                else
                {
                    DateTime dTStart = loglines[0].ReceivedTime;
                    DateTime dTEnd = loglines[loglines.Count - 1].ReceivedTime;
                    // The overlap check spans the first and last times after sorting; for example,
                    // lines from 08:00 to 09:30 are checked against that whole interval.
                    storingNotAlreadyProceeded = !AnyDataInRange(dTStart, dTEnd);

                    // check if one has same date but one is received before the other
                    if (storingNotAlreadyProceeded)
                    {
                        DateTime dateTimePrev = DateTime.MinValue;
                        foreach (var pl in loglines)
                        {
                            if (pl.ReceivedTime < dateTimePrev)
                            {
                                storingNotAlreadyProceeded = false;
                                Console.WriteLine("\n\n********************  StoreLoggerlines pl.ReceivedTime < dateTime");
                                break;
                            }

                            dateTimePrev = pl.ReceivedTime;
                        }
                    }
                }

                if (storingNotAlreadyProceeded)
                {
                    Console.WriteLine($"\n\n{DateTime.UtcNow} ********************  StoreLoggerlines all data in range");
                    // If the range store returns false, the flag turns false and the one-by-one
                    // store below runs on the same lines, so a failed bulk attempt is retried line
                    // by line.
                    storingNotAlreadyProceeded = StoreAllDataInRange(loglines, dateTimeStart);
                    Console.WriteLine($"\n\n{DateTime.UtcNow} Storing Done: ********************");
                }

                if (loglines != null && !storingNotAlreadyProceeded)
                {
                    Console.WriteLine($"\n\n{DateTime.UtcNow} NOT GOOD: ********************  StoreLoggerlines all data one by one");
                    retMess = StoreAllDataOneByOne(loglines, dateTimeStart);
                    Console.WriteLine($"\n\n{DateTime.UtcNow} NOT GOOD- Done: ********************");
                }

                // The elapsed time in seconds is only written to the console.
                dateTimeEnd = DateTime.UtcNow;
                span = dateTimeEnd - dateTimeStart;
                Console.WriteLine("\n\n********************  StoreProbeLoglines End: " + dateTimeEnd.ToString() + "Tidsforbrug: " + span.TotalSeconds.ToString());
            }

            return retMess;
        }
    }

}
