/*
 * Wraps one CaSensorTag row and gives the shared sensor-tag interfaces database access to it, its
 * logger lines, its six calculated-data rows and its alarm row through Entity Framework. Queries
 * mostly run on the context and repository handed to a constructor and kept in inherited fields,
 * while several methods open their own short-lived EFDbContext whose tracking is separate from the
 * shared one. MyCaSensorTag is the shared state: a constructor or
 * FindOrAddSensor_And_UpdateCertificate sets it, many methods read its members without a null
 * check, and HandleNewSensorTagOrCertificate, HandleCalculatedDataReference, Reload and
 * DeleteSensorTag replace or clear it. The tag keeps references to its first and latest lines and
 * to its calculated data, and the code here reads, recomputes and repairs them. Lines are stored
 * either in one range or one at a time with retries. Deleting lines marks the tag for
 * recalculation and sends a broker message.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using ModelLibrary.Models;
using ModelLibrary.Helpers;
using ModelLibrary.Interfaces;
using System.Transactions;
using System.Data.Entity;
using ModelLibrary.SensorTagAndCertificate;
using ModelLibrary.Requests;
using Newtonsoft.Json;
using ModelLibrary.DataClasses;
using DatabaseLibrary.Repositories;
using DatabaseLibrary.ModelLibrary;
using DatabaseLibrary.ModelLibrary.Wrappers;
using DatabaseLibrary.ModelLibrary.Interfaces;
using CommonNetCode.MessageBroker;


namespace ModelLibrary.Wrappers
{
    /// <summary>
    /// Every constructor stores the given context and repository before anything else, so methods
    /// that need only those work even when no tag was found. The constructors differ on a missing
    /// tag: the serial-number one leaves MyCaSensorTag null, the id one throws.
    /// </summary>
    public class CaSensorTagWrapper : SensorTagWrapperCommon, ISensorTagWrapper, ISensorTagAccessAndMaintenance, ISensorTagLoggerlineAccess
    {
        /// <summary>
        /// The tag this wrapper reads and writes. It is null after the serial-number constructor
        /// gets a null serial or finds no match, and after DeleteSensorTag succeeds. Many methods
        /// dereference it without checking, so IsValid is the test to use first.
        /// </summary>
        public CaSensorTag MyCaSensorTag
        {
            get;
            private set;
        }

        #region Constructors

        public CaSensorTagWrapper(IEFDbContext eFDbContext, IRepository repository, int customerId, string SerialNo)
        {
            this.eFDbContext = eFDbContext;
            this.repository = repository;

            if (SerialNo == null)
                return;

            // FirstOrDefault takes one match and gives null when the customer has no tag with that
            // serial. Unlike the id constructor, this one does not throw.
            MyCaSensorTag = eFDbContext.CaSensorTags.Where(p => p.CustomerId == customerId && p.SerialNo == SerialNo).FirstOrDefault();
        }

        /// <summary>
        /// Uses the tag object exactly as given, whether or not the context tracks it. A null tag
        /// is accepted and gives an invalid wrapper.
        /// </summary>
        public CaSensorTagWrapper(IEFDbContext eFDbContext, IRepository repository, CaSensorTag caSensorTag)
        {
            this.eFDbContext = eFDbContext;
            this.repository = repository;
            MyCaSensorTag = caSensorTag;
        }

        public CaSensorTagWrapper(IEFDbContext eFDbContext, IRepository repository, int caSensorTagId)
        {
            this.eFDbContext = eFDbContext;
            this.repository = repository;
            MyCaSensorTag = eFDbContext.CaSensorTags.Find(caSensorTagId);

            // Find returns the instance the context already tracks when there is one, and
            // otherwise queries by key. An id with no row ends in an exception that carries the
            // id, so a wrapper built this way always holds a tag.
            if (MyCaSensorTag == null)
            {
                throw new Exception("Sensor tag cannot be found: caSensorTagId = '" + caSensorTagId.ToString() + "'");
            }
        }
        #endregion
        /// <summary>
        /// Hands the tag to the base class under the shared interface; null when no tag is held.
        /// </summary>
        public override ISensorTag SensorTag
        {
            get { return MyCaSensorTag; }
        }


        #region ISensorTag

        /// <summary>
        /// The getter takes the customer from the tag, null when no tag is held. The setter
        /// discards its value, so the customer changes only on the tag itself, as
        /// AddNewSensorToNotDefTag and MoveSensor do.
        /// </summary>
        public int? CustomerId
        {
            get { return MyCaSensorTag?.CustomerId; }
            set
            {
            }
        }

        /// <summary>
        /// Fixed to false, which matches the log-line readers below that never read their
        /// includeIntensiveMeasurement arguments.
        /// </summary>
        public bool DoesTheSensorHaveIntensMeas { get { return false; } }

        /// <summary>
        /// Ca tags carry no certificate here: the getter always gives null and the setter discards
        /// its value, as do GetCertificateFromDb and HandleCertificateDataUpdate.
        /// </summary>
        public override ISensorTagCertificate CertificateObject 
        { get { return null; } 
          set {  } //not used
        }

        /// <summary>
        /// Each read builds a new CaAndCertificate around the current tag, so nothing is cached.
        /// The private setter takes the tag back out with a cast, which throws InvalidCastException
        /// for any other tag type.
        /// </summary>
        public ModelLibrary.Interfaces.ISensorTagAndCertificate SensorTagWrapperObjects
        {
            get { return new CaAndCertificate(MyCaSensorTag); }
            private set { MyCaSensorTag = (CaSensorTag)value.SensorTag; }
        }

        /// <summary>
        /// Fixed display text for this sensor type; it is not read from the tag.
        /// </summary>
        public string MWebConstant { get { return "CA - Casing"; } } 
 

        /// <summary>
        /// True only while a tag is held.
        /// </summary>
        public bool IsValid()
        {
            if (MyCaSensorTag == null)
                return false;

            return true;
        }

        /// <summary>
        /// Inserts or updates one calculated-data row through its own short-lived context, so the
        /// wrapper's context does not track it. A null wrapper does nothing. A wrapped object of
        /// another type fails in the cast with InvalidCastException.
        /// </summary>
        public void AddCalculatedDataForSensor(ICalculatedDataWrapper cal)
        {
            CalculatedDataForCaSensorTag CalculatedData = (CalculatedDataForCaSensorTag)cal?.CalculatedData;

            using (EFDbContext eFDbContext = new EFDbContext())
            {
                if (cal != null)
                {
                    // A key of 0 marks a row that was never saved, so it is inserted and saved at
                    // once; any other key is treated as an existing row to update.
                    if (CalculatedData.CalculatedDataForCaSensorTagId == 0)
                    {
                        eFDbContext.CalculatedDataForCaSensorTags.Add(CalculatedData);
                        eFDbContext.SaveChanges();
                    }
                    else
                    {
                        // The key is cleared on the caller's object before the lookup, so after an
                        // update the caller holds key 0, and passing the same object again takes
                        // the insert branch and adds another row. When no row has the old key,
                        // nothing is saved and the key stays cleared.
                        int id = CalculatedData.CalculatedDataForCaSensorTagId;
                        CalculatedData.CalculatedDataForCaSensorTagId = 0;

                        CalculatedDataForCaSensorTag c = eFDbContext.CalculatedDataForCaSensorTags.Find(id);
                        if (c != null)
                        {
                            // The tracked row is updated from the caller's object through Set and
                            // then saved; the caller's object itself is never attached to this
                            // context.
                            c.Set(CalculatedData);
                            eFDbContext.SaveChanges();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Creates and saves a new tag for a serial number under the customer's not-defined tag.
        /// The out value is the same object as MyCaSensorTag; the logger and newSensorSetupData2
        /// arguments are not read.
        /// </summary>
        public void AddNewSensorToNotDefTag(out ISensorTag sensorTag, Customer myCustomer, string serialNo, ILoggerModule logger, object newSensorSetupData1, object newSensorSetupData2)
        {
            // The not-defined tag id is fetched first, and created for the customer when missing,
            // so the new tag can point at it.
            int id = TagWrapper.GiveMeNotdefTagIdAndCreateIfNotDef(repository, myCustomer);

            MyCaSensorTag = CaSensorTag.GetDefaultSensorTag();

            // A CaSensorTag passed as setup data replaces the default object itself, not a copy,
            // so the caller's object is changed and saved. Any other non-null type throws before
            // the tag is saved, though the not-defined tag may already exist by then.
            if(newSensorSetupData1 != null)
            {
                if(newSensorSetupData1 is CaSensorTag)
                {
                    MyCaSensorTag = (CaSensorTag)newSensorSetupData1;
                }
                else
                {
                    throw new Exception("AddNewSensorToNotDefTag: unkwown newSensorSetupData" + newSensorSetupData1.GetType()?.ToString());
                }
            }

            // Serial, tag and customer are written last, so they override whatever the setup data
            // held; setup data carrying another customer's id is still stored under myCustomer.
            MyCaSensorTag.SerialNo = serialNo;
            MyCaSensorTag.TagId = id;
            MyCaSensorTag.CustomerId = myCustomer.CustomerId;
            // The tag is saved through the base class's save path before it is handed back.
            UpdateToDB();
            sensorTag = MyCaSensorTag;
        }

        /// <summary>
        /// Reads every line of the tag, oldest first, with tracking on the wrapper's context. The
        /// query runs at ToList inside the try, so a database error is caught here, logged as a
        /// warning and reported through exceptionWasThrown with a null result.
        /// </summary>
        List<ILoggerline> GetAllLogLinesTimelyOrdered(out bool exceptionWasThrown)
        {
            exceptionWasThrown = false;
            try
            {
                IEnumerable<CaLogline> probeQuery = eFDbContext.CaLoglines.Where(pll => pll.ProbeId == MyCaSensorTag.SensorTagId).OrderBy(pll => pll.ReceivedTime);
                if (probeQuery != null)
                    return new List<ILoggerline>(probeQuery.ToList());

                return null;
            }
            catch (Exception e)
            {
                exceptionWasThrown = true;
                string tmp = "Warning: Exception when requesting GetAllLogLinesTimelyOrdered using  Ij sensor tag Id: " + MyCaSensorTag.CaSensorTagId.ToString() + ": " + e.ToString();
                MWebLogger.Log(DateTime.UtcNow, LogSeverity.Warning, Helper.System, tmp);
                return null;
            }
        }

        /// <summary>
        /// Returns the lines from nbOfDays before the latest stored line onward, oldest first, and
        /// moves the latest-line reference to the last of them. The window is anchored on the
        /// stored latest line, not the current time: with that line at time T and nbOfDays 7 it
        /// starts at T minus seven days. Without a stored latest line it returns null with
        /// exceptionInSql false.
        /// </summary>
        public List<ILoggerline> GetLoggerlinesTimelyOrderedFromDBAndUpdateMax(int nbOfDays, out bool exceptionInSql)
        {
            List<ILoggerline> loggerlines = null;
            ILoggerline logLine = GetLatestLoggerLine();
            exceptionInSql = false;
            if (logLine != null)
            {
                loggerlines = GetAllLoggerlinesTimelyOrderedFromDB(logLine.ReceivedTime.AddDays(-nbOfDays), true, out exceptionInSql);
                if (!exceptionInSql)
                {
                    if ((loggerlines != null) && (loggerlines.Count > 0))
                    {
                        // The last element is taken as the newest line, which relies on the list
                        // being ordered oldest first. The reference is saved only when the query
                        // succeeded and returned at least one line.
                        MyCaSensorTag.LatestLogLine = loggerlines[loggerlines.Count - 1].ProbeLogLineId;
                        UpdateToDB();
                    }
                }
            }
            return loggerlines;
        }

        /// <summary>
        /// Returns up to nbOfLoggerLines of the newest lines, oldest first;
        /// includeIntensiveMeasurement is not read. With lines at t1 to t5 and a count of 3 the
        /// query yields t5, t4, t3 and the reversal gives t3, t4, t5. A count of 0 gives an empty
        /// list. A database error gives null with exceptionInSql true and is not logged.
        /// </summary>
        public List<ILoggerline> GetLastestLoggerlinesTimelyOrderedFromDBAsNoTracking(int nbOfLoggerLines, bool includeIntensiveMeasurement, out bool exceptionInSql)
        {
            exceptionInSql = false;

            try
            {
                // AsNoTracking keeps the loaded lines out of the wrapper's context, so changes to
                // them are not picked up by its later saves.
                List<CaLogline> loglines = eFDbContext.CaLoglines.Where(pll => pll.ProbeId == MyCaSensorTag.CaSensorTagId).OrderByDescending(q => q.ReceivedTime).Take(nbOfLoggerLines).AsNoTracking().ToList();
                loglines.Reverse();
                return loglines.Cast<ILoggerline>().ToList();
            }
            catch (Exception)
            {
                exceptionInSql = true;
            }

            return null;
        }

        /// <summary>
        /// All time plots of the tag, matched on SensorTagId. There is no error handling, so
        /// database errors reach the caller.
        /// </summary>
        public List<ITimePlot> GetAllTimePlots()
        {
           return eFDbContext.TimePlotForCas.Where(p => p.CaSensorTagId == MyCaSensorTag.SensorTagId).ToList().Cast<ITimePlot>().ToList();
        }

        /// <summary>
        /// Fetches the six calculated-data rows and the alarm row, repairing the tag's references
        /// to them when they are unset or point at no row. All outputs start null and stay null
        /// when no tag is held.
        /// </summary>
        public void GetCalculatedDataForIj(out CalculatedDataForCaSensorTag c0, out CalculatedDataForCaSensorTag c7, out CalculatedDataForCaSensorTag c30,
                                   out CalculatedDataForCaSensorTag cAll,
                                   out CalculatedDataForCaSensorTag cAlarm, out CalculatedDataForCaSensorTag cSetAlarm, out ISensorAlarm probeAlarm)
        {

            // This local context hides the wrapper's field inside the block, so the Find checks
            // below use it, while the methods called from here do not see it.
            using (EFDbContext eFDbContext = new EFDbContext())
            {
                c0 = null;
                c7 = null;
                c30 = null;
                cAll = null;
                cAlarm = null;
                cSetAlarm = null;
                probeAlarm = null;

                if (MyCaSensorTag != null)
                {
                    // Any unset reference leads to a save of the tag and an information log before
                    // the rows are read; the rows are then read whether or not the save supplied
                    // the reference.
                    if (!MyCaSensorTag.CalculatedDataForProbe0Days.HasValue ||
                         !MyCaSensorTag.CalculatedDataForProbe7Days.HasValue ||
                         !MyCaSensorTag.CalculatedDataForProbe30Days.HasValue ||
                         !MyCaSensorTag.CalculatedDataForProbeAll.HasValue ||
                         !MyCaSensorTag.CalculatedDataForProbeAlarm30days.HasValue ||
                          !MyCaSensorTag.CalculatedDataForProbeShowSetAlarms.HasValue ||
                           !MyCaSensorTag.MyProbeAlarmId1.HasValue)
                    {
                        // During UL1 some of the references to calculateddata was missing. Add them here!!
                        UpdateToDB();
                        string tmp = "A Reference to a calculatedDataForProbe was missing for Ca Sensor tag= " + MyCaSensorTag.CaSensorTagId.ToString() + ", " + MyCaSensorTag.SerialNo;
                        MWebLogger.Log(repository, DateTime.UtcNow, LogSeverity.Information, Helper.System, tmp);


                    }
                    GetCalculatedDataFromDb(out c0, out c7, out c30, out cAll, out cAlarm, out cSetAlarm, out probeAlarm);

                    // A null output means a reference is unset or points at a row that no longer
                    // exists. Each reference whose row cannot be found is cleared, turning it into
                    // an unset reference, the case HandleCalculatedDataReference fills with a new
                    // row; the tag is then saved and the rows read once more.
                    if((c0 == null) || (c7 == null) || (c30 == null) || (cAll == null) || (cAlarm == null) || (cSetAlarm == null) || (probeAlarm == null))
                    {
                        string tmp = "Faulty reference stored to  a calculatedDataForProbe or Alarm for CaSensorTagId= " + MyCaSensorTag.CaSensorTagId.ToString() + MyCaSensorTag.SerialNo;
                        MWebLogger.Log(repository, DateTime.UtcNow, LogSeverity.Information, Helper.System, tmp);

                        if (eFDbContext.CalculatedDataForCaSensorTags.Find(MyCaSensorTag.CalculatedDataForProbe0Days) == null)
                            MyCaSensorTag.CalculatedDataForProbe0Days = null;

                        if (eFDbContext.CalculatedDataForCaSensorTags.Find(MyCaSensorTag.CalculatedDataForProbe7Days) == null)
                            MyCaSensorTag.CalculatedDataForProbe7Days = null;

                        if (eFDbContext.CalculatedDataForCaSensorTags.Find(MyCaSensorTag.CalculatedDataForProbe30Days) == null)
                            MyCaSensorTag.CalculatedDataForProbe30Days = null;

                        if (eFDbContext.CalculatedDataForCaSensorTags.Find(MyCaSensorTag.CalculatedDataForProbeAll) == null)
                            MyCaSensorTag.CalculatedDataForProbeAll = null;

                        if (eFDbContext.CalculatedDataForCaSensorTags.Find(MyCaSensorTag.CalculatedDataForProbeAlarm30days) == null)
                            MyCaSensorTag.CalculatedDataForProbeAlarm30days = null;

                        if (eFDbContext.CalculatedDataForCaSensorTags.Find(MyCaSensorTag.CalculatedDataForProbeShowSetAlarms) == null)
                            MyCaSensorTag.CalculatedDataForProbeShowSetAlarms = null;

                        if (eFDbContext.CaSensorTagAlarms.Find(MyCaSensorTag.MyProbeAlarmId1) == null)
                            MyCaSensorTag.MyProbeAlarmId1 = null;

                        UpdateToDB();
                        GetCalculatedDataFromDb(out c0, out c7, out c30, out cAll, out cAlarm, out cSetAlarm, out probeAlarm);

                        // A second failure is only logged; the outputs keep what the last read
                        // returned, so callers must still expect nulls.
                        if ((c0 == null) || (c7 == null) || (c30 == null) || (cAll == null) || (cAlarm == null) || (cSetAlarm == null) || (probeAlarm == null))
                        {
                            tmp = "SERIOUS ERROR: Unsuccessfull attempt to recreate references to a CalculatedDataForCaSensorTags for id = " +
                             MyCaSensorTag.CaSensorTagId.ToString() + ", " + MyCaSensorTag.SerialNo;
                            MWebLogger.Log(repository, DateTime.UtcNow, LogSeverity.Information, Helper.System, tmp);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs GetCalculatedDataForIj and wraps each of the six rows in a
        /// CalculatedDataForCaWrapper bound to the wrapper's context and repository. A wrapper is
        /// built even around a null row; the alarm is passed through unwrapped.
        /// </summary>
        public void GetCalculatedDataForSensor(out ICalculatedDataWrapper c0, out ICalculatedDataWrapper c7, out ICalculatedDataWrapper c30,
                                   out ICalculatedDataWrapper cAll,
                                   out ICalculatedDataWrapper cAlarm, out ICalculatedDataWrapper cSetAlarm, out ISensorAlarm probeAlarm)
        {
            CalculatedDataForCaSensorTag calc0;
            CalculatedDataForCaSensorTag calc7;
            CalculatedDataForCaSensorTag calc30;
            CalculatedDataForCaSensorTag calcAll;
            CalculatedDataForCaSensorTag calcAlarm;
            CalculatedDataForCaSensorTag calcSetAlarm;


            GetCalculatedDataForIj(out calc0, out calc7, out calc30, out calcAll, out calcAlarm, out calcSetAlarm, out probeAlarm);

            c0 = new CalculatedDataForCaWrapper(calc0, eFDbContext, repository);
            c7 = new CalculatedDataForCaWrapper(calc7, eFDbContext, repository);
            c30 = new CalculatedDataForCaWrapper(calc30, eFDbContext, repository);
            cAll = new CalculatedDataForCaWrapper(calcAll, eFDbContext, repository);
            cAlarm = new CalculatedDataForCaWrapper(calcAlarm, eFDbContext, repository);
            cSetAlarm = new CalculatedDataForCaWrapper(calcSetAlarm, eFDbContext, repository);
        }

        /// <summary>
        /// Same lookup and repair steps as GetCalculatedDataForIj, differing only in one log text;
        /// the three-output GetCalculatedDataForSensor calls this one.
        /// </summary>
        public void GetCalculatedDataForCa(out CalculatedDataForCaSensorTag c0, out CalculatedDataForCaSensorTag c7, out CalculatedDataForCaSensorTag c30,
                                   out CalculatedDataForCaSensorTag cAll,
                                   out CalculatedDataForCaSensorTag cAlarm, out CalculatedDataForCaSensorTag cSetAlarm, out ISensorAlarm probeAlarm)
        {
            using (EFDbContext eFDbContext = new EFDbContext())
            {
                c0 = null;
                c7 = null;
                c30 = null;
                cAll = null;
                cAlarm = null;
                cSetAlarm = null;
                probeAlarm = null;

                if (MyCaSensorTag != null)
                {
                    if (!MyCaSensorTag.CalculatedDataForProbe0Days.HasValue ||
                         !MyCaSensorTag.CalculatedDataForProbe7Days.HasValue ||
                         !MyCaSensorTag.CalculatedDataForProbe30Days.HasValue ||
                         !MyCaSensorTag.CalculatedDataForProbeAll.HasValue ||
                         !MyCaSensorTag.CalculatedDataForProbeAlarm30days.HasValue ||
                          !MyCaSensorTag.CalculatedDataForProbeShowSetAlarms.HasValue ||
                           !MyCaSensorTag.MyProbeAlarmId1.HasValue)
                    {
                        // During UL1 some of the references to calculateddata was missing. Add them here!!
                        UpdateToDB();
                        string tmp = "A Reference to a calculatedDataForProbe was missing for Ca Sensor tag= " + MyCaSensorTag.CaSensorTagId.ToString() + ", " + MyCaSensorTag.SerialNo;
                        MWebLogger.Log(repository, DateTime.UtcNow, LogSeverity.Information, Helper.System, tmp);
                        

                    }
                    GetCalculatedDataFromDb(out c0, out c7, out c30, out cAll, out cAlarm, out cSetAlarm, out probeAlarm);

                    if((c0 == null) || (c7 == null) || (c30 == null) || (cAll == null) || (cAlarm == null) || (cSetAlarm == null) || (probeAlarm == null))
                    {
                        string tmp = "Faulty reference stored to  a calculatedDataForProbe or Alarm for TrSensorTagId= " + MyCaSensorTag.CaSensorTagId.ToString() + MyCaSensorTag.SerialNo;
                        MWebLogger.Log(repository, DateTime.UtcNow, LogSeverity.Information, Helper.System, tmp);

                        if (eFDbContext.CalculatedDataForCaSensorTags.Find(MyCaSensorTag.CalculatedDataForProbe0Days) == null)
                            MyCaSensorTag.CalculatedDataForProbe0Days = null;

                        if (eFDbContext.CalculatedDataForCaSensorTags.Find(MyCaSensorTag.CalculatedDataForProbe7Days) == null)
                            MyCaSensorTag.CalculatedDataForProbe7Days = null;

                        if (eFDbContext.CalculatedDataForCaSensorTags.Find(MyCaSensorTag.CalculatedDataForProbe30Days) == null)
                            MyCaSensorTag.CalculatedDataForProbe30Days = null;

                        if (eFDbContext.CalculatedDataForCaSensorTags.Find(MyCaSensorTag.CalculatedDataForProbeAll) == null)
                            MyCaSensorTag.CalculatedDataForProbeAll = null;

                        if (eFDbContext.CalculatedDataForCaSensorTags.Find(MyCaSensorTag.CalculatedDataForProbeAlarm30days) == null)
                            MyCaSensorTag.CalculatedDataForProbeAlarm30days = null;

                        if (eFDbContext.CalculatedDataForCaSensorTags.Find(MyCaSensorTag.CalculatedDataForProbeShowSetAlarms) == null)
                            MyCaSensorTag.CalculatedDataForProbeShowSetAlarms = null;

                        if (eFDbContext.CaSensorTagAlarms.Find(MyCaSensorTag.MyProbeAlarmId1) == null)
                            MyCaSensorTag.MyProbeAlarmId1 = null;

                        UpdateToDB();
                        GetCalculatedDataFromDb(out c0, out c7, out c30, out cAll, out cAlarm, out cSetAlarm, out probeAlarm);

                        if ((c0 == null) || (c7 == null) || (c30 == null) || (cAll == null) || (cAlarm == null) || (cSetAlarm == null) || (probeAlarm == null))
                        {
                            tmp = "SERIOUS ERROR: Unsuccessfull attempt to recreate references to a CalculatedDataForCaSensorTags for id = " +
                             MyCaSensorTag.CaSensorTagId.ToString() + ", " + MyCaSensorTag.SerialNo;
                            MWebLogger.Log(repository, DateTime.UtcNow, LogSeverity.Information, Helper.System, tmp);
                        }
                    }
                }
            }
        }

        public void GetCalculatedDataForSensor(out ICalculatedDataWrapper c0, out ICalculatedDataWrapper cAlarm, out ICalculatedDataWrapper cSetAlarm)
        {
            CalculatedDataForCaSensorTag calc0;
            CalculatedDataForCaSensorTag calcAlarm;
            CalculatedDataForCaSensorTag calcSetAlarm;
            ISensorAlarm sensorAlarm;

            // Only the 0-day, alarm and set-alarm rows are kept; the 7-day, 30-day and all rows
            // and the alarm are discarded, though the repair above still covers all seven
            // references.
            GetCalculatedDataForCa(out calc0,out _, out _, out _, out calcAlarm, out calcSetAlarm, out sensorAlarm);

            c0 = new CalculatedDataForCaWrapper(calc0, eFDbContext, repository);
            cAlarm = new CalculatedDataForCaWrapper(calcAlarm, eFDbContext, repository);
            cSetAlarm = new CalculatedDataForCaWrapper(calcSetAlarm, eFDbContext, repository);
        }

        /// <summary>
        /// Follows the stored first-line reference instead of querying by time, so the answer is
        /// only as current as that reference; a reference to a row that is gone gives null.
        /// </summary>
        public ILoggerline GetFirstLoggerLine()
        {
            if (MyCaSensorTag.FirstLogLine.HasValue)
            {
                return eFDbContext.CaLoglines.Find(MyCaSensorTag.FirstLogLine);
            }
            else
                return null;
        }

        /// <summary>
        /// Same as GetFirstLoggerLine for the stored latest-line reference, which
        /// GetLoggerlinesTimelyOrderedFromDBAndUpdateMax, GetNbOfLoggerlines(int) and AddBillEvent
        /// rely on.
        /// </summary>
        public ILoggerline GetLatestLoggerLine()
        {
            if (MyCaSensorTag.LatestLogLine.HasValue)
            {
                return eFDbContext.CaLoglines.Find(MyCaSensorTag.LatestLogLine);
            }
            else
                return null;
        }

        /// <summary>
        /// Finds the alarm by the tag's reference in the wrapper's context; a reference to a
        /// missing row gives null.
        /// </summary>
        public ISensorAlarm GetProbeAlarmId1()
        {
            CaSensorTagAlarm ijAlarm = eFDbContext.CaSensorTagAlarms.Find(MyCaSensorTag.MyProbeAlarmId1);
            return ijAlarm;
        }

        /// <summary>
        /// Saves changes to an alarm that already exists. An id of 0 means it was never stored, so
        /// it is refused with an exception. The cast requires a CaSensorTagAlarm and throws
        /// InvalidCastException for other alarm types.
        /// </summary>
        public void StoreProbeAlarmId1(ISensorAlarm pa)
        {
            if (pa.SensorAlarmId == 0)
                throw new Exception("StoreProbeAlarmId1(ISensorAlarm pa): pa.SensorAlarmId == 0)");

            eFDbContext.Modified((CaSensorTagAlarm)pa);
            eFDbContext.SaveChanges();
        }

        /// <summary>
        /// Recomputes the first-line reference from the earliest line by time and saves it; when
        /// the tag has no lines the reference is cleared. On a database error the reference is left
        /// as it was and an error bit is set.
        /// </summary>
        public ILoggerline UpdateFirstLoggerlineFromDB(out bool exceptionInSql)
        {
            CaLogline logline = (CaLogline)GetFirstLoggerline(out exceptionInSql);
            if (!exceptionInSql)
            {
                if (logline != null)
                {
                    MyCaSensorTag.FirstLogLine = logline.ProbeLogLineId;
                }
                else
                {
                    MyCaSensorTag.FirstLogLine = null;
                }
                UpdateToDB();
            }
            else
            {
                // Store information about an error. 
                SetAndStoreBitInDetectedSQLErrors(ErrorContants.ErrUpdateFirstLoggerlineFromDB);
                // The store of the updated information to database is done by the caller.
            }
            return logline;
        }

        /// <summary>
        /// Same as UpdateFirstLoggerlineFromDB for the latest line, found as the line with the
        /// greatest ReceivedTime.
        /// </summary>
        public ILoggerline UpdateLastLoggerLineFromDB(out bool exceptionInSql)
        {
            CaLogline logline = (CaLogline)GetLastLoggerline(out exceptionInSql);
            if (!exceptionInSql)
            {
                if (logline != null)
                {
                    MyCaSensorTag.LatestLogLine = logline.ProbeLogLineId;
                }
                else
                {
                    MyCaSensorTag.LatestLogLine = null;
                }
                UpdateToDB();
            }
            else
            {
                // Store information about an error. 
                SetAndStoreBitInDetectedSQLErrors(ErrorContants.ErrUpdateLastLoggerLineFromDB);
                // The store of the updated information to database is done by the caller.
            }

            return logline;
        }
        /// <summary>
        /// Copies the wrapper's tag onto a copy freshly loaded in a short-lived context and saves
        /// that, so the wrapper's own context takes no part in this save. A tag id with no row is
        /// logged as an error and nothing is written.
        /// </summary>
        protected override void HandleSensorTagDataUpdate()
        {
            using (EFDbContext eFDbContext = new EFDbContext())
            {
                int caSensorTagId = MyCaSensorTag.CaSensorTagId;
                // The new context tracks nothing yet, so Find always queries the database here.
                CaSensorTag caSensorTag = eFDbContext.CaSensorTags.Find(caSensorTagId);
                if (caSensorTag != null)
                {
                    caSensorTag.Set(MyCaSensorTag, false, false); // NEW SEP 2018
                    eFDbContext.Modified(caSensorTag);
                    eFDbContext.SaveChanges();
                }
                else
                {
                    string tmp = "ERROR: A Ca sensor tag cannot be fetched from DB: '" + MyCaSensorTag.CaSensorTagId.ToString() + "', sn = '" +
                        MyCaSensorTag.SerialNo + "'";
                    MWebLogger.Log(repository, DateTime.UtcNow, LogSeverity.Error, Helper.System, tmp);
                }
            }
        }

        /// <summary>
        /// No certificate data exists for this sensor type, so only a console line is written.
        /// </summary>
        protected override void HandleCertificateDataUpdate()
        {
            Console.WriteLine("HandleCertificateDataUpdate");
        }

        /// <summary>
        /// Inserts the tag when it was never saved, or swaps in a freshly loaded copy, and reports
        /// through probeIsNew whether it inserted; certificateIsNew is always false.
        /// </summary>
        protected override void HandleNewSensorTagOrCertificate(out bool probeIsNew, out bool certificateIsNew)
        {
            using (EFDbContext eFDbContext = new EFDbContext())
            {
            
                probeIsNew = false;
                certificateIsNew = false;

                try
                {
                    // An id of 0 marks an unsaved tag; after the insert, Reload rereads the row so
                    // values set by the database show on the object.
                    if (MyCaSensorTag.CaSensorTagId == 0)
                    {
                        probeIsNew = true;

                        eFDbContext.CaSensorTags.Add(MyCaSensorTag);
                        eFDbContext.SaveChanges();

                        eFDbContext.Entry(MyCaSensorTag).Reload();
                    }
                    else
                    {
                        // For a saved tag, MyCaSensorTag is replaced by the copy from this context
                        // and reread, so unsaved changes held on the previous object no longer
                        // show through the wrapper.
                        MyCaSensorTag = eFDbContext.CaSensorTags.Find(MyCaSensorTag.CaSensorTagId);
                        eFDbContext.Entry(MyCaSensorTag).Reload();
                    }
                }
                catch (System.Data.Entity.Validation.DbEntityValidationException e)
                {
                    // Validation failures are rethrown with all messages joined by semicolons, two
                    // messages a and b giving "a; b", appended to the original message, and with
                    // the original error list kept.
                    IEnumerable<string> messages = e.EntityValidationErrors
                                                 .SelectMany(x => x.ValidationErrors)
                                                 .Select(x => x.ErrorMessage);

                    var jointMessages = string.Join("; ", messages);
                    throw new System.Data.Entity.Validation.DbEntityValidationException(e.Message + "SensorTag: The validation errors are: " + jointMessages, e.EntityValidationErrors);
                }
            }
        }

        /// <summary>
        /// Inserts or updates one calculated-data row in its own context. Unlike
        /// AddCalculatedDataForSensor, the update copies only the fields listed below one by one,
        /// so any other column of the stored row keeps its value.
        /// </summary>
        void AddCalculatedDataForCaSensorTag(CalculatedDataForCaSensorTag cal)
        {
            using (EFDbContext eFDbContext = new EFDbContext())
            {
                if (cal != null)
                {
                    if (cal.CalculatedDataForCaSensorTagId == 0)
                    {
                        eFDbContext.CalculatedDataForCaSensorTags.Add(cal);
                        eFDbContext.SaveChanges();
                    }
                    else
                    {
                        // Same key handling as in AddCalculatedDataForSensor: the caller's object
                        // loses its key before the lookup, and a missing row means nothing is
                        // saved.
                        int id = cal.CalculatedDataForCaSensorTagId;
                        cal.CalculatedDataForCaSensorTagId = 0;

                        CalculatedDataForCaSensorTag c = eFDbContext.CalculatedDataForCaSensorTags.Find(id);
                        if (c != null)
                        {
                            c.Edc = cal.Edc;
                            c.Edc1 = cal.Edc1;
                            c.EirFree = cal.EirFree;
                            c.EirFree1 = cal.EirFree1;
                            c.Iac = cal.Iac;
                            c.Idc = cal.Idc;
                            c.Jac = cal.Jac;
                            c.Jdc = cal.Jdc;
                            c.Jdc1 = cal.Jdc1;
                            c.Rc = cal.Rc;
                            c.Rr = cal.Rr;
                            c.Rs = cal.Rs;
                            c.Thickness = cal.Thickness;
                            c.Uac = cal.Uac;
                            c.Vcorr = cal.Vcorr;
                            c.LatestAsDateTime = cal.LatestAsDateTime;
                            c.EdcDate = cal.EdcDate;
                            c.EirFreeDate = cal.EirFreeDate;
                            c.IacDate = cal.IacDate;
                            c.IdcDate = cal.IdcDate;
                            c.JacDate = cal.JacDate;
                            c.JdcDate = cal.JdcDate;
                            c.RcDate = cal.RcDate;
                            c.RrDate = cal.RrDate;
                            c.RsDate = cal.RsDate;
                            c.ThicknessDate = cal.ThicknessDate;
                            c.UacDate = cal.UacDate;
                            c.VcorrDate = cal.VcorrDate;
                            c.Eoff = cal.Eoff;
                            c.EoffDate = cal.EoffDate;
                            c.TooManyLogLines = cal.TooManyLogLines;
                            eFDbContext.SaveChanges();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Creates a calculated-data row for each of the six references the tag lacks, and an alarm
        /// row when it has none, then saves the references and makes the result the wrapper's tag.
        /// References that hold a value are kept even when their row is gone;
        /// GetCalculatedDataForIj clears those first.
        /// </summary>
        protected override void HandleCalculatedDataReference()
        {
            using (EFDbContext eFDbContext = new EFDbContext())
            {
                // The tag is found by SensorTagId and reloaded, so the checks below see the stored
                // references, not the wrapper's in-memory ones.
                int caSensorTagId = MyCaSensorTag.SensorTagId;
                CaSensorTag caSensorTag = eFDbContext.CaSensorTags.Find(caSensorTagId);

                eFDbContext.Entry(caSensorTag).Reload();

                if (!caSensorTag.CalculatedDataForProbe0Days.HasValue)
                {
                    CalculatedDataForCaSensorTag newCalculatedDataForIj = new CalculatedDataForCaSensorTag()
                    {
                        CaSensorTagId = caSensorTag.CaSensorTagId
                    };
                    // AddCalculatedDataForCaSensorTag saves the new row in its own context before
                    // returning, and the key is read from the object only after that save.
                    AddCalculatedDataForCaSensorTag(newCalculatedDataForIj);

                    caSensorTag.CalculatedDataForProbe0Days = newCalculatedDataForIj.CalculatedDataForCaSensorTagId;
                }

                if (!caSensorTag.CalculatedDataForProbe7Days.HasValue)
                {
                    CalculatedDataForCaSensorTag newCalculatedDataForIj = new CalculatedDataForCaSensorTag()
                    {
                        CaSensorTagId = caSensorTag.CaSensorTagId
                    };
                    AddCalculatedDataForCaSensorTag(newCalculatedDataForIj);

                    caSensorTag.CalculatedDataForProbe7Days = newCalculatedDataForIj.CalculatedDataForCaSensorTagId;
                }

                if (!caSensorTag.CalculatedDataForProbe30Days.HasValue)
                {
                    CalculatedDataForCaSensorTag newCalculatedDataForIj = new CalculatedDataForCaSensorTag()
                    {
                        CaSensorTagId = caSensorTag.CaSensorTagId
                    };
                    AddCalculatedDataForCaSensorTag(newCalculatedDataForIj);

                    caSensorTag.CalculatedDataForProbe30Days = newCalculatedDataForIj.CalculatedDataForCaSensorTagId;
                }

                if (!caSensorTag.CalculatedDataForProbeAll.HasValue)
                {
                    CalculatedDataForCaSensorTag newCalculatedDataForIj = new CalculatedDataForCaSensorTag()
                    {
                        CaSensorTagId = caSensorTag.CaSensorTagId
                    };
                    AddCalculatedDataForCaSensorTag(newCalculatedDataForIj);

                    caSensorTag.CalculatedDataForProbeAll = newCalculatedDataForIj.CalculatedDataForCaSensorTagId;
                }

                if (!caSensorTag.CalculatedDataForProbeAlarm30days.HasValue)
                {
                    CalculatedDataForCaSensorTag newCalculatedDataForIj = new CalculatedDataForCaSensorTag()
                    {
                        CaSensorTagId = caSensorTag.CaSensorTagId
                    };
                    AddCalculatedDataForCaSensorTag(newCalculatedDataForIj);

                    caSensorTag.CalculatedDataForProbeAlarm30days = newCalculatedDataForIj.CalculatedDataForCaSensorTagId;
                }

                if (!caSensorTag.CalculatedDataForProbeShowSetAlarms.HasValue)
                {
                    CalculatedDataForCaSensorTag newCalculatedDataForIj = new CalculatedDataForCaSensorTag()
                    {
                        CaSensorTagId = caSensorTag.CaSensorTagId
                    };
                    AddCalculatedDataForCaSensorTag(newCalculatedDataForIj);

                    caSensorTag.CalculatedDataForProbeShowSetAlarms = newCalculatedDataForIj.CalculatedDataForCaSensorTagId;
                }

                // The alarm row is added and saved through this context, then looked up again by
                // tag id; the first alarm found for the tag becomes the reference, and when none
                // is found the reference stays unset.
                if (!caSensorTag.MyProbeAlarmId1.HasValue)
                {
                    CaSensorTagAlarm newAlarm = new CaSensorTagAlarm()
                    {
                        CaSensorTagId = caSensorTag.CaSensorTagId
                    };
                    eFDbContext.CaSensorTagAlarms.Add(newAlarm);
                    eFDbContext.SaveChanges();

                    newAlarm = eFDbContext.CaSensorTagAlarms.Where(p => p.CaSensorTagId == caSensorTag.SensorTagId).FirstOrDefault();
                    if (newAlarm != null)
                    {
                        caSensorTag.MyProbeAlarmId1 = newAlarm.CaSensorTagAlarmId;
                    }
                }
                // One save writes every reference set above; the reload and assignment then hand
                // the stored state to the wrapper.
                eFDbContext.SaveChanges();
                eFDbContext.Entry(caSensorTag).Reload();
                MyCaSensorTag = caSensorTag;
            }
        }

        #region LOGGERLINES HANDLING 




        #endregion
        #region PRIVATE CLASSES
        #endregion
        #endregion

        #region ISensorTagAndLoglinesAccess

        /// <summary>
        /// Passes straight to UpdateToDBCommon in the base class; several methods here call it
        /// right after changing references or flags on the tag.
        /// </summary>
        public override void UpdateToDB()
        {
            UpdateToDBCommon();
        }
        #endregion

        #region SensorTagAndRefrencesWrapper

        /// <summary>
        /// Swaps in the tag as the wrapper's context holds it. Find returns the instance the
        /// context already tracks when there is one, and then no values are reread from the
        /// database.
        /// </summary>
        public void Reload()
        {
            MyCaSensorTag = eFDbContext.CaSensorTags.Find(MyCaSensorTag.CaSensorTagId);
        }

        /// <summary>
        /// Deletes one line, marks the tag for recalculation and sends a DeleteRaw message for the
        /// tag to the broker. The deletion and the mark are both saved before the message goes out.
        /// customerId, userName and userID are not read.
        /// </summary>
        public void DeleteLoggerLine(IMsgBrokerStoredConfig msgBrokerStoredConfig, int loggerLineID, int customerId, string userName, Guid? userID)
        {
            CaLogline currentLogLine = eFDbContext.CaLoglines.Find(loggerLineID);

            eFDbContext.CaLoglines.Remove(currentLogLine);
            eFDbContext.SaveChanges();

            DataAndSensorBrokerMsg dataAndSensorBrokerMsg = new DataAndSensorBrokerMsg ();
            dataAndSensorBrokerMsg.MySensorTagType = SensorTagType.Ca;
            dataAndSensorBrokerMsg.TypeOfData = TypeOfDataInBrokerMsg.DeleteRaw;
            dataAndSensorBrokerMsg.SensorTagId = MyCaSensorTag.CaSensorTagId;

            // The processing state is saved through the wrapper's context with Modified and
            // SaveChanges, not through UpdateToDB.
            MyCaSensorTag.MyProcessingState = SensorTagProcessingState.CalculationRequested;
            eFDbContext.Modified(MyCaSensorTag);
            eFDbContext.SaveChanges();

            MsgBrokerSender sender = new MsgBrokerSender(msgBrokerStoredConfig.MySelectedMessageBrokerTech, "TrRawData", msgBrokerStoredConfig.AzureBusQueueNameTr, msgBrokerStoredConfig.AzureBusConnectionString);
            byte[] dataAndSensorBrokerMsgAsByteArray = Helpers.ObjectToByteHandler<DataAndSensorBrokerMsg>.ObjectToByteArray(dataAndSensorBrokerMsg);
            string extraInfo = string.Format($"Selected Msg Broker sender forwards sensorTagType = '{dataAndSensorBrokerMsg.MySensorTagType}' with sensor tag id = '{dataAndSensorBrokerMsg.SensorTagId}'");
            string errStr = sender.ForwardReceivedMsg(dataAndSensorBrokerMsgAsByteArray, extraInfo, "RawDataFileHandler", LogSeverity.Warning);

            // A non-null result from ForwardReceivedMsg is logged as a warning and nothing is
            // thrown, so the deletion and the mark stay saved even when sending fails.
            if (errStr != null) 
            {
                MWebLogger.Log(repository, DateTime.UtcNow, LogSeverity.Warning, Helper.System,errStr);
            }
        }

        /// <summary>
        /// Finds a line by id without checking that it belongs to this tag; null when the id has no
        /// row.
        /// </summary>
        public ILoggerline GetLoggerLine(int loggerLineId)
        {
            CaLogline loggerLine = eFDbContext.CaLoglines.Find(loggerLineId);
            return loggerLine;
        }

        /// <summary>
        /// noErrorOcurred is always true; a database error is not caught and reaches the caller.
        /// </summary>
        public int GetNbOfLoggerlines(out bool noErrorOcurred)
        {
            noErrorOcurred = true;
            int tmp = eFDbContext.CaLoglines.Where(p => p.ProbeId == MyCaSensorTag.SensorTagId).Count();
            return tmp;
        }

        /// <summary>
        /// Counts lines received at or after dateTimeFromDate, with no upper bound.
        /// </summary>
        public int GetNbOfLoggerlines(DateTime dateTimeFromDate)
        {
            int nb = eFDbContext.CaLoglines.Where(p => p.ProbeId == MyCaSensorTag.SensorTagId && p.ReceivedTime >= dateTimeFromDate).Count();
            return nb;
        }

        /// <summary>
        /// Counts lines in the nbOfDays up to the latest stored line: with that line at time T and
        /// nbOfDays 30 it counts lines at or after T minus 30 days, the latest line included. With
        /// no stored latest line it returns 0.
        /// </summary>
        public int GetNbOfLoggerlines(int nbOfDays)
        {
            DateTime dateTime;
            int nb = 0;

            ILoggerline logLine = GetLatestLoggerLine();
            if (logLine != null)
            {
                dateTime = logLine.ReceivedTime.AddDays(-nbOfDays);
                nb = eFDbContext.CaLoglines.Where(p => p.ProbeId == MyCaSensorTag.CaSensorTagId && p.ReceivedTime >= dateTime).Count();
            }
            return nb;
        }

        /// <summary>
        /// Fixed answers for this sensor type: the ACD download is not offered, the ACE download
        /// is.
        /// </summary>
        public bool DownloadOfAcdFileOptionIsRelevant()
        {
            return false;
        }

        public bool DownloadOfAceFileOptionIsRelevant()
        {
            return true;
        }

        // The sensor tag is marked so that the calculatedData will be updated on next UpdateSensorTagDataAndCreateEvtHistory
        public void SetSensorTagMissToUpdateCalculatedData(FileTypeForRecalculation fileType, bool modifyFileType)
        {
            if (MyCaSensorTag != null)
            {
                MyCaSensorTag.MissToUpdateCalculatedData = true;

                // When modifyFileType is false the file type already on the tag is kept; either
                // way the flag is saved at once through UpdateToDB. Without a tag nothing happens.
                if (modifyFileType)
                {
                    MyCaSensorTag.MyfileTypeForRecalculation = fileType;
                }

                UpdateToDB();
            }
        }

        // The sensor tag is marked so that the calculatedData will be not be updated on next UpdateSensorTagDataAndCreateEvtHistory
        public void SetSensorTagMiss_Not_ToUpdateCalculatedData()
        {
            if (MyCaSensorTag != null)
            {
                MyCaSensorTag.MissToUpdateCalculatedData = false;
                UpdateToDB();
            }
        }

        /// <summary>
        /// Removes one calculated-data row through a short-lived context; an id with no row is
        /// ignored.
        /// </summary>
        protected override void DelCalculatedDataForSensorTag(int calculatedDataForSensorTagId)
        {
            using (EFDbContext eFDbContext = new EFDbContext())
            {
                CalculatedDataForCaSensorTag cal = eFDbContext.CalculatedDataForCaSensorTags.Find(calculatedDataForSensorTagId);
                if (cal != null)
                {
                    eFDbContext.CalculatedDataForCaSensorTags.Remove(cal);
                    eFDbContext.SaveChanges();
                }
            }
        }

        /// <summary>
        /// Deletes the tag's lines, then its calculated data, then the tag, and clears
        /// MyCaSensorTag. The lines are saved as deleted before the rest is removed, so a later
        /// failure leaves them gone; the error is logged as a warning, not rethrown, and
        /// MyCaSensorTag keeps the tag.
        /// </summary>
        public void DeleteSensorTag()
        {
            try
            {
                // RemoveRange enumerates the query, so every line of the tag is loaded into the
                // wrapper's context before being marked deleted.
                IQueryable<CaLogline> lineToRemove = eFDbContext.CaLoglines.Where(lcsline => lcsline.ProbeId == MyCaSensorTag.SensorTagId);

                eFDbContext.CaLoglines.RemoveRange(lineToRemove);

                eFDbContext.SaveChanges();
                DeleteCalculatedDataEntryInDB();

                eFDbContext.CaSensorTags.Remove(eFDbContext.CaSensorTags.Find(MyCaSensorTag.CaSensorTagId));

                eFDbContext.SaveChanges();
                // From here IsValid is false, and methods that dereference the tag throw.
                MyCaSensorTag = null;
            }
            catch (Exception e)
            {
                string tmp = "Delete a sensor sensor tag went wrong: " + e.ToString();
                MWebLogger.Log(DateTime.UtcNow, LogSeverity.Warning, Helper.System, tmp);
            }
        }

        public void UpdateCertificateObjectAndCreateEvtHistory(ISensorTagCertificate certificateObject, bool alsoUpdateWhenFixedValues)
        {
            // not used
        }

        /// <summary>
        /// Finds another tag of the same customer with the same serial number, excluding the
        /// current tag by id; null when there is none. With several such tags, the first one the
        /// query returns is given.
        /// </summary>
        public ISensorTag GetSensorTagWithSameSerialNb()
        {
            using (EFDbContext eFDbContext = new EFDbContext())
            {
                IEnumerable<CaSensorTag> sensors = eFDbContext.CaSensorTags.Where(sen => MyCaSensorTag.SerialNo == sen.SerialNo && sen.CustomerId == MyCaSensorTag.CustomerId);
                foreach (CaSensorTag sensor in sensors)
                {
                    if (sensor.SensorTagId != MyCaSensorTag.SensorTagId)
                    {
                        return sensor;
                    }
                }
                return null;
            }
        
        }

        // Same as FindOrAddSensor_And_UpdateCertificate in the base class, but without any trace parameter
        public ISensorTag FindOrAddSensor_And_UpdateCertificate(Customer myCustomer, string probeSerialnumber, object sensorTagObj, object certificateObj)
        {
            // A null or empty serial becomes Helper.NoName and any other is trimmed: "  AB12 "
            // becomes "AB12", while "   " becomes the empty string rather than NoName, because the
            // length test runs before trimming.
            if (probeSerialnumber == null || (probeSerialnumber != null && probeSerialnumber.Length == 0))
            {
                probeSerialnumber = Helper.NoName;
            }
            else
            {
                probeSerialnumber = probeSerialnumber.Trim();
            }

            CaSensorTag caSensorTag;
            caSensorTag = eFDbContext.CaSensorTags.Where(p => p.CustomerId == myCustomer.CustomerId && p.SerialNo == probeSerialnumber).FirstOrDefault();

            // An unknown serial creates a new tag under the not-defined tag with sensorTagObj as
            // setup data, so that object must be a CaSensorTag or null; certificateObj is passed
            // along but not read there.
            if (caSensorTag == null)
            {
                ISensorTag sensorTag;
                AddNewSensorToNotDefTag(out sensorTag, myCustomer, probeSerialnumber, null, sensorTagObj, certificateObj);
                caSensorTag = (CaSensorTag)sensorTag;

                MyCaSensorTag = caSensorTag;
            }
            else
            {
                MyCaSensorTag = caSensorTag;
                // This call has an empty body, so for an existing tag sensorTagObj and
                // certificateObj change nothing.
                UpdateCertificateAndSensorDataForExistingSensor(sensorTagObj, certificateObj);
            }
          
            return MyCaSensorTag;
        }

        // Do not need to set an event for the history yet.
        public void UpdateCertificateAndSensorDataForExistingSensor(object newSensorTag, object newCertificate)
        {
        }

        protected override string StoreAllDataOneByOne(List<ILoggerline> loggerlines, DateTime dateTimeStart)
        {
            string tmp = null;
            // This replaces the shared context field for the loop. The temporary context is
            // disposed at the end and the previous context is put back.
            var previousContext = eFDbContext;
            eFDbContext = new EFDbContext();
            eFDbContext.DisableAutoDetect();

            int counter = 0;
            List<CaLogline> LogCaLines = loggerlines.Cast<CaLogline>().ToList();   // Due to exception!
            foreach (CaLogline elem in LogCaLines)
            {
                counter++;

                // The context is renewed after a failed fifth-line save too, so the final save
                // then has nothing pending. A failure on any other line stops the loop with the
                // earlier unsaved lines still pending, and the final save writes them.
                if (counter % 5 == 0)
                {
                    tmp = AddOrUpdateLogLine(false, elem, true); // Saving of changes in each n'th. round in for-loop!!

                    eFDbContext.Dispose();
                    eFDbContext = new EFDbContext();
                    eFDbContext.DisableAutoDetect();
                    if (tmp != null)
                        break;  // Serious error occured and the for-loop is canceled!!
                    continue;
                }
                tmp = AddOrUpdateLogLine(false, elem, false);
                if (tmp != null)
                {
                    break; // Serious error occured and the for-loop is canceled!!
                }
            }
            // hvis man har kommet hit uten exceptions --> lagre resten!!

            eFDbContext.SaveChanges();

            if (tmp != null)
            {
                MWebLogger.Log(Repository.UniqueInstance, DateTime.UtcNow, LogSeverity.Error, "DatabaseHandler: ", tmp);
            }
            // The temporary context is disposed and the wrapper's own context put back before the
            // report, so later calls use the shared context again.
            eFDbContext.Dispose();
            eFDbContext = previousContext;

            TimeSpan ts = DateTime.UtcNow - dateTimeStart;
            // The report reads the first line, so the list must hold at least one; an empty list
            // throws here after the context has been put back.
            string information = "Data stored using addRangeIsPossible == FALSE, Ij sensor id id = " + LogCaLines[0].ProbeId.ToString() +
                ", nb of lines: " + LogCaLines.Count().ToString() + ", used time (sec) = " + ts.TotalSeconds.ToString();
            MWebLogger.Log(Repository.UniqueInstance, DateTime.UtcNow, LogSeverity.Information, Helper.System, information);

            return tmp;
        }

        /// <summary>
        /// Stores all lines with one AddRange and one SaveChanges in a short-lived context, which
        /// Entity Framework runs as a single transaction, so either all lines are stored or none.
        /// Any exception is logged as an error and gives false; an empty list also ends there,
        /// since the report reads the first line.
        /// </summary>
        protected override bool StoreAllDataInRange(List<ILoggerline> loggerlines, DateTime dateTimeStart)
        {
            bool status = true;
            List<CaLogline> logCaLines = loggerlines.Cast<CaLogline>().ToList();

            try
            {
                using (EFDbContext eFDbContext = new EFDbContext())
                {
                    eFDbContext.CaLoglines.AddRange(logCaLines);
                    eFDbContext.SaveChanges();
                }

                TimeSpan ts = DateTime.UtcNow - dateTimeStart;

                string information = "Data stored using addRangeIsPossible == TRUE, Ca sensor id = " + logCaLines[0].ProbeId.ToString() +
                    ", nb of lines: " + logCaLines.Count().ToString() + ", used time (sec) = " + ts.TotalSeconds.ToString();

                MWebLogger.Log(Repository.UniqueInstance, DateTime.UtcNow, LogSeverity.Information, Helper.System, information);
            }
            catch (Exception e)
            {
                string tmp = "SERIOUS Error: Storing 'Range' failed, nb of data = " + logCaLines.Count().ToString() + ",  Exception: = " + e?.ToString();
                MWebLogger.Log(Repository.UniqueInstance, DateTime.UtcNow, LogSeverity.Error, Helper.System, tmp);
                status = false;
            }

            return status;
        }


        public string  StoreLoggerlines(List<ILoggerline> loglines, bool mightContainMilliSeconds, out bool cannotBeProceeded)
        {
            return StoreLoggerlinesCommon(loglines, mightContainMilliSeconds, out cannotBeProceeded);
        }

        /// <summary>
        /// Inserts a line, or updates the stored line with the same ReceivedTime and ProbeId,
        /// retrying up to five times on update errors; returns null on success and an error text
        /// otherwise. mightContainMilliSeconds is not read. With saveChgs false a new line is only
        /// added to the context, to be written by a later save, while an update is always saved at
        /// once.
        /// </summary>
        public string AddOrUpdateLogLine(bool mightContainMilliSeconds, ILoggerline loggerline, bool saveChgs)
        {
            string errorInformation = null;

            // The existence check runs before the retry loop and again on each retry.
            CaLogline currentLogLine = eFDbContext.CaLoglines.Where(p => p.ReceivedTime == loggerline.ReceivedTime && p.ProbeId == loggerline.ProbeId).FirstOrDefault();

            bool storeOk = false;
            int loopMaxNumberOfRetries = 5;
            int i;
            for (i = 0; i < loopMaxNumberOfRetries; i++)
            {
                // Each attempt runs in its own TransactionScope; leaving the block without
                // Complete rolls back what that attempt wrote.
                using (TransactionScope scope = new TransactionScope())
                {
                    try
                    {
                        // A retry looks the line up again, as another writer may have stored it.
                        if (i > 0)
                            currentLogLine = eFDbContext.CaLoglines.Where(p => p.ReceivedTime == loggerline.ReceivedTime && p.ProbeId == loggerline.ProbeId).FirstOrDefault();
                        if (currentLogLine == null)
                        {
                            eFDbContext.CaLoglines.Add((CaLogline)loggerline);
                            if (saveChgs)
                            {
                                eFDbContext.SaveChanges();
                            }
                        }
                        else
                        {
                            // EnableAutoDetect and DisableAutoDetect bracket the update so the
                            // context is left as StoreAllDataOneByOne set it up; when the save
                            // throws, DisableAutoDetect is skipped.
                            eFDbContext.EnableAutoDetect();
                            currentLogLine = eFDbContext.CaLoglines.Where(p => p.ReceivedTime == loggerline.ReceivedTime && p.ProbeId == loggerline.ProbeId).FirstOrDefault();

                            currentLogLine.Set(loggerline);
                            eFDbContext.Modified(currentLogLine);
                            eFDbContext.SaveChanges();
                            eFDbContext.DisableAutoDetect();
                        }

                        scope.Complete();
                        storeOk = true;
                        break;
                    }
                    catch (Exception e1)  // The below one is not caught by VS at debugging time: OptimisticConcurrencyException  // Updating entity concurrency caused exception!!---> Retry!
                    {
                        // The test compares exact types, so only UpdateException and
                        // DbUpdateException themselves are retried; a subclass such as
                        // DbUpdateConcurrencyException counts as unknown and stops the loop.
                        if ((e1.GetType() == typeof(System.Data.Entity.Core.UpdateException)) || (e1.GetType() == typeof(System.Data.Entity.Infrastructure.DbUpdateException)))
                        {
                            // A line that was being inserted is removed from the context before
                            // the retry, which for an added entity detaches it, so the next
                            // attempt does not add it twice.
                            if (currentLogLine == null)
                                eFDbContext.CaLoglines.Remove((CaLogline)loggerline);
                            continue;
                        }
                        else  // Unknown exception. Stop now!
                        {
                            string tmp = "SERIOUS ERROR: COULD NOT STORE DATA: " + e1.ToString();
                            MWebLogger.Log(Repository.UniqueInstance, DateTime.UtcNow, LogSeverity.Error, Helper.System, tmp);
                            break;
                        }
                    }
                }
            }

            // i counts failed attempts before the loop ended: success on the third try leaves i at
            // 2 and logs two retries, and five retried failures leave it at 5. An unknown error on
            // the first try leaves i at 0, so only the error below is logged.
            if (i > 0)
            {
                string tmp = "WARNING: Number of needed Retries (" + i.ToString() + "),  ";
                MWebLogger.Log(Repository.UniqueInstance, DateTime.UtcNow, LogSeverity.Warning, Helper.System, tmp);
            }
            // storeOk stays false both after five retried failures and after an unknown error; in
            // both cases the message names the retry limit.
            if (!storeOk)
            {
                string tmp = "SERIOUS ERROR: save operations could not be done in: " + loopMaxNumberOfRetries.ToString() + " attempts";
                MWebLogger.Log(Repository.UniqueInstance, DateTime.UtcNow, LogSeverity.Error, Helper.System, tmp);
                System.Console.WriteLine("The operation could not be completed in " + loopMaxNumberOfRetries.ToString() + " tries.");
                errorInformation = tmp;
            }
            return errorInformation;
        }


        /// <summary>
        /// Every line of the tag, oldest first and without tracking; includeIntensiveMeasurement is
        /// not read. A database error is logged as a warning and gives null with the flag set.
        /// </summary>
        protected override List<ILoggerline> GetAllLogLinesTimelyOrderedAsNoTracking(bool includeIntensiveMeasurement, out bool exceptionWasThrown)
        {
            exceptionWasThrown = false;
            try
            {
                return eFDbContext.CaLoglines.Where(pll => pll.ProbeId == MyCaSensorTag.CaSensorTagId).OrderBy(q => q.ReceivedTime).AsNoTracking().ToList().Cast<ILoggerline>().ToList();
            }
            catch (Exception e)
            {
                exceptionWasThrown = true;
                string tmp = "Warning: Exception when requesting GetAllLogLinesTimelyOrdered using Ca sensor tag id: " + MyCaSensorTag.CaSensorTagId.ToString() + ": " + e.ToString();
                MWebLogger.Log(DateTime.UtcNow, LogSeverity.Warning, Helper.System, tmp);
                return null;
            }
        }

        /// <summary>
        /// Lines from firstDateTime to lastDateTime, both ends included, oldest first and without
        /// tracking; additionalProbe and includeIntensiveMeasurement are not read.
        /// </summary>
        protected override List<ILoggerline> GetAllLogLinesTimelyOrderedAsNoTracking(bool additionalProbe, DateTime firstDateTime, DateTime lastDateTime, bool includeIntensiveMeasurement, out bool exceptionWasThrown)
        {
            exceptionWasThrown = false;
            try
            {
                return eFDbContext.CaLoglines.Where(pll => pll.ProbeId == MyCaSensorTag.CaSensorTagId && pll.ReceivedTime >= firstDateTime && pll.ReceivedTime <= lastDateTime).OrderBy(q => q.ReceivedTime).AsNoTracking().ToList().Cast<ILoggerline>().ToList();
            }
            catch (Exception e)
            {
                exceptionWasThrown = true;
                string tmp = "Warning: Exception when requesting GetAllLogLinesTimelyOrdered using sensor tag id : " + MyCaSensorTag.CaSensorTagId.ToString() + ": " + e.ToString();
                MWebLogger.Log(Repository.UniqueInstance, DateTime.UtcNow, LogSeverity.Warning, Helper.System, tmp);
                return null;
            }
        }

        /// <summary>
        /// Sets the reference in memory only; it reaches the database with the next save of the
        /// tag.
        /// </summary>
        protected override void SetFirstLoggerlineReference(int loggerlineId)
        {
            MyCaSensorTag.FirstLogLine = loggerlineId;
        }

        /// <summary>
        /// Same as SetFirstLoggerlineReference for the latest line.
        /// </summary>
        protected override void SetLastLoggerlineReference(int loggerlineId)
        {
            MyCaSensorTag.LatestLogLine = loggerlineId;
        }

        /// <summary>
        /// The earliest line by ReceivedTime, queried fresh instead of taken from the stored
        /// reference. No lines gives null with the flag false; a logged database error gives null
        /// with the flag true.
        /// </summary>
        protected override ILoggerline GetFirstLoggerline(out bool exceptionWasThrown)
        {
            exceptionWasThrown = false;
            try
            {
                return eFDbContext.CaLoglines.Where(p => p.ProbeId == MyCaSensorTag.CaSensorTagId).OrderBy(p => p.ReceivedTime).FirstOrDefault();
            }
            catch (Exception e)
            {
                string tmp = "Warning: Exception when requesting GetFirstProbelogLine using MyCaSensorTag.CaSensorTagId: " + MyCaSensorTag.CaSensorTagId.ToString() + ": " + e.ToString();
                MWebLogger.Log(repository, DateTime.UtcNow, LogSeverity.Warning, Helper.System, tmp);
                exceptionWasThrown = true;
                return null;
            }
        }

        /// <summary>
        /// The newest line by ReceivedTime, with the same null and flag rules as
        /// GetFirstLoggerline.
        /// </summary>
        protected override ILoggerline GetLastLoggerline(out bool exceptionWasThrown)
        {
            exceptionWasThrown = false;
            try
            {
                return eFDbContext.CaLoglines.Where(p => p.ProbeId == MyCaSensorTag.CaSensorTagId).OrderByDescending(p => p.ReceivedTime).FirstOrDefault();
            }
            catch (Exception e)
            {
                string tmp = "Warning: Exception when requesting 'GetLastProbelogLine' using MyCaSensorTag.CaSensorTagId: " + MyCaSensorTag.CaSensorTagId.ToString() + ": " + e.ToString();
                MWebLogger.Log(Repository.UniqueInstance, DateTime.UtcNow, LogSeverity.Warning, Helper.System, tmp);
                exceptionWasThrown = true;
                return null;
            }
        }

        public void CopyLoggerInformationToSensorTag()
        {
            // Not used
        }

        public override ISensorTagCertificate GetCertificateFromDb(int? id) // Always return null
        {
            return null; // Not used
        }

        /// <summary>
        /// True when at least one line lies between the two times, both ends included.
        /// </summary>
        protected override bool AnyDataInRange(DateTime datetimeStart, DateTime dateTimeEnd)
        {
            if (eFDbContext.CaLoglines.Where(p => p.ProbeId == MyCaSensorTag.CaSensorTagId && p.ReceivedTime >= datetimeStart && p.ReceivedTime <= dateTimeEnd ).FirstOrDefault() != null)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Records a bill event with the tag's customer and serial, the times of its first and
        /// latest stored lines and its total line count, saved through the wrapper's context.
        /// </summary>
        public void AddBillEvent(string userName, BillEventType billEventType)
        {
            ILoggerline firstLoggerLine =  GetFirstLoggerLine();
            ILoggerline lastLoggerLine = GetLatestLoggerLine();
            DateTime? firstTimeStamp = null;
            DateTime? lastTimeStamp = null;

            if (firstLoggerLine != null)
                firstTimeStamp = firstLoggerLine.ReceivedTime;

            if (lastLoggerLine != null)
                lastTimeStamp = lastLoggerLine.ReceivedTime;

            // The count queries every line, while the two times come from the stored references,
            // so they can disagree when the references lag behind the lines.
            int nbOfLoggerlines = GetNumberOfLoggerlines();

            // CustomerId is cast from a nullable, so a tag without a customer throws
            // InvalidOperationException here and no event is stored.
            BillEvent be = new BillEvent()
            {
                CustomerId = (int)MyCaSensorTag.CustomerId,
                LoginName = userName,
                TimeForEvent = DateTime.UtcNow,
                MyBillEventType = billEventType,
                MyTimeStamp = firstTimeStamp,
                SensorSerialNo = MyCaSensorTag.SerialNo,
                WebApiSensortype = MyCaSensorTag.MySensorTagType,
                MyTimeStamp2 = lastTimeStamp,  // Temp attribute used for reports
                NbOfLoglines = nbOfLoggerlines,
                NbOfLinesForPeriod = Interfaces.NbOfLoglinesForPeriod.Total,
                NbOfLinesTime = DateTime.UtcNow
            };
            eFDbContext.BillEvents.Add(be);
            eFDbContext.SaveChanges();
        }

        /// <summary>
        /// Counts every line whose ProbeId equals the tag's SensorTagId; database errors are not
        /// caught.
        /// </summary>
        public int GetNumberOfLoggerlines()
        {
            return eFDbContext.CaLoglines.Where<CaLogline>(p => p.ProbeId == this.MyCaSensorTag.SensorTagId).Count();
        }
        #endregion


        /// <summary>
        /// No ICL, ICL module or voltage logger refers to a Ca sensor tag, so all three are
        /// null.
        /// </summary>
        public void ProvideReferencesToRemoteUnits(out IclModule iclModule, out Icl icl, out VoltageLogger voltageLogger)
        {
            iclModule = null;
            icl = null;
            voltageLogger = null;
        }

        /// <summary>
        /// No logger module refers to a Ca sensor tag (see ProvideReferencesToRemoteUnits), so
        /// there is nothing to remove.
        /// </summary>
        public void RemoveReferences()
        {
        }

        /// <summary>
        /// Moves the tag to the default tag of another customer, after its references are
        /// removed. Nothing is moved when that customer has no default tag.
        /// </summary>
        public void MoveSensor(Customer toCustomer)
        {
            var toTag = DatabaseLibrary.Helpers.TagHelper.GetDefaultTag(toCustomer);
            if (toTag != null)
            {
                RemoveReferences();

                // Tag and customer change together and are saved through the wrapper's context;
                // the tag's lines and calculated data are not touched here.
                MyCaSensorTag.TagId = toTag.TagId;
                MyCaSensorTag.CustomerId = toCustomer.CustomerId;
                eFDbContext.Modified(MyCaSensorTag);
                eFDbContext.SaveChanges();
            }
        }

        /// <summary>
        /// The customer's Ca sensor tags that still sit under the not-defined tag (the default
        /// tag of the default pipeline), ordered by serial number; empty when that tag does not
        /// exist.
        /// </summary>
        public List<ISensorTag> GetAllSensorsFromNotDefTag(int myCustomerId)
        {
            Tag notDefTag = repository.GetTag(myCustomerId, Helper.DeFaultPipelineTag, Helper.DeFaultPipelineTag);
            if (notDefTag == null)
            {
                return new List<ISensorTag>();
            }
            // The id is copied to a local so the query compares against a plain value.
            int notDefTagId = notDefTag.TagId;
            return eFDbContext.CaSensorTags.Where(p => p.CustomerId == myCustomerId && p.TagId == notDefTagId).OrderBy(p => p.SerialNo).ToList().Cast<ISensorTag>().ToList();
        }

        /// <summary>
        /// All Ca sensor tags of the customer, ordered by serial number.
        /// </summary>
        public List<ISensorTag> GetAllSensorTags(int myCustomerId)
        {
            return eFDbContext.CaSensorTags.Where(p => p.CustomerId == myCustomerId).OrderBy(p => p.SerialNo).ToList().Cast<ISensorTag>().ToList();
        }

        /// <summary>
        /// Deletes this tag's lines from startTime up to and including endTime in one save, then
        /// marks the tag and tells the data processor in the same way as DeleteLoggerLine does.
        /// </summary>
        public void DeleteLoggerLines(IMsgBrokerStoredConfig msgBrokerStoredConfig, DateTime startTime, DateTime endTime, int customerId, string userName, Guid? userID)
        {
            int sensorTagId = MyCaSensorTag.CaSensorTagId;
            // The matching lines are loaded, marked deleted and removed in one save. An empty
            // range deletes nothing, yet the tag is still marked and the message still sent;
            // customerId, userName and userID are not read.
            eFDbContext.CaLoglines.RemoveRange(eFDbContext.CaLoglines.Where(p => p.ProbeId == sensorTagId && p.ReceivedTime >= startTime && p.ReceivedTime <= endTime));
            eFDbContext.SaveChanges();

            DataAndSensorBrokerMsg dataAndSensorBrokerMsg = new DataAndSensorBrokerMsg ();
            dataAndSensorBrokerMsg.MySensorTagType = SensorTagType.Ca;
            dataAndSensorBrokerMsg.TypeOfData = TypeOfDataInBrokerMsg.DeleteRaw;
            dataAndSensorBrokerMsg.SensorTagId = MyCaSensorTag.CaSensorTagId;

            MyCaSensorTag.MyProcessingState = SensorTagProcessingState.CalculationRequested;
            eFDbContext.Modified(MyCaSensorTag);
            eFDbContext.SaveChanges();

            MsgBrokerSender sender = new MsgBrokerSender(msgBrokerStoredConfig.MySelectedMessageBrokerTech, "TrRawData", msgBrokerStoredConfig.AzureBusQueueNameTr, msgBrokerStoredConfig.AzureBusConnectionString);
            byte[] dataAndSensorBrokerMsgAsByteArray = Helpers.ObjectToByteHandler<DataAndSensorBrokerMsg>.ObjectToByteArray(dataAndSensorBrokerMsg);
            string extraInfo = string.Format($"Selected Msg Broker sender forwards sensorTagType = '{dataAndSensorBrokerMsg.MySensorTagType}' with sensor tag id = '{dataAndSensorBrokerMsg.SensorTagId}'");
            string errStr = sender.ForwardReceivedMsg(dataAndSensorBrokerMsgAsByteArray, extraInfo, "RawDataFileHandler", LogSeverity.Warning);

            if (errStr != null) 
            {
                MWebLogger.Log(repository, DateTime.UtcNow, LogSeverity.Warning, Helper.System,errStr);
            }
        }

        /// <summary>
        /// Number of this tag's lines from startTime up to and including endTime.
        /// </summary>
        public int NumberOfLoggerLines(DateTime startTime, DateTime endTime)
        {
            int sensorTagId = MyCaSensorTag.CaSensorTagId;
            return eFDbContext.CaLoglines.Count(p => p.ProbeId == sensorTagId && p.ReceivedTime >= startTime && p.ReceivedTime <= endTime);
        }

        /// <summary>
        /// Ca sensors make no intensive measurements, so every line in the range is listed,
        /// oldest first, whatever includeIntensiveMeasurement says.
        /// </summary>
        public List<IntensivInfo> GetAllIntensivInfoFromLoggerlinesTimelyOrderedFromDBAsNoTracking(DateTime firstDateTime, DateTime lastDateTime, bool includeIntensiveMeasurement, out bool exceptionWasThrown)
        {
            exceptionWasThrown = false;
            int sensorTagId = MyCaSensorTag.CaSensorTagId;
            try
            {
                // ToList runs the query before Select, so the IntensivInfo objects are built in
                // memory from the loaded lines.
                return eFDbContext.CaLoglines
                    .Where(pll => pll.ProbeId == sensorTagId && pll.ReceivedTime >= firstDateTime && pll.ReceivedTime <= lastDateTime)
                    .OrderBy(pll => pll.ReceivedTime)
                    .AsNoTracking()
                    .ToList()
                    .Select(pll => new IntensivInfo { ReceivedTime = pll.ReceivedTime, MyMeasurementType = pll.MeasurementTypes })
                    .ToList();
            }
            catch (Exception ex)
            {
                string msg = "Warning: Exception when requesting GetAllIntensivInfoFromLoggerlinesTimelyOrderedFromDB using sensor tag id: " + sensorTagId + ": " + ex.ToString();
                MWebLogger.Log(Repository.UniqueInstance, DateTime.UtcNow, LogSeverity.Error, Helper.System, msg);
                exceptionWasThrown = true;
                // Besides the error log, the failure is recorded through
                // SetAndStoreBitInDetectedSQLErrors.
                SetAndStoreBitInDetectedSQLErrors(ErrorContants.ErrGetAllIntensivInfoFromLoggerlinesTimelyOrderedFromDB);
                return null;
            }
        }

        /// <summary>
        /// A Ca sensor tag is not connected to a logger module, so this is always false.
        /// </summary>
        public bool DetailsForConnectedLogger(out int loggerId, out ConnectedModuletype connectedModuletype)
        {
            loggerId = 0;
            connectedModuletype = ConnectedModuletype.NotSet;
            return false;
        }

        /// <summary>
        /// Finds a calculated-data row by id through the wrapper's context without checking that it
        /// belongs to this tag; null when the id has no row.
        /// </summary>
        public ICalculatedData GetCalculatedDataForSensor(int calculatedDataId)
        {
            return eFDbContext.CalculatedDataForCaSensorTags.Find(calculatedDataId);
        }

        /// <summary>
        /// Reads the six calculated-data rows and the alarm row the tag refers to, through a
        /// short-lived context: AddCalculatedDataForSensor clears the key of the row it is given,
        /// which the wrapper's context must not be tracking. A reference that is not set, or that
        /// points at no row, gives null.
        /// </summary>
        private void GetCalculatedDataFromDb(out CalculatedDataForCaSensorTag c0, out CalculatedDataForCaSensorTag c7, out CalculatedDataForCaSensorTag c30, out CalculatedDataForCaSensorTag cAll, out CalculatedDataForCaSensorTag cAlarm, out CalculatedDataForCaSensorTag cSetAlarm, out ISensorAlarm probeAlarm)
        {
            // using var disposes this context when the method returns, after all seven reads.
            using var eFDbContext = new DatabaseLibrary.Repositories.EFDbContext();
            c0 = MyCaSensorTag.CalculatedDataForProbe0Days.HasValue ? eFDbContext.CalculatedDataForCaSensorTags.Find(MyCaSensorTag.CalculatedDataForProbe0Days.Value) : null;
            c7 = MyCaSensorTag.CalculatedDataForProbe7Days.HasValue ? eFDbContext.CalculatedDataForCaSensorTags.Find(MyCaSensorTag.CalculatedDataForProbe7Days.Value) : null;
            c30 = MyCaSensorTag.CalculatedDataForProbe30Days.HasValue ? eFDbContext.CalculatedDataForCaSensorTags.Find(MyCaSensorTag.CalculatedDataForProbe30Days.Value) : null;
            cAll = MyCaSensorTag.CalculatedDataForProbeAll.HasValue ? eFDbContext.CalculatedDataForCaSensorTags.Find(MyCaSensorTag.CalculatedDataForProbeAll.Value) : null;
            cAlarm = MyCaSensorTag.CalculatedDataForProbeAlarm30days.HasValue ? eFDbContext.CalculatedDataForCaSensorTags.Find(MyCaSensorTag.CalculatedDataForProbeAlarm30days.Value) : null;
            cSetAlarm = MyCaSensorTag.CalculatedDataForProbeShowSetAlarms.HasValue ? eFDbContext.CalculatedDataForCaSensorTags.Find(MyCaSensorTag.CalculatedDataForProbeShowSetAlarms.Value) : null;
            probeAlarm = MyCaSensorTag.MyProbeAlarmId1.HasValue ? eFDbContext.CaSensorTagAlarms.Find(MyCaSensorTag.MyProbeAlarmId1.Value) : null;
        }
    }
}
