/*
 * Stores and reads voltage measurement lines and the sensor tags they belong to. Every method goes
 * through one injected EF context that all of them share and that Dispose releases. Creating a
 * sensor tag runs in a fixed order: it writes the tag, links an optional logger to it, then writes
 * six statistics rows and one alarm row whose generated ids are copied back onto the tag. Incoming
 * lines go through a retrying, transaction-scoped insert-or-update keyed on ReceivedTime and
 * ProbeId. The read methods return lines ordered by ReceivedTime, optionally limited to normal
 * measurements, and report a caught query error through a flag instead of throwing.
 */
namespace DatabaseLibrary.Repositories
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using global::ModelLibrary.Models;
    using global::ModelLibrary.DataClasses;
    using global::ModelLibrary.Interfaces;
    using System.Data.Entity;
    using System.Transactions;
    using ModelLibrary.Interfaces;
    using ModelLibrary;
    using global::ModelLibrary.Helpers;

    /// <summary>
    /// Unit of work over the volt logline tables; it holds no state but the context, so tracked
    /// entities and pending changes carry over between its method calls until a save or Dispose.
    /// </summary>
    public class UnitOfWorkVoltLogline : IUnitOfWorkVoltLogLine
    {
        /// <summary>
        /// The context owned by this instance: every query and save runs through it, and Dispose
        /// disposes it.
        /// </summary>
        private IEFDbContext eFDbContext;

        /// <summary>
        /// The context is stored without a null check; a null one fails on the first query or save,
        /// while Dispose tolerates it.
        /// </summary>
        public UnitOfWorkVoltLogline(IEFDbContext efDbContext)
        {
            this.eFDbContext = efDbContext;
        }

        /// <summary>
        /// The single commit point the other methods call; it flushes everything pending on the
        /// shared context, not only the changes made by the caller.
        /// </summary>
        public void SaveUnitOfWorkVoltLogline()
        {
            this.eFDbContext.SaveChanges();
        }

        /// <summary>
        /// tag must not be null, as its TagId is read at once; voltageLogger may be null, and then
        /// the new tag has no SensorId and no logger is linked. With a logger the method runs ten
        /// saves, without one nine: the tag, the logger link, six statistics rows, the alarm row
        /// and the final update.
        /// </summary>
        public VoltageSensorTag CreateVoltageSensorTag(int customerId, VoltageLogger voltageLogger, Tag tag, string voltageSensorTagSerialNo, string sensorTagComment)
        {
            int? voltSensorId = null;
            if (voltageLogger != null)
            {
                voltSensorId = voltageLogger.VoltageLoggerId;
            }

            // The tag is added and saved before anything else because the statistics rows, the
            // alarm row and the logger link all need its generated VoltageSensorTagId.
            VoltageSensorTag res = new VoltageSensorTag() { TagId = tag.TagId, SensorId = voltSensorId, CustomerId = customerId };
            this.eFDbContext.VoltageSensorTags.Add(res);
            this.SaveUnitOfWorkVoltLogline();

            if (voltageLogger != null)
            {
                // link Logger with tag
                voltageLogger.MyComponentId = res.VoltageSensorTagId;
                // The component type is what Find checks before following MyComponentId back to a
                // VoltageSensorTag, so both fields must be set together.
                voltageLogger.MySelectedCompentType = SelectedComponentType.VoltageSensorTag;
                this.eFDbContext.Modified(voltageLogger);
                this.SaveUnitOfWorkVoltLogline();
            }

            // Each statistics row is saved on its own so its generated id exists before it is
            // copied onto the tag; six rows are made in the order 0 days, 7 days, 30 days, all,
            // 30-day alarm and shown set alarms, and GetCalculatedDataForVoltageSensorTag reads
            // them back through the same six properties.
            CalculatedDataForVoltSensorTag calcData = new CalculatedDataForVoltSensorTag() { SensorTagId = res.VoltageSensorTagId };
            this.eFDbContext.CalculatedDataForVoltSensorTags.Add(calcData);
            this.SaveUnitOfWorkVoltLogline();
            res.CalculatedDataForProbe0Days = calcData.CalculatedDataForVoltSensorTagId;

            calcData = new CalculatedDataForVoltSensorTag() { SensorTagId = res.VoltageSensorTagId };
            this.eFDbContext.CalculatedDataForVoltSensorTags.Add(calcData);
            this.SaveUnitOfWorkVoltLogline();
            res.CalculatedDataForProbe7Days = calcData.CalculatedDataForVoltSensorTagId;

            calcData = new CalculatedDataForVoltSensorTag() { SensorTagId = res.VoltageSensorTagId };
            this.eFDbContext.CalculatedDataForVoltSensorTags.Add(calcData);
            this.SaveUnitOfWorkVoltLogline();
            res.CalculatedDataForProbe30Days = calcData.CalculatedDataForVoltSensorTagId;

            calcData = new CalculatedDataForVoltSensorTag() { SensorTagId = res.VoltageSensorTagId };
            this.eFDbContext.CalculatedDataForVoltSensorTags.Add(calcData);
            this.SaveUnitOfWorkVoltLogline();
            res.CalculatedDataForProbeAll = calcData.CalculatedDataForVoltSensorTagId;

            calcData = new CalculatedDataForVoltSensorTag() { SensorTagId = res.VoltageSensorTagId };
            this.eFDbContext.CalculatedDataForVoltSensorTags.Add(calcData);
            this.SaveUnitOfWorkVoltLogline();
            res.CalculatedDataForProbeAlarm30days = calcData.CalculatedDataForVoltSensorTagId;

            calcData = new CalculatedDataForVoltSensorTag() { SensorTagId = res.VoltageSensorTagId };
            this.eFDbContext.CalculatedDataForVoltSensorTags.Add(calcData);
            this.SaveUnitOfWorkVoltLogline();
            res.CalculatedDataForProbeShowSetAlarms = calcData.CalculatedDataForVoltSensorTagId;

            // One alarm row is created per tag, tied back to it by SensorTagId.
            VoltageSensorTagAlarm alarmForSensorTag = new VoltageSensorTagAlarm() { SensorTagId = res.VoltageSensorTagId };
            this.eFDbContext.VoltageSensorTagAlarms.Add(alarmForSensorTag);
            this.SaveUnitOfWorkVoltLogline();

            int sensorTagId = res.VoltageSensorTagId;
            // The alarm is read back by SensorTagId; FirstOrDefault picks one row if several share
            // that id, and MyProbeAlarmId1 stays unset when none is found.
            alarmForSensorTag = this.eFDbContext.VoltageSensorTagAlarms.Where(p => p.SensorTagId == sensorTagId).FirstOrDefault();
            if (alarmForSensorTag != null)
            {
                res.MyProbeAlarmId1 = alarmForSensorTag.VoltageSensorTagAlarmId;
            }

            // Serial number and comment are set last, and Modified plus the last save write them
            // together with the statistics and alarm ids gathered above.
            res.SerialNo = voltageSensorTagSerialNo;
            res.SensorTagComment = sensorTagComment;
            this.eFDbContext.Modified(res);
            this.SaveUnitOfWorkVoltLogline();

            return res;
        }

        /// <summary>
        /// Finds the customer's logger by serial number and, when the logger points at a voltage
        /// sensor tag, that tag; both outputs are null when no logger matches, and the tag is null
        /// when the logger has no component or one of another type. myCustomer must not be null.
        /// </summary>
        public void Find(Customer myCustomer, string loggerSN, out VoltageLogger voltageLogger, out VoltageSensorTag voltageSensorTag)
        {
            // FirstOrDefault returns one logger when several share the serial number within a
            // customer; which one is not fixed, as the query has no ordering.
            voltageLogger = this.eFDbContext.VoltageLoggers.Where(p => p.CustomerId == myCustomer.CustomerId && p.LoggerSN == loggerSN).FirstOrDefault();

            voltageSensorTag = null;
            if (voltageLogger != null)
            {
                if (voltageLogger.MyComponentId != null)
                {
                    if (voltageLogger.MySelectedCompentType == SelectedComponentType.VoltageSensorTag)
                    {
                        // DbSet.Find looks in the context's tracked entities before querying, and
                        // yields null when the id points at no tag.
                        voltageSensorTag = this.eFDbContext.VoltageSensorTags.Find(voltageLogger.MyComponentId);
                    }
                }
            }
        }

        /// <summary>
        /// Returns null on success and the logged error text on failure. A line counts as already
        /// stored when ReceivedTime and ProbeId both match, and then it is updated in place instead
        /// of inserted. The lookup runs again on each retry.
        /// </summary>
        public string AddVolLogLine(VoltLogline volt1ChLogline, bool saveChgs)
        {
            string retString = null;
            // The first lookup happens outside the transaction scope; the loop repeats it only
            // from the second attempt on.
            VoltLogline existingVoltLogline = this.eFDbContext.VoltLoglines.Where(p => p.ReceivedTime == volt1ChLogline.ReceivedTime && p.ProbeId == volt1ChLogline.ProbeId).FirstOrDefault();
            bool success = false;
            // At most five attempts; only update exceptions lead to another one.
            int maxRetries = 5;

            // k is declared outside the loop so its value afterwards counts the failed attempts:
            // success on the first try leaves 0, success on the third leaves 2, and five failures
            // leave 5.
            int k = 0;
            for (; k < maxRetries; k++)
            {
                // Leaving the using block without Complete rolls the scope back, so a failed
                // attempt's database work is undone before the next one starts.
                using (TransactionScope trans = new TransactionScope())
                {
                    try
                    {
                        // A retry looks the line up again, as another writer may have stored it.
                        if (k > 0)
                            existingVoltLogline = this.eFDbContext.VoltLoglines.Where(p => p.ReceivedTime == volt1ChLogline.ReceivedTime && p.ProbeId == volt1ChLogline.ProbeId).FirstOrDefault();
                        if (existingVoltLogline == null)
                        {
                            // With saveChgs false the line is only added to the context; nothing
                            // reaches the database in this scope and a later save must write it.
                            this.eFDbContext.VoltLoglines.Add(volt1ChLogline);
                            if (saveChgs)
                            {
                                this.SaveUnitOfWorkVoltLogline();
                            }
                        }
                        else
                        {
                            // retrieve item actually stored in database in this.eFDbContext -> probably not the same that existingVoltLogline references (memory persons etc...)
                            this.eFDbContext.EnableAutoDetect();
                            // The line is read again after EnableAutoDetect so the fields below
                            // are set on the entity this context tracks; EnableAutoDetect and
                            // DisableAutoDetect bracket the re-read, the copy and the saves.
                            existingVoltLogline = this.eFDbContext.VoltLoglines.Where(p => p.ReceivedTime == volt1ChLogline.ReceivedTime && p.ProbeId == volt1ChLogline.ProbeId).FirstOrDefault();

                            // Every field is copied from the incoming line; ReceivedTime and
                            // ProbeId are the values just matched, so they stay the same. Unlike
                            // the insert path, this path saves regardless of saveChgs.
                            existingVoltLogline.Edc = volt1ChLogline.Edc;
                            existingVoltLogline.ReceivedTime = volt1ChLogline.ReceivedTime;
                            existingVoltLogline.Uac = volt1ChLogline.Uac;
                            existingVoltLogline.TagId = volt1ChLogline.TagId;
                            existingVoltLogline.ProbeId = volt1ChLogline.ProbeId;
                            existingVoltLogline.Warning = volt1ChLogline.Warning;
                            existingVoltLogline.dataSource = volt1ChLogline.dataSource;
                            existingVoltLogline.UserId = volt1ChLogline.UserId;
                            existingVoltLogline.DataSourceId = volt1ChLogline.DataSourceId;

                            this.eFDbContext.Modified(existingVoltLogline);
                            this.eFDbContext.SaveChanges();
                            this.SaveUnitOfWorkVoltLogline();
                            this.eFDbContext.DisableAutoDetect();
                        }

                        // Complete is reached only after every step of this attempt succeeded;
                        // then success is set and the loop is left.
                        trans.Complete();

                        success = true;
                        break;
                    }
                    catch (Exception e)
                    {
                        // The runtime type is compared exactly, so only UpdateException and
                        // DbUpdateException themselves are retried; any other exception, including
                        // types derived from these two, is logged and ends the loop with success
                        // still false.
                        if (e.GetType() != typeof(System.Data.Entity.Core.UpdateException) && e.GetType() != typeof(System.Data.Entity.Infrastructure.DbUpdateException))
                        {
                            string serverLogString = "SERIOUS ERROR: COULD NOT STORE DATA: " + e.ToString();
                            MWebLogger.Log(Repository.UniqueInstance, DateTime.UtcNow, LogSeverity.Error, Helper.System, serverLogString);
                            break;
                        }
                        // An insert attempt that failed leaves the added line tracked by the
                        // context; removing an Added entity detaches it, so the next attempt can
                        // add it again without a second pending insert.
                        if (existingVoltLogline == null)
                            this.eFDbContext.VoltLoglines.Remove(volt1ChLogline);
                    }
                }
            }

            // Any attempt after the first logs a warning with the count; for example two failed
            // attempts before a success log 2, and five failures log 5 just before the error
            // below.
            if (k > 0)
            {
                string serverLogString = "WARNING: Number of needed Retries (" + k.ToString() + "),  ";
                MWebLogger.Log(Repository.UniqueInstance, DateTime.UtcNow, LogSeverity.Error, Helper.System, serverLogString);
            }

            // success is still false after five update failures or after one exception of another
            // type; the text returned is the one logged.
            if (!success)
            {
                string serverLogString = "SERIOUS ERROR: save operations could not be done in: " + maxRetries.ToString() + " attempts";
                MWebLogger.Log(Repository.UniqueInstance, DateTime.UtcNow, LogSeverity.Error, Helper.System, serverLogString);
                Console.WriteLine("The operation could not be completed in " + maxRetries.ToString() + " tries.");
                retString = serverLogString;
            }

            return retString;
        }
            
        /// <summary>
        /// Lines whose ProbeId equals loggerId, oldest first. On success exceptionInSql is false
        /// and the list may be empty; on a caught exception the error is logged, the flag is true
        /// and null is returned, so callers can tell no data from a failed query.
        /// </summary>
        public List<ILoggerline> GetAllVoltLogLinesTimelyOrdered(int loggerId, bool includeIntensiveMeasurement, out bool exceptionInSql)
        {
            List<ILoggerline> ddRet = null;

            try
            {
                if (includeIntensiveMeasurement)
                {
                    // The query runs when ToList enumerates it, inside the try, so a database
                    // error lands in the catch below.
                    var res2 = this.eFDbContext.VoltLoglines.Where(pll => pll.ProbeId == loggerId).OrderBy(pll => pll.ReceivedTime);
                    if (res2 != null)
                    {
                        ddRet = new List<ILoggerline>(res2.ToList());
                        exceptionInSql = false;
                        return ddRet;
                    }
                    else
                    {
                        exceptionInSql = false;
                        return null;
                    }
                }
                else
                {
                    // Without intensive measurements only lines whose MeasurementTypes is Normal
                    // are kept.
                    var res2 = this.eFDbContext.VoltLoglines.Where(pll => pll.ProbeId == loggerId && pll.MeasurementTypes == MeasurementType.Normal).OrderBy(pll => pll.ReceivedTime);
                    if (res2 != null)
                    {
                        ddRet = new List<ILoggerline>(res2.ToList());
                        exceptionInSql = false;
                        return ddRet;
                    }
                    else
                    {
                        exceptionInSql = false;
                        return null;
                    }
                }
            }
            catch (Exception e)
            {
                // The message carries the probe id and the full exception text, so the failing
                // call can be matched in the log.
                string serverLogString = "Warning: Exception when requesting GetAllVoltLogLinesTimelyOrdered using probeId: " + loggerId.ToString() + ": " + e.ToString();
                MWebLogger.Log(Repository.UniqueInstance, DateTime.UtcNow, LogSeverity.Error, Helper.System, serverLogString);
                exceptionInSql = true;
                return null;
            }
        }

        /// <summary>
        /// Same contract as the loggerId overload, but the lines are found through the customer's
        /// sensor tags with the given serial number, matching each line's ProbeId to a tag's
        /// VoltageSensorTagId.
        /// </summary>
        public List<ILoggerline> GetAllVoltLogLinesTimelyOrdered(string loggerSN, int customerId, bool includeIntensiveMeasurement, out bool exceptionInSql)
        {
            List<ILoggerline> ddRet = null;

            try
            {
                if (includeIntensiveMeasurement)
                {
                    // The two from clauses with this where act as an inner join; if several of the
                    // customer's tags share the serial number, their lines are merged into one
                    // list ordered by ReceivedTime.
                    var res2 = from pll in this.eFDbContext.VoltLoglines
                               from stag in this.eFDbContext.VoltageSensorTags
                               where stag.SerialNo == loggerSN && stag.CustomerId == customerId && pll.ProbeId == stag.VoltageSensorTagId
                               orderby pll.ReceivedTime
                               select pll;

                    if (res2 != null)
                    {
                        ddRet = new List<ILoggerline>(res2.ToList());
                        exceptionInSql = false;
                        return ddRet;
                    }
                    else
                    {
                        exceptionInSql = false;
                        return null;
                    }
                }
                else
                {
                    // Same join as above with the Normal measurement filter added.
                    var res2 = from pll in this.eFDbContext.VoltLoglines
                               from stag in this.eFDbContext.VoltageSensorTags
                               where stag.SerialNo == loggerSN && stag.CustomerId == customerId && pll.ProbeId == stag.VoltageSensorTagId
                               && pll.MeasurementTypes == MeasurementType.Normal
                               orderby pll.ReceivedTime
                               select pll;

                    if (res2 != null)
                    {
                        ddRet = new List<ILoggerline>(res2.ToList());
                        exceptionInSql = false;
                        return ddRet;
                    }
                    else
                    {
                        exceptionInSql = false;
                        return null;
                    }
                }
            }
            catch (Exception e)
            {
                string serverLogString = "Warning: Exception when requesting GetAllVoltLogLinesTimelyOrdered using loggerSN: " + loggerSN + ": " + e.ToString();
                MWebLogger.Log(Repository.UniqueInstance, DateTime.UtcNow, LogSeverity.Error, Helper.System, serverLogString);
                exceptionInSql = true;
                return null;
            }
        }

        /// <summary>
        /// Both bounds are inclusive: with firstDateTime 10:00 and lastDateTime 11:00, lines at
        /// exactly 10:00 and 11:00 are returned; a first bound after the last gives an empty list.
        /// </summary>
        public List<ILoggerline> GetAllVoltLogLinesTimelyOrdered(int loggerId, DateTime firstDateTime, DateTime lastDateTime, bool includeIntensiveMeasurement, out bool exceptionInSql)
        {
            List<ILoggerline> ddRet = null;

            try
            {
                if (includeIntensiveMeasurement)
                {
                    var res2 = this.eFDbContext.VoltLoglines.Where(pll => pll.ProbeId == loggerId && pll.ReceivedTime >= firstDateTime && pll.ReceivedTime <= lastDateTime).OrderBy(pll => pll.ReceivedTime);
                    if (res2 != null)
                    {
                        ddRet = new List<ILoggerline>(res2.ToList());
                        exceptionInSql = false;
                        return ddRet;
                    }
                    else
                    {
                        exceptionInSql = false;
                        return null;
                    }
                }
                else
                {
                    var res2 = this.eFDbContext.VoltLoglines.Where(pll => pll.ProbeId == loggerId && pll.ReceivedTime >= firstDateTime && pll.ReceivedTime <= lastDateTime && pll.MeasurementTypes == MeasurementType.Normal).OrderBy(pll => pll.ReceivedTime);
                    if (res2 != null)
                    {
                        ddRet = new List<ILoggerline>(res2.ToList());
                        exceptionInSql = false;
                        return ddRet;
                    }
                    else
                    {
                        exceptionInSql = false;
                        return null;
                    }
                }
            }
            catch (Exception e)
            {
                string serverLogString = "Warning: Exception when requesting GetAllVoltLogLinesTimelyOrdered using probeId: " + loggerId.ToString() + ": " + e.ToString();
                MWebLogger.Log(Repository.UniqueInstance, DateTime.UtcNow, LogSeverity.Error, Helper.System, serverLogString);
                exceptionInSql = true;
                return null;
            }
        }

        /// <summary>
        /// Open-ended variant: every line from firstDateTime on, inclusive, with no upper bound.
        /// </summary>
        public List<ILoggerline> GetAllVoltLogLinesTimelyOrdered(int loggerId, DateTime firstDateTime, bool includeIntensiveMeasurement, out bool exceptionInSql)
        {
            List<ILoggerline> ddRet = null;

            try
            {
                if (includeIntensiveMeasurement)
                {
                    var res2 = this.eFDbContext.VoltLoglines.Where(pll => pll.ProbeId == loggerId && pll.ReceivedTime >= firstDateTime).OrderBy(pll => pll.ReceivedTime);
                    if (res2 != null)
                    {
                        ddRet = new List<ILoggerline>(res2.ToList());
                        exceptionInSql = false;
                        return ddRet;
                    }
                    else
                    {
                        exceptionInSql = false;
                        return null;
                    }
                }
                else
                {
                    var res2 = this.eFDbContext.VoltLoglines.Where(pll => pll.ProbeId == loggerId && pll.ReceivedTime >= firstDateTime && pll.MeasurementTypes == MeasurementType.Normal).OrderBy(pll => pll.ReceivedTime);
                    if (res2 != null)
                    {
                        ddRet = new List<ILoggerline>(res2.ToList());
                        exceptionInSql = false;
                        return ddRet;
                    }
                    else
                    {
                        exceptionInSql = false;
                        return null;
                    }
                }
            }
            catch (Exception e)
            {
                string serverLogString = "Warning: Exception when requesting GetAllVoltLogLinesTimelyOrdered using probeId: " + loggerId.ToString() + ": " + e.ToString();
                MWebLogger.Log(Repository.UniqueInstance, DateTime.UtcNow, LogSeverity.Error, Helper.System, serverLogString);
                exceptionInSql = true;
                return null;
            }
        }

        /// <summary>
        /// Newest lines come first; both branches return at most maxNumberOfReturnedLines lines.
        /// </summary>
        public List<ILoggerline> GetVoltLogLinesReverseTimelyOrdered(string loggerSN, int customerId, bool includeIntensiveMeasurement, int maxNumberOfReturnedLines, out bool exceptionInSql)
        {
            List<ILoggerline> ddRet = null;

            try
            {
                if (includeIntensiveMeasurement)
                {
                    // Ordering descending before Take is what makes the limit keep the newest
                    // lines: with 1000 matching lines and a limit of 50, the 50 latest come back,
                    // newest first.
                    var res2 = from pll in this.eFDbContext.VoltLoglines
                               from stag in this.eFDbContext.VoltageSensorTags
                               where stag.SerialNo == loggerSN && stag.CustomerId == customerId && pll.ProbeId == stag.VoltageSensorTagId
                               orderby pll.ReceivedTime descending
                               select pll;

                    if (res2 != null)
                    {
                        // Take keeps the first rows of the descending order, which are the most
                        // recent lines.
                        ddRet = new List<ILoggerline>(res2.Take(maxNumberOfReturnedLines));
                        exceptionInSql = false;
                        return ddRet;
                    }
                    else
                    {
                        exceptionInSql = false;
                        return null;
                    }
                }
                else
                {
                    var res2 = from pll in this.eFDbContext.VoltLoglines
                               from stag in this.eFDbContext.VoltageSensorTags
                               where stag.SerialNo == loggerSN && stag.CustomerId == customerId && pll.ProbeId == stag.VoltageSensorTagId
                               && pll.MeasurementTypes == MeasurementType.Normal
                               orderby pll.ReceivedTime descending
                               select pll;

                    if (res2 != null)
                    {
                        // ToList runs the limited query; the list constructor in the other branch
                        // enumerates its query the same way, so both branches execute inside the
                        // try.
                        ddRet = new List<ILoggerline>(res2.Take(maxNumberOfReturnedLines).ToList());
                        exceptionInSql = false;
                        return ddRet;
                    }
                    else
                    {
                        exceptionInSql = false;
                        return null;
                    }
                }
            }
            catch (Exception e)
            {
                string serverLogString = "Warning: Exception when requesting GetVoltLogLinesReverseTimelyOrdered using loggerSN: " + loggerSN + ": " + e.ToString();
                MWebLogger.Log(Repository.UniqueInstance, DateTime.UtcNow, LogSeverity.Error, Helper.System, serverLogString);
                exceptionInSql = true;
                return null;
            }
        }

        /// <summary>
        /// The tag's oldest line (lines carry the sensor tag id in ProbeId, as in the queries
        /// above), or null when it has none or the query fails; a failure is logged.
        /// </summary>
        public VoltLogline GetFirstLogline(int voltageSensorTagId)
        {
            try
            {
                // Ascending order plus FirstOrDefault gives the earliest ReceivedTime;
                // GetLastLogline mirrors this with descending order to get the latest.
                return this.eFDbContext.VoltLoglines.Where(p => p.ProbeId == voltageSensorTagId).OrderBy(p => p.ReceivedTime).FirstOrDefault();
            }
            catch (Exception e)
            {
                string serverLogString = "Warning: Exception when requesting GetFirstLogline using voltageSensorTagId: " + voltageSensorTagId.ToString() + ": " + e.ToString();
                MWebLogger.Log(Repository.UniqueInstance, DateTime.UtcNow, LogSeverity.Error, Helper.System, serverLogString);
                return null;
            }
        }

        /// <summary>
        /// The tag's newest line, or null when it has none or the query fails; a failure is
        /// logged.
        /// </summary>
        public VoltLogline GetLastLogline(int voltageSensorTagId)
        {
            try
            {
                return this.eFDbContext.VoltLoglines.Where(p => p.ProbeId == voltageSensorTagId).OrderByDescending(p => p.ReceivedTime).FirstOrDefault();
            }
            catch (Exception e)
            {
                string serverLogString = "Warning: Exception when requesting GetLastLogline using voltageSensorTagId: " + voltageSensorTagId.ToString() + ": " + e.ToString();
                MWebLogger.Log(Repository.UniqueInstance, DateTime.UtcNow, LogSeverity.Error, Helper.System, serverLogString);
                return null;
            }
        }

        /// <summary>
        /// Reads the statistics rows and the alarm row that the tag refers to. A reference that is
        /// not set, or that points to no row, comes back as null; a null tag gives all nulls.
        /// </summary>
        public void GetCalculatedDataForVoltageSensorTag(VoltageSensorTag voltageSensorTag,
                                 out CalculatedDataForVoltSensorTag c0,
                                 out CalculatedDataForVoltSensorTag c7,
                                 out CalculatedDataForVoltSensorTag c30,
                                 out CalculatedDataForVoltSensorTag cAll,
                                 out CalculatedDataForVoltSensorTag cAlarm,
                                 out CalculatedDataForVoltSensorTag cSetAlarm,
                                 out ISensorAlarm probeAlarm)
        {
            c0 = null;
            c7 = null;
            c30 = null;
            cAll = null;
            cAlarm = null;
            cSetAlarm = null;
            probeAlarm = null;

            // All outputs were set to null first, so a null tag returns with every output null.
            if (voltageSensorTag != null)
            {
                c0 = FindCalculatedData(voltageSensorTag.CalculatedDataForProbe0Days);
                c7 = FindCalculatedData(voltageSensorTag.CalculatedDataForProbe7Days);
                c30 = FindCalculatedData(voltageSensorTag.CalculatedDataForProbe30Days);
                cAll = FindCalculatedData(voltageSensorTag.CalculatedDataForProbeAll);
                cAlarm = FindCalculatedData(voltageSensorTag.CalculatedDataForProbeAlarm30days);
                cSetAlarm = FindCalculatedData(voltageSensorTag.CalculatedDataForProbeShowSetAlarms);
                // The alarm is looked up directly rather than through FindCalculatedData because
                // it lives in the VoltageSensorTagAlarms set; it is returned typed as
                // ISensorAlarm.
                if (voltageSensorTag.MyProbeAlarmId1 != null)
                {
                    probeAlarm = this.eFDbContext.VoltageSensorTagAlarms.Find(voltageSensorTag.MyProbeAlarmId1.Value);
                }
            }
        }

        /// <summary>
        /// The light variant: the latest, alarm and set-alarm statistics only.
        /// </summary>
        public void GetCalculatedDataForVoltageSensorTag(VoltageSensorTag voltageSensorTag,
                                         out CalculatedDataForVoltSensorTag c0,
                                         out CalculatedDataForVoltSensorTag cAlarm,
                                         out CalculatedDataForVoltSensorTag cSetAlarm)
        {
            // Discards receive the 7-day, 30-day, all-time and alarm outputs; those lookups still
            // run, so the cost is the same as the full overload.
            GetCalculatedDataForVoltageSensorTag(voltageSensorTag, out c0, out _, out _, out _, out cAlarm, out cSetAlarm, out _);
        }

        /// <summary>
        /// Shared lookup for the six statistics references: a null id returns null without a query,
        /// and DbSet.Find returns null for an id with no row.
        /// </summary>
        private CalculatedDataForVoltSensorTag FindCalculatedData(int? calculatedDataId)
        {
            if (calculatedDataId == null)
            {
                return null;
            }
            return this.eFDbContext.CalculatedDataForVoltSensorTags.Find(calculatedDataId.Value);
        }

        /// <summary>
        /// The customer's tag with this serial number, or null. With caseIsSensitive false the
        /// letter case of the serial number is ignored; with true it must match exactly, whatever
        /// the database's collation does.
        /// </summary>
        public VoltageSensorTag GetVoltageSensorTag(int customerId, string serialNumber, bool caseIsSensitive)
        {
            // A null serial number matches nothing and returns null before any query.
            if (serialNumber == null)
            {
                return null;
            }

            string lowerSerialNumber = serialNumber.ToLower();
            // Both sides are lowered so the database filter ignores case; the candidates are then
            // loaded into memory so the exact comparison runs in .NET. Example: stored "ab12" and
            // requested "AB12" is found when caseIsSensitive is false and gives null when it is
            // true.
            List<VoltageSensorTag> candidates = this.eFDbContext.VoltageSensorTags
                .Where(p => p.CustomerId == customerId && p.SerialNo.ToLower() == lowerSerialNumber)
                .ToList();

            if (caseIsSensitive)
            {
                return candidates.FirstOrDefault(p => string.Equals(p.SerialNo, serialNumber, StringComparison.Ordinal));
            }
            // Without case sensitivity the first candidate is returned; the query has no ordering,
            // so with several case variants which one comes back is not fixed.
            return candidates.FirstOrDefault();
        }

        /// <summary>
        /// Disposes the context this instance was given, so neither this unit of work nor anything
        /// sharing that context can use it afterwards.
        /// </summary>
        public void Dispose()
        {
            if (this.eFDbContext != null)
            {
                this.eFDbContext.Dispose();
            }
        }
    }
}
