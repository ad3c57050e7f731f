/*
 * Keeps one LCS sensor tag and its certificate in two fields and reads and writes them, together
 * with the tag's log lines, calculated-data rows, alarm row, billing events and module links,
 * through an Entity Framework context and a repository. A constructor fills the fields by object,
 * key or customer and serial number, or leaves them empty until AddNewSensorToNotDefTag or
 * FindOrAddSensor_And_UpdateCertificate sets a tag. Later calls change the fields and save through
 * eFDbContext, often through UpdateToDB, which passes to the base class's common routine. The
 * overridden protected hooks do the LCS table work for inserting, copying and linking rows. Log
 * lines belong to the tag through their ProbeId and are ordered by ReceivedTime. Deleting lines
 * first saves RECALCULATION_PENDING on the tag and then sends a message to the data processor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DatabaseLibrary.ModelLibrary.Interfaces;
using DatabaseLibrary.ModelLibrary.Wrappers;
using DatabaseLibrary.Repositories;
using DatabaseLibrary.ModelLibrary;
using System.Data.Entity;
using System.Data.Entity.Validation;
using ModelLibrary.DataClasses;
using ModelLibrary.Helpers;
using ModelLibrary.Interfaces;
using ModelLibrary.Models;
using ModelLibrary.SensorTagAndCertificate;
using CommonNetCode.MessageBroker;
using System.Transactions;

namespace ModelLibrary.Wrappers
{
    /// <summary>
    /// The tag and the certificate are mutable state shared by every member. Most members read
    /// MyLcsSensorTag without a null check, so a wrapper built with only the context and repository
    /// needs a tag set first, through AddNewSensorToNotDefTag or
    /// FindOrAddSensor_And_UpdateCertificate.
    /// </summary>
    public class LcsSensorTagWrapper : SensorTagWrapperCommon, ISensorTagWrapper, ISensorTagAccessAndMaintenance, ISensorTagLoggerlineAccess
    {
        /// <summary>
        /// Stays null when the serial-number constructor gets a null serial number. DeleteSensorTag
        /// sets it back to null after removing the row, and IsValid reports this state.
        /// </summary>
        public LcsSensorTag MyLcsSensorTag { get; private set; }
        /// <summary>
        /// Paired with the tag through the tag's LcsCertificateId. It is replaced when
        /// UpdateCertificateObjectAndCreateEvtHistory accepts a newer certificate, and by the
        /// tracked row in HandleCertificateDataUpdate.
        /// </summary>
        private LcsCertificate myLcsCertificate;
        /// <summary>
        /// Fixed label text for this sensor type; each read returns the same literal.
        /// </summary>
        public string MWebConstant { get { return "LCS - Line Current Section"; } }

        /// <summary>
        /// Takes both objects from the pair as given, with no database lookup, so neither is
        /// checked against the context or against each other.
        /// </summary>
        public LcsSensorTagWrapper(IEFDbContext eFDbContext, IRepository repository,
            LcsAndCertificate lcsAndCertificate)
        {
            this.eFDbContext = eFDbContext;
            this.repository = repository;
            MyLcsSensorTag = lcsAndCertificate.MyLcsSensorTag;
            myLcsCertificate = lcsAndCertificate.MyLcsCertificate;
        }

        /// <summary>
        /// Looks the tag up by customer and serial number, taking the first match, with no ordering
        /// when several rows share a serial number. A null serial number returns at once and leaves
        /// both fields null, so IsValid is false. A tag whose stored certificate id matches no
        /// certificate row throws with that id in the message.
        /// </summary>
        public LcsSensorTagWrapper(IEFDbContext eFDbContext, IRepository repository,
            int customerId, string SerialNo)
        {
            this.eFDbContext = eFDbContext;
            this.repository = repository;
            // Check parameters
            if (SerialNo == null) return;

            // Get LcsSensorTag
            MyLcsSensorTag = (from p in eFDbContext.LcsSensorTags
                              where p.CustomerId == customerId
                              && p.SerialNo == SerialNo
                              select p).FirstOrDefault();

            // Get certificate
            if (MyLcsSensorTag != null)
                myLcsCertificate = eFDbContext.LcsCertificates.Find(MyLcsSensorTag.LcsCertificateId);

            // Check stored reference to certificate
            if (myLcsCertificate == null)
                throw new Exception("Invalid reference to certificate: " + MyLcsSensorTag.LcsCertificateId.ToString());
        }

        /// <summary>
        /// Leaves both fields null; members that read the tag cannot run until one of the creating
        /// or finding methods assigns it.
        /// </summary>
        public LcsSensorTagWrapper(IEFDbContext eFDbContext, IRepository repository)
        {
            this.eFDbContext = eFDbContext;
            this.repository = repository;
        }
        /// <summary>
        /// Wraps a tag object the caller already holds and loads only its certificate. Unlike the
        /// key-based constructor, it does not throw when no certificate row is found, so
        /// myLcsCertificate may stay null.
        /// </summary>
        public LcsSensorTagWrapper(IEFDbContext eFDbContext, IRepository repository, 
            LcsSensorTag lcsSensorTag)
        {
            this.eFDbContext = eFDbContext;
            this.repository = repository;
            this.MyLcsSensorTag = lcsSensorTag;
            if (MyLcsSensorTag != null)
                 myLcsCertificate = eFDbContext.LcsCertificates.Find(MyLcsSensorTag.LcsCertificateId);
        }
        /// <summary>
        /// Loads by primary key and needs both rows: an unknown tag id throws, and so does a
        /// certificate reference that finds nothing. When this constructor returns, both fields are
        /// set.
        /// </summary>
        public LcsSensorTagWrapper(IEFDbContext eFDbContext, IRepository repository, int lcsSensorTagId)
        {
            this.eFDbContext = eFDbContext;
            this.repository = repository;
            this.MyLcsSensorTag = eFDbContext.LcsSensorTags.Find(lcsSensorTagId);
            if (MyLcsSensorTag != null)
            {
                myLcsCertificate = eFDbContext.LcsCertificates.Find(MyLcsSensorTag.LcsCertificateId);
            }
            else
                throw new Exception("Sensor tag cannot be found: lcsSensorTagId = '" + lcsSensorTagId.ToString() + "'");
            
            // double check to certificate reference
            if (myLcsCertificate == null)
                throw new Exception("Invalid reference to certificate: " + MyLcsSensorTag.LcsCertificateId.ToString());
        }
        /// <summary>
        /// Overrides the base property so shared code sees the LCS tag as an ISensorTag.
        /// </summary>
        public override ISensorTag SensorTag
        {
            get { return MyLcsSensorTag; }
        }

        /// <summary>
        /// The setter discards the value, so the customer can only change through the wrapped tag.
        /// The getter yields null when no tag is wrapped.
        /// </summary>
        public int? CustomerId 
        {
            get { return MyLcsSensorTag?.CustomerId; }
            set
            {
            }
        }

        /// <summary>
        /// FirstOrDefault stops at the first matching row instead of counting, so the cost does not
        /// grow with the number of intensive-measurement lines.
        /// </summary>
        public bool DoesTheSensorHaveIntensMeas
        {
            get
            {
                var log = (from p in eFDbContext.LcsLoglines
                           where p.ProbeId == MyLcsSensorTag.SensorTagId && p.MeasurementTypes == LcsMeasurementTypes.LCS_INTENS_MEAS
                           select p).FirstOrDefault();
                if (log != null)
                    return true;
                return false;
            }
        }

        /// <summary>
        /// The setter casts to LcsCertificate, so assigning another sensor type's certificate
        /// throws InvalidCastException, while null is stored as is.
        /// </summary>
        public override ISensorTagCertificate CertificateObject { get { return myLcsCertificate; }
            set { myLcsCertificate = (LcsCertificate)value; }
        }

        /// <summary>
        /// Each read builds a new pair from the current fields, so reassigning a field later does
        /// not change a pair already handed out.
        /// </summary>
        public ISensorTagAndCertificate SensorTagWrapperObjects
        {
            get { return new LcsAndCertificate(MyLcsSensorTag, myLcsCertificate); }
            // Both casts throw when the pair holds objects of another sensor type.
            private set 
            {
                MyLcsSensorTag = (LcsSensorTag)value.SensorTag;
                myLcsCertificate = (LcsCertificate)value.SensorTagCertificate;
            }
        }

        /// <summary>
        /// Only the tag is tested; a wrapper with a tag but no certificate still counts as valid.
        /// </summary>
        public bool IsValid()
        {
            if (MyLcsSensorTag != null)
                return true;
            return false;
        }
        /// <summary>
        /// A key of 0 means the row was never stored, so it is added and gets its key on save. Any
        /// other key marks the whole entity modified and saves every column. A null wrapper does
        /// nothing, and a wrapper holding another type of calculated data fails the cast.
        /// </summary>
        public void AddCalculatedDataForSensor(ICalculatedDataWrapper cal)
        {

            CalculatedDataForLcsSensorTag cald = (CalculatedDataForLcsSensorTag)cal?.CalculatedData;
            if (cal != null)
            {
                if (cald.CalculatedDataForLcsSensorTagId == 0)
                {
                    this.eFDbContext.CalculatedDataForLcsSensorTags.Add(cald);
                    eFDbContext.SaveChanges();
                }
                else
                {
                    eFDbContext.Modified(cald);
                    eFDbContext.SaveChanges();
                }
            }
        }
       
        /// <summary>
        /// Creates a tag under the customer's not-defined tag. The defaults come from
        /// GetDefaultSensorTag and GetDefaultCertificate. An LcsSensorTag in newSensorSetupData1
        /// replaces the default tag, and newSensorSetupData2 replaces the certificate only when it
        /// is an LcsCertificate. Any other non-null type in the first slot throws before anything
        /// is written. UpdateToDB then stores the result, and the stored tag is returned through
        /// sensorTag.
        /// </summary>
        public void AddNewSensorToNotDefTag(out ISensorTag sensorTag, Customer myCustomer, 
                        string serialNo,
                        ILoggerModule logger,
                        object newSensorSetupData1, 
                        object newSensorSetupData2)
        {

            // Called first so that the not-defined tag exists, created if needed, before the new
            // sensor takes its id.
            int tagId = TagWrapper.GiveMeNotdefTagIdAndCreateIfNotDef(this.repository, myCustomer);

            MyLcsSensorTag = LcsSensorTag.GetDefaultSensorTag();
            myLcsCertificate = LcsCertificate.GetDefaultCertificate();

            if (newSensorSetupData1 != null)
            {
                if (newSensorSetupData1 is LcsSensorTag)
                {
                    this.MyLcsSensorTag = (LcsSensorTag)newSensorSetupData1;
                    if (newSensorSetupData2 != null && newSensorSetupData2 is LcsCertificate)
                        this.myLcsCertificate = (LcsCertificate)newSensorSetupData2;
                }
                else
                {
                    throw new Exception("AddNewSensorToNotDefTag: unkwown newSensorSetupData" + newSensorSetupData1.GetType()?.ToString());
                }
            }
            // Set after the tag object is chosen, so these three values override whatever a
            // supplied tag carried.
            MyLcsSensorTag.SerialNo = serialNo;
            MyLcsSensorTag.TagId = tagId;
            MyLcsSensorTag.CustomerId = myCustomer.CustomerId;
            this.UpdateToDB();
            sensorTag = MyLcsSensorTag;
        }
        /// <summary>
        /// Returns every line of the tag in ReceivedTime order, tracked by the context. When the
        /// query throws, the tag id is logged and the method returns null with exceptionWasThrown
        /// set.
        /// </summary>
        private List<ILoggerline> GetAllLogLinesTimelyOrdered(out bool exceptionWasThrown)
        {
            exceptionWasThrown = false;
            try
            {
                var temp = from pll in eFDbContext.LcsLoglines
                           where pll.ProbeId == MyLcsSensorTag.SensorTagId
                           orderby pll.ReceivedTime
                           select pll;

                if (temp != null)
                    return new List<ILoggerline>(temp.ToList<LcsLogline>());
            }
            catch (Exception ex)
            {
                exceptionWasThrown = true;
                String logMessage = "Warning: Exception when requesting GetAllLogLinesTimelyOrdered using  lc sensor tag Id: " + MyLcsSensorTag.LcsSensorTagId.ToString() + ": " + ex.ToString();
                MWebLogger.Log(DateTime.UtcNow, LogSeverity.ERROR, Helper.System, logMessage);
                return null;
            }
            return null;
        }

        /// <summary>
        /// The window is anchored on the latest line the tag refers to, not on the current time.
        /// Example: latest line at day 20 with nbOfDays 7 reads from day 13 onward, and the last
        /// line of the result becomes LatestLogLine. With no stored latest line it returns null and
        /// leaves exceptionInSql false.
        /// </summary>
        public List<ILoggerline> GetLoggerlinesTimelyOrderedFromDBAndUpdateMax(int nbOfDays, out bool exceptionInSql)
        {
            List<ILoggerline> lLogLines = null;
            ILoggerline latestPll = GetLatestLoggerLine();
            exceptionInSql = false;

            if (latestPll != null)
            {
                lLogLines = GetAllLoggerlinesTimelyOrderedFromDB((latestPll.ReceivedTime).AddDays(-nbOfDays), true, out exceptionInSql);

                if (!exceptionInSql)
                {
                    // Update latest logline
                    if (lLogLines != null && lLogLines.Count > 0)
                    {
                        // Written back only when the read succeeded and returned lines, so an
                        // empty or failed read keeps the earlier reference.
                        MyLcsSensorTag.LatestLogLine = lLogLines[lLogLines.Count - 1].ProbeLogLineId;
                        UpdateToDB();
                    }
                }
            }
            return lLogLines;
        }

        /// <summary>
        /// Orders newest first so that Take keeps the most recent nbOfLoggerLines lines, then
        /// reverses them to oldest first. Example: lines at t1 to t5 with a count of 3 give t5, t4,
        /// t3, returned as t3, t4, t5. Unless includeIntensiveMeasurement is true,
        /// intensive-measurement lines are left out. AsNoTracking keeps the rows out of the
        /// context. Any exception gives null with exceptionInSql set and is not logged.
        /// </summary>
        public List<ILoggerline> GetLastestLoggerlinesTimelyOrderedFromDBAsNoTracking(int nbOfLoggerLines, bool includeIntensiveMeasurement, out bool exceptionInSql)
        {


            exceptionInSql = false;
            try
            {

                List<LcsLogline> listTimeReordered = (from pll in eFDbContext.LcsLoglines
                                                      where pll.ProbeId == MyLcsSensorTag.LcsSensorTagId
                                                      && (includeIntensiveMeasurement || (int)pll.MeasurementTypes != (int)LcsMeasurementTypes.LCS_INTENS_MEAS)
                                                      orderby pll.ReceivedTime descending
                                                      select pll).Take(nbOfLoggerLines).AsNoTracking().ToList();
                // Reverse puts the descending result back into ascending time order.
                listTimeReordered.Reverse();
                return listTimeReordered.Cast<ILoggerline>().ToList();
            }
            catch (Exception)
            {
                exceptionInSql = true;
            }
            return null;
        }

        /// <summary>
        /// Every time plot stored for this tag, with no filtering or ordering.
        /// </summary>
        public List<ITimePlot> GetAllTimePlots()
        {
            var list = (from p in eFDbContext.TimePlotForLcss
                        where p.SensorTagId == MyLcsSensorTag.SensorTagId
                        select p).ToList();
            
            return list.Cast<ITimePlot>().ToList();
        }

        /// <summary>
        /// Returns the six calculated-data rows and the alarm the tag refers to, repairing
        /// references where it can. If any reference is unset, it first runs UpdateToDB and logs
        /// the tag. If a lookup still gives null, references that point at no row are cleared and
        /// saved, and the lookup is tried once more. A second failure is only logged, so callers
        /// may still get null outputs.
        /// </summary>
        public void GetCalculatedDataForLcs(
            out CalculatedDataForLcsSensorTag c0, out CalculatedDataForLcsSensorTag c7,
            out CalculatedDataForLcsSensorTag c30, out CalculatedDataForLcsSensorTag cAll,
            out CalculatedDataForLcsSensorTag cAlarm, out CalculatedDataForLcsSensorTag cSetAlarm,
            out ISensorAlarm probeAlarm)
        {
            // Every output starts null so that each return path, including one with no tag, leaves
            // defined values.
            c0 = null; c7 = null; c30 = null; cAll = null; cAlarm = null; cSetAlarm = null;
            probeAlarm = null;

            var temp = eFDbContext.LcsCertificates.Find(MyLcsSensorTag.LcsCertificateId);

            if (MyLcsSensorTag != null)
            {
                if (MyLcsSensorTag.CalculatedDataForProbe0Days == null || MyLcsSensorTag.CalculatedDataForProbe7Days == null
                    || MyLcsSensorTag.CalculatedDataForProbe30Days == null || MyLcsSensorTag.CalculatedDataForProbeAll == null
                    || MyLcsSensorTag.CalculatedDataForProbeAlarm30days == null || MyLcsSensorTag.CalculatedDataForProbeShowSetAlarms == null
                    || MyLcsSensorTag.MyProbeAlarmId1 == null)
                {
                    // Runs the base update routine before the references are read, and the log
                    // entry records which tag had an unset reference.
                    UpdateToDB();
                    string txt = "A Reference to a calculatedDataForProbe was missing for Lc Sensor tag= " + MyLcsSensorTag.LcsSensorTagId.ToString() + ", " + MyLcsSensorTag.SerialNo;
                    MWebLogger.Log(repository, DateTime.UtcNow, LogSeverity.ERROR, Helper.System, txt);
                }
                // Reads each row by its stored id; an unset id or one matching no row gives null
                // for that output.
                GetCalculatedDataFromDb(out c0, out c7, out c30, out cAll, out cAlarm, out cSetAlarm, out probeAlarm);
                
                // double check, repair ?
                if (c0 == null || c7 == null || c30 == null || cAll == null  ||
                    cAlarm == null || cSetAlarm == null || probeAlarm == null)
                {
                    // After this log entry, each stored id is checked against its own table, and
                    // ids matching no row are set to null, so the next read sees them as unset
                    // instead of as broken links.
                    string txt = "Faulty reference stored to  a calculatedDataForProbe or Alarm for LcsSensorTagId= " + MyLcsSensorTag.LcsSensorTagId.ToString() + MyLcsSensorTag.SerialNo;
                    MWebLogger.Log(repository, DateTime.UtcNow, LogSeverity.ERROR, Helper.System, txt);

                    // Check references - and set to null if needed
                    if (eFDbContext.CalculatedDataForLcsSensorTags.Find(MyLcsSensorTag.CalculatedDataForProbe0Days) == null)
                        MyLcsSensorTag.CalculatedDataForProbe0Days = null;

                    if (eFDbContext.CalculatedDataForLcsSensorTags.Find(MyLcsSensorTag.CalculatedDataForProbe7Days) == null)
                        MyLcsSensorTag.CalculatedDataForProbe7Days = null;

                    if (eFDbContext.CalculatedDataForLcsSensorTags.Find(MyLcsSensorTag.CalculatedDataForProbe30Days) == null)
                        MyLcsSensorTag.CalculatedDataForProbe30Days = null;

                    if (eFDbContext.CalculatedDataForLcsSensorTags.Find(MyLcsSensorTag.CalculatedDataForProbeAll) == null)
                        MyLcsSensorTag.CalculatedDataForProbeAll = null;

                    if (eFDbContext.CalculatedDataForLcsSensorTags.Find(MyLcsSensorTag.CalculatedDataForProbeAlarm30days) == null)
                        MyLcsSensorTag.CalculatedDataForProbeAlarm30days = null;

                    if (eFDbContext.CalculatedDataForLcsSensorTags.Find(MyLcsSensorTag.CalculatedDataForProbeShowSetAlarms) == null)
                        MyLcsSensorTag.CalculatedDataForProbeShowSetAlarms = null;

                    if (eFDbContext.LcsSensorTagAlarms.Find(MyLcsSensorTag.MyProbeAlarmId1) == null)
                        MyLcsSensorTag.MyProbeAlarmId1 = null;

                    // Stores the cleared references before the second read uses them.
                    UpdateToDB();

                    // try again, with clean references
                    GetCalculatedDataFromDb(out c0, out c7, out c30, out cAll, out cAlarm, out cSetAlarm, out probeAlarm);

                    // Reaching this branch means the base update did not fill every reference; it
                    // is logged and the null outputs are returned as they are.
                    if (c0 == null || c7 == null || c30 == null || cAll == null || 
                        cAlarm == null || cSetAlarm == null || probeAlarm == null)
                    {
                        txt = "SERIOUS ERROR: Unsuccessfull attempt to recreate references to a CalculatedDataForLcsSensorTags for id = " 
                            + MyLcsSensorTag.LcsSensorTagId.ToString() + ", " + MyLcsSensorTag.SerialNo;
                        MWebLogger.Log(repository, DateTime.UtcNow, LogSeverity.ERROR, Helper.System, txt);
                    }
                }
            }
        }

        /// <summary>
        /// Wraps each of the six rows from GetCalculatedDataForLcs in a CalculatedDataForLcsWrapper
        /// that shares this context and repository. A null row still gets a wrapper, so each output
        /// is a non-null wrapper whose data may be null.
        /// </summary>
        public void GetCalculatedDataForSensor(out ICalculatedDataWrapper c0,
         out ICalculatedDataWrapper c7, out ICalculatedDataWrapper c30, out ICalculatedDataWrapper cAll, 
                out ICalculatedDataWrapper cAlarm, out ICalculatedDataWrapper cSetAlarm,
                out ISensorAlarm probeAlarm)
        {
            GetCalculatedDataForLcs(out CalculatedDataForLcsSensorTag cCD0, out CalculatedDataForLcsSensorTag cC7, 
                    out CalculatedDataForLcsSensorTag cC30, out CalculatedDataForLcsSensorTag cCAll, 
                    out CalculatedDataForLcsSensorTag cCAlarm, out CalculatedDataForLcsSensorTag cCSetAlarm,
                    out probeAlarm);
            c0 = new CalculatedDataForLcsWrapper(cCD0, this.eFDbContext, this.repository);
            c7 = new CalculatedDataForLcsWrapper(cC7, this.eFDbContext, this.repository);
            c30 = new CalculatedDataForLcsWrapper(cC30, this.eFDbContext, this.repository);
            cAll = new CalculatedDataForLcsWrapper(cCAll, this.eFDbContext, this.repository);
            cAlarm = new CalculatedDataForLcsWrapper(cCAlarm, this.eFDbContext, this.repository);
            cSetAlarm = new CalculatedDataForLcsWrapper(cCSetAlarm, this.eFDbContext, this.repository);
        }

        /// <summary>
        /// Runs the same lookup and repair as the full overload, but wraps only the 0-day, alarm
        /// and set-alarm rows. The other rows and the alarm are read and then dropped.
        /// </summary>
        public void GetCalculatedDataForSensor(out ICalculatedDataWrapper c0,
             out ICalculatedDataWrapper cAlarm, out ICalculatedDataWrapper cSetAlarm)
        {
            GetCalculatedDataForLcs(out CalculatedDataForLcsSensorTag cCD0, out CalculatedDataForLcsSensorTag cC7,
                    out CalculatedDataForLcsSensorTag cC30, out CalculatedDataForLcsSensorTag cCAll,
                    out CalculatedDataForLcsSensorTag cCAlarm, out CalculatedDataForLcsSensorTag cCSetAlarm,
                    out ISensorAlarm probeAlarm);
            c0 = new CalculatedDataForLcsWrapper(cCD0, this.eFDbContext, this.repository);
            cAlarm = new CalculatedDataForLcsWrapper(cCAlarm, this.eFDbContext, this.repository);
            cSetAlarm = new CalculatedDataForLcsWrapper(cCSetAlarm, this.eFDbContext, this.repository);
        }

        /// <summary>
        /// Plain key lookup: null when the id matches nothing, with no check that the row belongs
        /// to this tag.
        /// </summary>
        public ICalculatedData GetCalculatedDataForSensor(int calculatedDataId)
        {
            return this.eFDbContext.CalculatedDataForLcsSensorTags.Find(calculatedDataId);
        }

        /// <summary>
        /// Follows the stored FirstLogLine reference instead of querying by time, so it is only as
        /// current as the last write of that reference.
        /// </summary>
        public ILoggerline GetFirstLoggerLine()
        {
            if (MyLcsSensorTag.FirstLogLine != null)
                return (eFDbContext.LcsLoglines.Find(MyLcsSensorTag.FirstLogLine));
            return null;
        }

        /// <summary>
        /// Follows the stored LatestLogLine reference; GetLastLoggerline queries the table instead.
        /// </summary>
        public ILoggerline GetLatestLoggerLine()
        {
            if (MyLcsSensorTag.LatestLogLine != null)
                return (eFDbContext.LcsLoglines.Find(MyLcsSensorTag.LatestLogLine));
            return null;
        }

        /// <summary>
        /// Looks up the alarm row through the tag's stored alarm id.
        /// </summary>
        public ISensorAlarm GetProbeAlarmId1()
        {
            return (eFDbContext.LcsSensorTagAlarms.Find(MyLcsSensorTag.MyProbeAlarmId1));
        }

        /// <summary>
        /// Only an alarm that already has a key can be stored; a key of 0 throws before any write.
        /// The alarm is marked fully modified and saved, and an alarm of another sensor type fails
        /// the cast.
        /// </summary>
        public void StoreProbeAlarmId1(ISensorAlarm pa)
        {
            if (pa.SensorAlarmId == 0)
                throw new Exception("StoreProbeAlarmId1(ISensorAlarm pa): pa.SensorAlarmId == 0)");
            eFDbContext.Modified((LcsSensorTagAlarm) pa);
            eFDbContext.SaveChanges();
        }
        /// <summary>
        /// Recomputes FirstLogLine from the earliest line by ReceivedTime and saves it, clearing
        /// the reference when the tag has no lines. On a query failure the reference is left as it
        /// was, and an error bit is recorded through SetAndStoreBitInDetectedSQLErrors instead. The
        /// line found, or null, is returned either way.
        /// </summary>
        public ILoggerline UpdateFirstLoggerlineFromDB(out bool exceptionInSql)
        {
            var loggerline = (LcsLogline)GetFirstLoggerline(out exceptionInSql);

            if (!exceptionInSql)
            {
                if (loggerline != null)
                    MyLcsSensorTag.FirstLogLine = loggerline.ProbeLogLineId;
                else
                    MyLcsSensorTag.FirstLogLine = null;
                UpdateToDB();
            }
            else
            {
                SetAndStoreBitInDetectedSQLErrors(ErrorContants.ErrUpdateFirstLoggerlineFromDB);
            }

            return loggerline;
        }

        /// <summary>
        /// The latest-line counterpart of UpdateFirstLoggerlineFromDB: it takes the newest line by
        /// ReceivedTime, clears the reference when there are no lines, and records its own error
        /// bit on failure.
        /// </summary>
        public ILoggerline UpdateLastLoggerLineFromDB(out bool exceptionInSql)
        {
            var loggerline = (LcsLogline)GetLastLoggerline(out exceptionInSql);
            if (!exceptionInSql)
            {
                if (loggerline != null)
                    MyLcsSensorTag.LatestLogLine = loggerline.ProbeLogLineId;
                else
                    MyLcsSensorTag.LatestLogLine = null;
                this.UpdateToDB();
            }
            else
            {
                SetAndStoreBitInDetectedSQLErrors(ErrorContants.ErrUpdateLastLoggerLineFromDB);
            }
            return loggerline;
        }

        /// <summary>
        /// Copies the wrapper's tag values onto the row the context tracks for the same id and
        /// saves that row. The wrapper's own object may be detached or a separate instance, so the
        /// tracked row is the one updated. When the row no longer exists, the id and serial number
        /// are logged and nothing is saved.
        /// </summary>
        protected override void HandleSensorTagDataUpdate()
        {
            int id = this.MyLcsSensorTag.LcsSensorTagId;
            var temp = eFDbContext.LcsSensorTags.Find(id);
            if (temp != null)
            {
                temp.Set(MyLcsSensorTag, false, false);
                eFDbContext.Modified(temp);
                eFDbContext.SaveChanges();
            }
            else
            {
                string txt = "ERROR: A LCS sensor tag cannot be fetched from DB: '" + MyLcsSensorTag.LcsSensorTagId.ToString() + "', sn = '" + MyLcsSensorTag.SerialNo + "'";
                MWebLogger.Log(this.repository, DateTime.UtcNow, LogSeverity.ERROR, Helper.System, txt);
            }
        }

        /// <summary>
        /// Copies the wrapper's certificate onto the tracked row with the same id and saves it.
        /// myLcsCertificate then refers to the tracked row, or to null when no row was found and
        /// the error was logged.
        /// </summary>
        protected override void HandleCertificateDataUpdate()
        {
            Console.WriteLine("HandleCertificateDataUpdate");
            int id = this.myLcsCertificate.LcsCertificateId;
            var temp = eFDbContext.LcsCertificates.Find(id);
            if (temp != null)
            {
                temp.Set(myLcsCertificate, false);
                eFDbContext.SaveChanges();
            }
            else
            {
                string txt = "ERROR: Lcs Certificate data cannot be fetched from DB: '" + id.ToString();
                MWebLogger.Log(this.repository, DateTime.UtcNow, LogSeverity.ERROR, Helper.System, txt);
            }
            myLcsCertificate = temp;
        }
        /// <summary>
        /// A tag key of 0 means a new tag: it is inserted and probeIsNew is set; otherwise the
        /// wrapper takes the tracked row for its id. Then a held certificate with LcsSensorTagId 0
        /// is linked to the tag, inserted, and the tag is pointed back at it through
        /// LcsCertificateId. Validation failures are rethrown with every validation message added
        /// to the text.
        /// </summary>
        protected override void HandleNewSensorTagOrCertificate(out bool probeIsNew, out bool certificateIsNew)
        {
            certificateIsNew = false;
            probeIsNew = false;
            try
            {
                if (MyLcsSensorTag.LcsSensorTagId == 0)
                {
                    probeIsNew = true;
                    eFDbContext.LcsSensorTags.Add(MyLcsSensorTag);
                    eFDbContext.SaveChanges();
                }
                else
                    MyLcsSensorTag = eFDbContext.LcsSensorTags.Find(MyLcsSensorTag.LcsSensorTagId);
            }
            catch (DbEntityValidationException e)
            {
                // Keeps the original EntityValidationErrors and adds every message, joined with ";
                // ", to the exception text, since the base message alone does not name the failing
                // properties.
                var newException = new DbEntityValidationException(e.Message + "SensorTag: The validation errors are: " +
                    string.Join("; ", e.EntityValidationErrors.SelectMany(x => x.ValidationErrors).Select(x => x.ErrorMessage)), e.EntityValidationErrors);
                throw newException;
            }

            if (myLcsCertificate != null)
            {
                if (myLcsCertificate.LcsSensorTagId == 0)
                {
                    try
                    {
                        certificateIsNew = true;
                        // The tag's key is known only after the save above, so the certificate can
                        // be linked only after the tag has been stored.
                        myLcsCertificate.LcsSensorTagId = MyLcsSensorTag.LcsSensorTagId;
                        // Add returns the entity it was given, so the field keeps the same
                        // certificate, now tracked, and its key is filled in by the next save.
                        myLcsCertificate = (LcsCertificate)(eFDbContext.LcsCertificates.Add(myLcsCertificate));
                        this.eFDbContext.SaveChanges();
                    }
                    catch (DbEntityValidationException e)
                    {
                        var newException = new DbEntityValidationException(e.Message + "Certificate: The validation errors are: " + 
                            string.Join("; ", e.EntityValidationErrors.SelectMany(x => x.ValidationErrors).Select(x => x.ErrorMessage)), e.EntityValidationErrors);
                        throw newException;
                    }

                    // Also update sensortag
                    this.MyLcsSensorTag.LcsCertificateId = myLcsCertificate.LcsCertificateId;
                    // A second save writes the back-reference, which could not be set before the
                    // certificate had a key.
                    eFDbContext.Modified(MyLcsSensorTag);
                    eFDbContext.SaveChanges();
                }
            }
        }
        /// <summary>
        /// A key of 0 adds a new row. Any other key copies the listed measured values and their
        /// dates onto the stored row with that key and saves it, so properties not listed keep
        /// their stored values. When no stored row has the key, nothing is saved.
        /// </summary>
        private void AddCalculatedDataForLcsSensorTag(CalculatedDataForLcsSensorTag cal)
        {
            if (cal != null)
            {
                if (cal.CalculatedDataForLcsSensorTagId == 0)
                {
                    eFDbContext.CalculatedDataForLcsSensorTags.Add(cal);
                    eFDbContext.SaveChanges();
                }
                else
                {
                    int id = cal.CalculatedDataForLcsSensorTagId;
                    // The incoming object's key is zeroed and not restored, so after this call the
                    // caller's object no longer carries its id.
                    cal.CalculatedDataForLcsSensorTagId = 0;
                    CalculatedDataForLcsSensorTag cordDb = eFDbContext.CalculatedDataForLcsSensorTags.Find(id);
                    if (cordDb != null)
                    { // Get all modified properties
                        cordDb.Edc = cal.Edc;
                        cordDb.Edc1 = cal.Edc1;
                        cordDb.EirFree = cal.EirFree;
                        cordDb.EirFree1 = cal.EirFree1;
                        cordDb.Iac = cal.Iac;
                        cordDb.Idc = cal.Idc;
                        cordDb.Jac = cal.Jac;
                        cordDb.Jdc = cal.Jdc;
                        cordDb.Jdc1 = cal.Jdc1;
                        cordDb.Rc = cal.Rc;
                        cordDb.Rs = cal.Rs;
                        cordDb.Rr = cal.Rr;
                        cordDb.Thickness = cal.Thickness;
                        cordDb.Uac = cal.Uac;
                        cordDb.Vcorr = cal.Vcorr;
                        cordDb.LatestAsDateTime = cal.LatestAsDateTime;

                        cordDb.EdcDate = cal.EdcDate;
                        cordDb.EirFreeDate = cal.EirFreeDate;
                        cordDb.IacDate = cal.IacDate;
                        cordDb.IdcDate = cal.IdcDate;
                        cordDb.JacDate = cal.JacDate;
                        cordDb.JdcDate = cal.JdcDate;
                        cordDb.RcDate = cal.RcDate;
                        cordDb.RrDate = cal.RrDate;
                        cordDb.RsDate = cal.RsDate;
                        cordDb.ThicknessDate = cal.ThicknessDate;
                        cordDb.UacDate = cal.UacDate;
                        cordDb.VcorrDate = cal.VcorrDate;

                        cordDb.Eoff = cal.Eoff;
                        cordDb.EoffDate = cal.EoffDate;           
                        cordDb.TooManyLogLines = cal.TooManyLogLines;
                        
                        eFDbContext.SaveChanges();
                    }
                }
            }
        }
        /// <summary>
        /// Makes sure the tag row has all six calculated-data references and the alarm reference.
        /// For each unset reference it creates an empty row tied to the tag, saves it to get a key
        /// and stores that key; references already set are kept. The wrapper then holds the tracked
        /// row with the new keys.
        /// </summary>
        protected override void HandleCalculatedDataReference()
        {
            int id = this.MyLcsSensorTag.SensorTagId;
            // The row is read from the context so that the new keys are written onto the tracked
            // entity that the final save writes.
            LcsSensorTag lcsST = eFDbContext.LcsSensorTags.Find(id);

            if (lcsST.CalculatedDataForProbe0Days == null)
            {
                CalculatedDataForLcsSensorTag temp = new CalculatedDataForLcsSensorTag();
                temp.LcsSensorTagId = lcsST.LcsSensorTagId;
                this.AddCalculatedDataForLcsSensorTag(temp);
                // The key is read after AddCalculatedDataForLcsSensorTag has saved the new row,
                // which is when the database assigns it.
                lcsST.CalculatedDataForProbe0Days = temp.CalculatedDataForLcsSensorTagId;
            }
            if (lcsST.CalculatedDataForProbe7Days == null)
            {
                CalculatedDataForLcsSensorTag temp = new CalculatedDataForLcsSensorTag();
                temp.LcsSensorTagId = lcsST.LcsSensorTagId;
                this.AddCalculatedDataForLcsSensorTag(temp);
                lcsST.CalculatedDataForProbe7Days = temp.CalculatedDataForLcsSensorTagId;
            }
            if (lcsST.CalculatedDataForProbe30Days == null)
            {
                CalculatedDataForLcsSensorTag temp = new CalculatedDataForLcsSensorTag();
                temp.LcsSensorTagId = lcsST.LcsSensorTagId;
                this.AddCalculatedDataForLcsSensorTag(temp);
                lcsST.CalculatedDataForProbe30Days = temp.CalculatedDataForLcsSensorTagId;
            }
            if (lcsST.CalculatedDataForProbeAll == null)
            {

                CalculatedDataForLcsSensorTag temp = new CalculatedDataForLcsSensorTag();
                temp.LcsSensorTagId = lcsST.LcsSensorTagId;
                this.AddCalculatedDataForLcsSensorTag(temp);
                lcsST.CalculatedDataForProbeAll = temp.CalculatedDataForLcsSensorTagId;
            }

            if (lcsST.CalculatedDataForProbeAlarm30days == null)
            {

                CalculatedDataForLcsSensorTag temp = new CalculatedDataForLcsSensorTag();
                temp.LcsSensorTagId = lcsST.LcsSensorTagId;
                this.AddCalculatedDataForLcsSensorTag(temp);
                lcsST.CalculatedDataForProbeAlarm30days = temp.CalculatedDataForLcsSensorTagId;
            }

            if (lcsST.CalculatedDataForProbeShowSetAlarms == null)
            {

                CalculatedDataForLcsSensorTag temp = new CalculatedDataForLcsSensorTag();
                temp.LcsSensorTagId = lcsST.LcsSensorTagId;
                this.AddCalculatedDataForLcsSensorTag(temp);
                lcsST.CalculatedDataForProbeShowSetAlarms = temp.CalculatedDataForLcsSensorTagId;
            }

            if (lcsST.MyProbeAlarmId1 == null)
            {
                // The alarm is saved first, and its key is then taken from a query for an alarm
                // row of this tag rather than from the new object itself. If that query finds
                // nothing, MyProbeAlarmId1 stays null.
                var temp = new LcsSensorTagAlarm();
                temp.LcsSensorTagId = lcsST.LcsSensorTagId;
                eFDbContext.LcsSensorTagAlarms.Add(temp);
                eFDbContext.SaveChanges();
                temp = eFDbContext.LcsSensorTagAlarms.Where(p => p.LcsSensorTagId == lcsST.SensorTagId).FirstOrDefault();
                if (temp != null)
                    lcsST.MyProbeAlarmId1 = temp.LcsSensorTagAlarmId;
            }
            // Writes all reference keys assigned above in one save.
            eFDbContext.SaveChanges();
            MyLcsSensorTag = lcsST;
        }

        public override void UpdateToDB()
        {
            this.UpdateToDBCommon();
        }
        /// <summary>
        /// Replaces both fields with what the context holds for the current ids. Within one
        /// context, Find returns an already tracked instance without querying, so this gives the
        /// context's copy, not necessarily the latest database values.
        /// </summary>
        public void Reload()
        {
            MyLcsSensorTag = eFDbContext.LcsSensorTags.Find(MyLcsSensorTag.LcsSensorTagId);
            myLcsCertificate = eFDbContext.LcsCertificates.Find(MyLcsSensorTag.LcsCertificateId);
        }

        /// <summary>
        /// Removes one line by key, then saves RECALCULATION_PENDING on the tag before sending the
        /// broker message. That way the pending state is in the database whichever of the two the
        /// processor sees first. The message carries only the sensor type, the deleted-lines data
        /// kind and the tag id.
        /// </summary>
        public void DeleteLoggerLine(IMsgBrokerStoredConfig msgBrokerStoredConfig,
            int loggerLineID, int customerId, string userName, Guid? userID)
        {
            var lcsLogline = eFDbContext.LcsLoglines.Find(loggerLineID);
            eFDbContext.LcsLoglines.Remove(lcsLogline);
            eFDbContext.SaveChanges();

            // Send a msg to the data processor
            DataAndSensorBrokerMsg dataAndSensorBrokerMsg = new DataAndSensorBrokerMsg()
            {
                MySensorTagType = SensorTagType.LCS,
                TypeOfData = TypeOfDataInBrokerMsg.SPECIFIED_LINES_DELETED_DATA,
                SensorTagId = MyLcsSensorTag.LcsSensorTagId
            };
            // Since we can't be sure that the rawdata message arrives first we need to save it in db
            MyLcsSensorTag.MyProcessingState = SensorTagProcessingState.RECALCULATION_PENDING;
            eFDbContext.Modified(MyLcsSensorTag);
            eFDbContext.SaveChanges();

            // handle sensor message broker
            MsgBrokerSender msgBrokerSenderSensorTag = new MsgBrokerSender(
              msgBrokerStoredConfig.MySelectedMessageBrokerTech,
                "TrRawData",
                    msgBrokerStoredConfig.AzureBusQueueNameTr,
                    msgBrokerStoredConfig.AzureBusConnectionString);

            // The message is turned into a byte array by ObjectToByteHandler, and a new sender
            // built from the stored broker technology, queue name and connection string forwards
            // it.
            var sensorTagObjectAsArr = ObjectToByteHandler<DataAndSensorBrokerMsg>.ObjectToByteArray(dataAndSensorBrokerMsg);
            string textForRawDataSensorTag = string.Format("Selected Msg Broker sender forwards sensorTagType = '{0}' with sensor tag id = '{1}'",
                dataAndSensorBrokerMsg.MySensorTagType, dataAndSensorBrokerMsg.SensorTagId);
            var errResultSen = msgBrokerSenderSensorTag.ForwardReceivedMsg(
                sensorTagObjectAsArr, textForRawDataSensorTag, "RawDataFileHandler", LogSeverity.INFORMATION);
            // A non-null result from ForwardReceivedMsg is text to record; it is logged at
            // information severity and not thrown.
            if (errResultSen != null)
            {
                MWebLogger.Log(this.repository, DateTime.UtcNow, LogSeverity.INFORMATION, Helper.System, errResultSen);
            }
        }

        /// <summary>
        /// Key lookup with no check that the line belongs to this tag.
        /// </summary>
        public ILoggerline GetLoggerLine(int loggerLineId)
        {
            return eFDbContext.LcsLoglines.Find(loggerLineId);
        }

        /// <summary>
        /// Projects only ReceivedTime and measurement type in the query, so full rows are never
        /// loaded, for lines inside the inclusive time window, oldest first. The second branch also
        /// drops intensive-measurement lines. On failure it logs, records an error bit and returns
        /// null with exceptionWasThrown set.
        /// </summary>
        public List<IntensivInfo> GetAllIntensivInfoFromLoggerlinesTimelyOrderedFromDBAsNoTracking(DateTime firstDateTime, DateTime lastDateTime, 
            bool includeIntensiveMeasurement, out bool exceptionWasThrown)
        {
            exceptionWasThrown = false;
            try
            {
                if (includeIntensiveMeasurement)
                {
                    var temp = (from pll in eFDbContext.LcsLoglines
                                where ((pll.ProbeId == MyLcsSensorTag.LcsSensorTagId)
                                && ((pll.ReceivedTime >= firstDateTime) && (pll.ReceivedTime <= lastDateTime)))
                                orderby pll.ReceivedTime
                                select new IntensivInfo { ReceivedTime = pll.ReceivedTime, MyMeasurementType = pll.MeasurementTypes }).AsNoTracking();
                    return temp.ToList();
                }
                else
                {
                    var temp = (from pll in eFDbContext.LcsLoglines
                                where ((pll.ProbeId == MyLcsSensorTag.LcsSensorTagId)
                                && ((pll.ReceivedTime >= firstDateTime) && (pll.ReceivedTime <= lastDateTime)
                                    && ((int)pll.MeasurementTypes != (int)LcsMeasurementTypes.LCS_INTENS_MEAS)))
                                orderby pll.ReceivedTime
                                select new IntensivInfo { ReceivedTime = pll.ReceivedTime, MyMeasurementType = pll.MeasurementTypes }).AsNoTracking();
                    return temp.ToList();
                }
            }
            catch (Exception ex)
            {
                string logMessage = "Warning: Exception when requesting GetAllIntensivInfoFromLoggerlinesTimelyOrderedFromDB using LcsSensorTagId: "
                    + MyLcsSensorTag.LcsSensorTagId.ToString() + ": " + ex.ToString();
                MWebLogger.Log(Repository.UniqueInstance, DateTime.UtcNow, LogSeverity.ERROR, Helper.System, logMessage);
                exceptionWasThrown = true;
                SetAndStoreBitInDetectedSQLErrors(ErrorContants.ErrGetAllIntensivInfoFromLoggerlinesTimelyOrderedFromDB);
                return null;
            }
        }

        /// <summary>
        /// Inclusive at both ends: a line stamped exactly at datetimeStart or dateTimeEnd counts as
        /// data in range.
        /// </summary>
        protected override bool AnyDataInRange(DateTime datetimeStart, DateTime dateTimeEnd)
        {
            var temp = (from p in eFDbContext.LcsLoglines
                        where ((p.ProbeId == MyLcsSensorTag.LcsSensorTagId) && (p.ReceivedTime >= datetimeStart) 
                        && (p.ReceivedTime <= dateTimeEnd))
                        select p).FirstOrDefault();
            if (temp != null)
                return true;
            return false;
        }

        /// <summary>
        /// noErrorOcurred is set to true before the query and is not changed afterward, so a
        /// failing query surfaces as an exception from Count and not through the flag.
        /// </summary>
        public int GetNbOfLoggerlines(out bool noErrorOcurred)
        {
            noErrorOcurred = true;
            return (from p in eFDbContext.LcsLoglines
                    where p.ProbeId == this.MyLcsSensorTag.SensorTagId
                    select p).Count<LcsLogline>();
        }

        /// <summary>
        /// Counts lines at or after dateTimeFromDate, with no upper bound.
        /// </summary>
        public int GetNbOfLoggerlines(DateTime dateTimeFromDate)
        {
            return (from p in eFDbContext.LcsLoglines
                    where ((p.ProbeId == MyLcsSensorTag.SensorTagId) 
                    && (p.ReceivedTime >= dateTimeFromDate))
                    select p).Count<LcsLogline>();
        }

        /// <summary>
        /// The window is measured back from the latest stored line, not from now. Example: latest
        /// line at hour 240 with nbOfDays 3 counts lines from hour 168 on. With no latest-line
        /// reference the result is 0.
        /// </summary>
        public int GetNbOfLoggerlines(int nbOfDays)
        {
            DateTime temp;
            int result = 0;
            var latestPll = GetLatestLoggerLine();
            if (latestPll != null)

            {
                temp = latestPll.ReceivedTime.AddDays(-nbOfDays);
                result = (from p in eFDbContext.LcsLoglines
                          where ((p.ProbeId == MyLcsSensorTag.LcsSensorTagId) && (p.ReceivedTime >= temp))
                          select p).Count<LcsLogline>();
            }
            return result;
        }

        /// <summary>
        /// Fixed answer for this sensor type: the ACD file download is not offered for LCS tags.
        /// </summary>
        public bool DownloadOfAcdFileOptionIsRelevant()
        {
            return false;
        }

        /// <summary>
        /// Fixed answer for this sensor type: the ACE file download is offered for LCS tags.
        /// </summary>
        public bool DownloadOfAceFileOptionIsRelevant()
        {
            return true;
        }

        /// <summary>
        /// Marks the tag as needing recalculation and saves it. The recalculation file type is
        /// replaced only when modifyFileType is true. Without a wrapped tag, nothing happens.
        /// </summary>
        public void SetSensorTagMissToUpdateCalculatedData(FileTypeForRecalculation fileType, bool modifyFileType)
        {
            if (this.MyLcsSensorTag != null)
            {
                this.MyLcsSensorTag.MissToUpdateCalculatedData = true;
                if (modifyFileType)
                    this.MyLcsSensorTag.MyfileTypeForRecalculation = fileType;

                UpdateToDB();
            }
        }

        /// <summary>
        /// Clears the recalculation flag and saves; the stored file type is left unchanged.
        /// </summary>
        public void SetSensorTagMiss_Not_ToUpdateCalculatedData()
        {
            if (this.MyLcsSensorTag != null)
            {
                this.MyLcsSensorTag.MissToUpdateCalculatedData = false;
                UpdateToDB();
            }
        }

        /// <summary>
        /// A key that matches no row does nothing instead of throwing.
        /// </summary>
        protected override void DelCalculatedDataForSensorTag(int calculatedDataForSensorTagId)
        {
            var temp = eFDbContext.CalculatedDataForLcsSensorTags.Find(calculatedDataForSensorTagId);
            if (temp != null)
            {
                eFDbContext.CalculatedDataForLcsSensorTags.Remove(temp);
                eFDbContext.SaveChanges();
            }
        }

        /// <summary>
        /// The order matters: the tag's lines go first, then its calculated data through
        /// DeleteCalculatedDataEntryInDB, and the tag row last, each with its own save, so rows
        /// that refer to the tag are removed before it. Any exception is logged and not thrown, and
        /// the saves already made stay in place.
        /// </summary>
        public void DeleteSensorTag()
        {
            try
            {
                var loggerLinesForSel = from lcsline in eFDbContext.LcsLoglines
                                        where lcsline.ProbeId == this.MyLcsSensorTag.SensorTagId
                                        select lcsline;
                eFDbContext.LcsLoglines.RemoveRange(loggerLinesForSel);
                eFDbContext.SaveChanges();

                DeleteCalculatedDataEntryInDB();

                eFDbContext.LcsSensorTags.Remove(eFDbContext.LcsSensorTags.Find(this.MyLcsSensorTag.LcsSensorTagId));
                eFDbContext.SaveChanges();
                // After deletion the wrapper holds no tag, which IsValid reports.
                MyLcsSensorTag = null;
            }
            catch (Exception ex)
            {
                var logMessage = "Delete a sensor sensor tag went wrong: " + ex.ToString();
                MWebLogger.Log(DateTime.UtcNow, LogSeverity.ERROR, Helper.System, logMessage);
            }
        }

        /// <summary>
        /// Accepts a new LcsCertificate only when the current one is not fixed, or when
        /// alsoUpdateWhenFixedValues overrides that. The new object is taken if it is a different
        /// object and not from Excel, or if the current certificate has no creation date and the
        /// new one has. The old certificate is then marked historical and saved, the field switches
        /// to the new one, and UpdateToDB stores it. With no current certificate, an error is
        /// logged instead.
        /// </summary>
        public void UpdateCertificateObjectAndCreateEvtHistory(ISensorTagCertificate certificateObject, bool alsoUpdateWhenFixedValues)
        {
            Console.WriteLine("In SetCertificateObject");
            if (myLcsCertificate != null)
            {
                if (MyLcsSensorTag.LcsCertificateId != null &&
                    certificateObject is LcsCertificate)
                {

                    LcsCertificate newC = (LcsCertificate)certificateObject;
                    // Compares the two objects with !=, which without an operator overload on
                    // LcsCertificate tests reference identity, so a separate object with equal
                    // values counts as changed.
                    bool certificateObjectChanged = newC != this.myLcsCertificate;
                    // An Excel certificate fails the first test below and is accepted only through
                    // the creation-date test. Example: the current certificate has no
                    // DateForCreation and an Excel certificate with a date arrives, so it is
                    // accepted; a later Excel certificate is then refused, because the current
                    // certificate now has a date.
                    bool temp = newC.dataSource == DataSource.Excel;
                    bool temp1 = (this.myLcsCertificate.DateForCreation == null);

                    // It should not be possible to update a manually fixed certificate set up (ignore if requested).
                    // Excel files, have a date stamp (CalTime), 
                    // and it is always necessary to compare with the latest certificate,
                    // so that old certificates accepts Excel file containing older data.
                    if ((!myLcsCertificate.FixedCertificateValues) || alsoUpdateWhenFixedValues)
                    {
                        if ((certificateObjectChanged && (!temp))
                             || (temp1 && newC.DateForCreation != null))
                        {
                            // Historical storage
                            this.myLcsCertificate.IsHistoricalData = true;
                            eFDbContext.Modified(this.myLcsCertificate);
                            eFDbContext.SaveChanges();
                            this.myLcsCertificate = newC;
                            UpdateToDB();
                        }
                    }
                }
            }
            else
            {
                string logMessage = "Error: Certificate does not exist for Lcs Sensor tag: "
                    + MyLcsSensorTag.SerialNo + ", id = " + MyLcsSensorTag.LcsSensorTagId.ToString();
                MWebLogger.Log(DateTime.UtcNow, LogSeverity.ERROR, Helper.System, logMessage);
            }
        }

        /// <summary>
        /// Streams the customer's tags with this serial number and returns the first whose id
        /// differs from this wrapper's tag, or null when this tag is the only one.
        /// </summary>
        public ISensorTag GetSensorTagWithSameSerialNb()
        {
            foreach (var temp in from sen in eFDbContext.LcsSensorTags
                                 where this.MyLcsSensorTag.SerialNo == sen.SerialNo
                                 && sen.CustomerId == MyLcsSensorTag.CustomerId
                                 select sen)
            {
                if (temp.SensorTagId != this.MyLcsSensorTag.SensorTagId)
                    return temp;
            }
            return null;
        }
        /// <summary>
        /// A null or empty serial number becomes Helper.NoName, and any other is trimmed, so " A1 "
        /// and "A1" find the same tag. With no match, a tag is created under the not-defined tag
        /// from the supplied objects. With a match, its certificate is loaded and the supplied data
        /// goes through UpdateCertificateAndSensorDataForExistingSensor. In both cases the wrapper
        /// ends up holding the returned tag.
        /// </summary>
        public ISensorTag FindOrAddSensor_And_UpdateCertificate(Customer myCustomer, string probeSerialnumber, 
            object sensorTagObj, object certificateObj)
        {
            if (probeSerialnumber == null || (probeSerialnumber != null) && probeSerialnumber.Length == 0)
                probeSerialnumber = Helper.NoName; // Default name for sensors
            else
                probeSerialnumber = probeSerialnumber.Trim();

            var probe = (from p in eFDbContext.LcsSensorTags
                         where p.CustomerId == myCustomer.CustomerId
                         && p.SerialNo == probeSerialnumber
                         select p).FirstOrDefault();

            if (probe == null)
            {
                ISensorTag sensorTag;
                // no sensor with same probe serial-no was found - lets create one
                AddNewSensorToNotDefTag(out sensorTag, myCustomer, probeSerialnumber, null, sensorTagObj, 
                    certificateObj);
                // The created tag also becomes the wrapper's tag, so later calls on this wrapper
                // act on it.
                probe = (LcsSensorTag)sensorTag;
                MyLcsSensorTag = probe;
            }
            else
            {
                MyLcsSensorTag = probe;
                // The certificate is loaded before the update step, because
                // UpdateCertificateObjectAndCreateEvtHistory compares against myLcsCertificate.
                myLcsCertificate = eFDbContext.LcsCertificates.Find(MyLcsSensorTag.LcsCertificateId);

                UpdateCertificateAndSensorDataForExistingSensor(sensorTagObj, certificateObj);
            }
            return MyLcsSensorTag;
        }

        /// <summary>
        /// Acts only when newSensorTag is an LcsSensorTag. With an LcsCertificate, the certificate
        /// is first offered to UpdateCertificateObjectAndCreateEvtHistory, which does not override
        /// fixed certificate values. Then logger serial number, firmware version and type are
        /// copied onto the tag and saved, but only when at least one of them differs. An
        /// LcsSensorTag without an LcsCertificate throws, and a null or non-LCS first argument does
        /// nothing.
        /// </summary>
        public void UpdateCertificateAndSensorDataForExistingSensor(object newSensorTag, object newCertificate)
        {
            if (newSensorTag != null && newSensorTag is LcsSensorTag)
            {
                LcsSensorTag lcsSensorTag = (LcsSensorTag)newSensorTag;
                if (newCertificate != null && newCertificate is LcsCertificate)
                {
                    LcsCertificate lcsCertificate = (LcsCertificate)newCertificate;
                    // Update Meas.Certificate , if Excel data
                    this.UpdateCertificateObjectAndCreateEvtHistory(lcsCertificate, false);


                    if ((MyLcsSensorTag.LoggerserialNo != lcsSensorTag.LoggerserialNo) ||
                            (MyLcsSensorTag.LoggerFirmwareVersion != lcsSensorTag.LoggerFirmwareVersion) ||
                                (MyLcsSensorTag.LoggerType != lcsSensorTag.LoggerType))
                    {
                        { // sensortag changed
                            MyLcsSensorTag.LoggerserialNo = lcsSensorTag.LoggerserialNo;
                            MyLcsSensorTag.LoggerFirmwareVersion = lcsSensorTag.LoggerFirmwareVersion;
                            MyLcsSensorTag.LoggerType = lcsSensorTag.LoggerType;
                            UpdateToDB();
                        }
                    }
                }
                else
                {
                    throw new Exception("AddNewSensorToNotDefTag: unkwown newSensorSetupData" + newSensorTag.GetType()?.ToString());
                }
            }
        }

        /// <summary>
        /// Writes lines one at a time through AddOrUpdateLogLine on eFDbContext. Every fifth item
        /// asks for an immediate save, which also writes the adds still pending on the same
        /// context, and the UnitOfWork is replaced at that point. Example: with 12 items, the save
        /// at item 5 writes items 1 to 5, the one at item 10 writes 6 to 10, and items 11 and 12 go
        /// out with the SaveChanges after the loop. The first error message ends the loop and is
        /// logged and returned.
        /// </summary>
        protected override string StoreAllDataOneByOne(List<ILoggerline> loggerlines, DateTime dateTimeStart)
        {
            string logMessage = null;
            // Auto-detect is turned off on each new UnitOfWork, and it is disposed and recreated
            // at every fifth item.
            UnitOfWork unitOfWork = new UnitOfWork(new EFDbContext());
            unitOfWork.DisableAutoDetect();
            int cnt = 0;
            var lLcsLogLines = loggerlines.Cast<LcsLogline>().ToList();
			foreach (LcsLogline logLine in lLcsLogLines)
            {
                cnt++;
                if (cnt % 5 == 0) // try save one line by one each 5th time
                {
                    // Change context each 5th loglines to limit the load on context (to limit time to save to db).
                    logMessage = AddOrUpdateLogLine(false, logLine, true);
                    unitOfWork.Dispose();
					unitOfWork = new UnitOfWork(new EFDbContext());
					unitOfWork.DisableAutoDetect();
                    if (logMessage != null)
                        break;
                }
                else
                {
                    logMessage = AddOrUpdateLogLine(false, logLine, false);
                    if (logMessage != null)
                        break;
                }
            }
            // The lines still pending on eFDbContext are saved first, then the UnitOfWork that is
            // current at the end. That UnitOfWork is the one recreated after the last fifth line.
            eFDbContext.SaveChanges();
            unitOfWork.Save();
            if (logMessage != null)
                MWebLogger.Log(Repository.UniqueInstance, DateTime.UtcNow, LogSeverity.ERROR, "DatabaseHandler: ", logMessage);
            unitOfWork.Dispose();
            unitOfWork = null;

            // Measured from the caller's dateTimeStart, so the logged time also covers work done
            // before this method.
            TimeSpan timeUsed = DateTime.UtcNow - dateTimeStart;
            string txt = "Data stored using addRangeIsPossible == FALSE, LCS sensor id id = " + lLcsLogLines[0].ProbeId.ToString() +
                ", nb of lines: " + lLcsLogLines.Count().ToString() + ", used time (sec) = " + timeUsed.TotalSeconds.ToString();
            MWebLogger.Log(Repository.UniqueInstance, DateTime.UtcNow, LogSeverity.INFORMATION, Helper.System, txt);
            return logMessage;
        }
        /// <summary>
        /// Adds all lines with one AddRange and writes them with a single save, so the batch is
        /// stored or rejected as a whole. A failure is logged and returned as false, not thrown.
        /// The sensor id in the success log is read from the first line.
        /// </summary>
        protected override bool StoreAllDataInRange(List<ILoggerline> loggerlines, DateTime dateTimeStart)
        {
            bool result = true;
            var lLcsLogLines = loggerlines.Cast<LcsLogline>().ToList();
            try 
            {
                // A separate short-lived context keeps the batch out of eFDbContext's tracked set,
                // and using disposes it right after the save.
                using (EFDbContext ctx = new EFDbContext())
                {
                    ctx.LcsLoglines.AddRange(lLcsLogLines);
                    ctx.SaveChanges();
                }
                TimeSpan timeUsed = DateTime.UtcNow - dateTimeStart;
                string txt = "Data stored using addRangeIsPossible == TRUE, lcs sensor id = " + lLcsLogLines[0].ProbeId.ToString() +
                    ", nb of lines: " + lLcsLogLines.Count().ToString() + ", used time (sec) = " + timeUsed.TotalSeconds.ToString();
                MWebLogger.Log(Repository.UniqueInstance, DateTime.UtcNow, LogSeverity.INFORMATION, Helper.System, txt);
            }
            catch(Exception ex)
            {
                string txt = "SERIOUS Error: Storing 'Range' failed, nb of data = " +
                    lLcsLogLines.Count().ToString() + ",  Exception: = " + ex?.ToString();
                MWebLogger.Log(Repository.UniqueInstance, DateTime.UtcNow, LogSeverity.ERROR, Helper.System, txt);
                result = false;
            }
            return result;
        }

        public string StoreLoggerlines(List<ILoggerline> loglines, bool mightContainMilliSeconds, out bool cannotBeProceeded)
        {
           return StoreLoggerlinesCommon(loglines, mightContainMilliSeconds, out cannotBeProceeded);
        }

        /// <summary>
        /// Upserts one line keyed by ProbeId and ReceivedTime. A new line is added and saved only
        /// when saveChgs is true; an existing one gets the incoming values copied on and is saved
        /// at once. Each attempt runs in a TransactionScope. Update exceptions are retried, up to
        /// five attempts in all, and any other exception stops at once. Returns null on success, or
        /// the error text when no attempt stored the line.
        /// </summary>
        public string AddOrUpdateLogLine(bool mightContainMilliSeconds, ILoggerline loggerline, bool saveChgs)
        {
            string res = null;
            var pll = (from p in eFDbContext.LcsLoglines
                       where p.ReceivedTime == loggerline.ReceivedTime
                       && p.ProbeId == loggerline.ProbeId
                       select p).FirstOrDefault();

            bool notstored = true;

            // Counts attempts, the first one included.
            int maxretries = 5;

            int counter = 0;
            for (; counter < maxretries; counter++)
            {
                // Each attempt opens its own scope, so a failed attempt is rolled back before the
                // next one starts.
                using (var ts = new TransactionScope())
                {
                    try
                    {
                        // A retry looks the line up again, as another writer may have stored it.
                        if (counter > 0)
                            pll = eFDbContext.LcsLoglines.Where(p => p.ReceivedTime == loggerline.ReceivedTime && p.ProbeId == loggerline.ProbeId).FirstOrDefault();
                        // A line with the same ProbeId and ReceivedTime is updated; any other line
                        // is added.
                        if (pll == null)
                        {
                            // With saveChgs false, the add stays pending on the context and the
                            // scope completes without writing anything; a later SaveChanges on the
                            // same context stores it.
                            eFDbContext.LcsLoglines.Add((LcsLogline)loggerline);
                            if (saveChgs)
                                eFDbContext.SaveChanges();                     // <= used to save the whole range of data
                        }
                        else
                        {
                            // Auto-detect is switched on only for this update. It is switched off
                            // again only after a successful save, so if the save throws, it stays
                            // on for the next attempt.
                            eFDbContext.EnableAutoDetect();
                            pll = eFDbContext.LcsLoglines.Where(p => p.ReceivedTime == loggerline.ReceivedTime
                                                     && p.ProbeId == loggerline.ProbeId)
                                                                    .FirstOrDefault<LcsLogline>();

                            pll.Set(loggerline);  // Slow
                            eFDbContext.Modified(pll);
                            eFDbContext.SaveChanges();
                            eFDbContext.DisableAutoDetect();
                        }
                        // Completing the scope commits; leaving the using block without Complete
                        // rolls the transaction back.
                        ts.Complete();
                        
                        notstored = false;
                        break;
                    }
                    catch (Exception excep)
                    {
                        // Only these two exact types are retried, not their subclasses. A failed
                        // add is removed from the context first, so the next attempt does not save
                        // it twice.
                        if (excep.GetType() == typeof(System.Data.Entity.Core.UpdateException) ||
                        excep.GetType() == typeof(System.Data.Entity.Infrastructure.DbUpdateException))
                        {   // ok, it is assumed to go fine in next shot.
                            if (pll == null)
                                eFDbContext.LcsLoglines.Remove((LcsLogline)loggerline);
                            continue;
                        }
                        else
                        {
                            string txt1 = "SERIOUS ERROR: COULD NOT STORE DATA: " + excep.ToString();
                            MWebLogger.Log(Repository.UniqueInstance, DateTime.UtcNow, LogSeverity.ERROR, Helper.System, txt1);
                            break;
                        }
                    }
                }
            }
            // counter holds the index of the attempt that succeeded, so one retry leaves 1, and
            // five failed attempts leave 5. Example: a DbUpdateException on the first attempt and
            // success on the second logs a warning with 1 and returns null.
            if (counter > 0)
            {
                string txt1 = "WARNING: Number of needed Retries (" + counter.ToString() + "),  ";
                MWebLogger.Log(Repository.UniqueInstance, DateTime.UtcNow, LogSeverity.ERROR, Helper.System, txt1);
            }
            // notstored stays true after five update failures and also after any other exception
            // at the first attempt; both cases return the same text.
            if (notstored)
            {
                string txt1 = "SERIOUS ERROR: save operations could not be done in: " + maxretries.ToString() + " attempts";
                MWebLogger.Log(Repository.UniqueInstance, DateTime.UtcNow, LogSeverity.ERROR, Helper.System, txt1);
                Console.WriteLine("The operation could not be completed in " + maxretries.ToString() + " tries.");
                res = txt1;
            }
            return res;
        }

        /// <summary>
        /// All of the tag's lines, oldest first and untracked, with or without
        /// intensive-measurement lines. The query runs to a list before the elements are typed as
        /// ILoggerline. Failures are logged and give null with exceptionWasThrown set.
        /// </summary>
        protected override List<ILoggerline> GetAllLogLinesTimelyOrderedAsNoTracking(
            bool includeIntensiveMeasurement, out bool exceptionWasThrown)
        {
            exceptionWasThrown = false;
            try
            {
                if (includeIntensiveMeasurement)
                {
                    var temp = from pll in eFDbContext.LcsLoglines
                               where pll.ProbeId == MyLcsSensorTag.LcsSensorTagId
                               orderby pll.ReceivedTime
                               select pll;

                    return temp.AsNoTracking().ToList().ToList<ILoggerline>();
                }
                else
                {
                    var temp = from pll in eFDbContext.LcsLoglines
                               where pll.ProbeId == MyLcsSensorTag.LcsSensorTagId && (int)pll.MeasurementTypes != (int)LcsMeasurementTypes.LCS_INTENS_MEAS
                               orderby pll.ReceivedTime
                               select pll;

                    return temp.AsNoTracking().ToList().ToList<ILoggerline>();
                }
            }
            catch (Exception ex)
            {
                exceptionWasThrown = true;
                string logMessage = "Warning: Exception when requesting GetAllLogLinesTimelyOrdered using lcs sensor tag id: "
                    + MyLcsSensorTag.LcsSensorTagId.ToString() + ": " + ex.ToString();
                MWebLogger.Log(DateTime.UtcNow, LogSeverity.ERROR, Helper.System, logMessage);
                return null;
            }
        }
        /// <summary>
        /// Same as the overload above, limited to an inclusive ReceivedTime window from
        /// firstDateTime to lastDateTime.
        /// </summary>
        protected override List<ILoggerline> GetAllLogLinesTimelyOrderedAsNoTracking(
            bool additionalProbe,  // Is not used in this method
            DateTime firstDateTime, DateTime lastDateTime,
            bool includeIntensiveMeasurement, out bool exceptionWasThrown)
        {
            exceptionWasThrown = false;
            try
            {
                if (includeIntensiveMeasurement)
                {
                    var temp = from pll in eFDbContext.LcsLoglines
                               where ((pll.ProbeId == MyLcsSensorTag.LcsSensorTagId)
                               && ((pll.ReceivedTime >= firstDateTime) && (pll.ReceivedTime <= lastDateTime)))
                               orderby pll.ReceivedTime
                               select pll;

                    return temp.AsNoTracking().ToList().ToList<ILoggerline>();
                }
                else
                {
                    var temp = from pll in eFDbContext.LcsLoglines
                               where ((pll.ProbeId == MyLcsSensorTag.LcsSensorTagId)
                               && ((pll.ReceivedTime >= firstDateTime) && (pll.ReceivedTime <= lastDateTime)
                                   && ((int)pll.MeasurementTypes != (int)LcsMeasurementTypes.LCS_INTENS_MEAS)))
                               orderby pll.ReceivedTime
                               select pll;
                    return temp.AsNoTracking().ToList().ToList<ILoggerline>();
                }
            }
            catch (Exception ex)
            {
                exceptionWasThrown = true;
                string logMessage = "Warning: Exception when requesting GetAllProbeLogLinesTimelyOrdered using MyLcsSensorTag.SensorTagId: "
                    + MyLcsSensorTag.SensorTagId.ToString() + ": " + ex.ToString();
                MWebLogger.Log(Repository.UniqueInstance, DateTime.UtcNow, LogSeverity.ERROR, Helper.System, logMessage);
                return null;
            }
        }
        /// <summary>
        /// Sets only the field on the wrapped tag; nothing reaches the database until UpdateToDB or
        /// another save on the tag.
        /// </summary>
        protected override void SetFirstLoggerlineReference(int loggerlineId)
        {
            MyLcsSensorTag.FirstLogLine = loggerlineId;
        }
        /// <summary>
        /// Like SetFirstLoggerlineReference, this only sets the field and leaves saving to a later
        /// call.
        /// </summary>
        protected override void SetLastLoggerlineReference(int loggerlineId)
        {
            MyLcsSensorTag.LatestLogLine = loggerlineId;
        }

        /// <summary>
        /// Queries the earliest line by ReceivedTime instead of following the stored FirstLogLine.
        /// It returns null when the tag has no lines, and null with exceptionWasThrown set when the
        /// query fails.
        /// </summary>
        protected override ILoggerline GetFirstLoggerline(out bool exceptionWasThrown)
        {
            exceptionWasThrown = false;
            try
            {
                return (from p in eFDbContext.LcsLoglines
                        where p.ProbeId == MyLcsSensorTag.LcsSensorTagId
                        orderby p.ReceivedTime
                        select p).FirstOrDefault();
            }
            catch (Exception ex)
            {
                string logMessage = "Warning: Exception when requesting GetFirstProbelogLine using MyLcsSensorTag.LcsSensorTagId: "
                    + MyLcsSensorTag.LcsSensorTagId.ToString() + ": " + ex.ToString();
                MWebLogger.Log(repository, DateTime.UtcNow, LogSeverity.ERROR, Helper.System, logMessage);
                exceptionWasThrown = true;
                return null;
            }
        }
        /// <summary>
        /// Newest line by ReceivedTime, found by a descending order and FirstOrDefault; failures
        /// are logged and flagged like GetFirstLoggerline.
        /// </summary>
        protected override ILoggerline GetLastLoggerline(out bool exceptionWasThrown)
        {
            exceptionWasThrown = false;
            try
            {
                return (from p in eFDbContext.LcsLoglines
                        where p.ProbeId == MyLcsSensorTag.LcsSensorTagId
                        orderby p.ReceivedTime descending
                        select p).FirstOrDefault();
            }
            catch (Exception ex)
            {
                string logMessage = "Warning: Exception when requesting 'GetLastProbelogLine' using MyLcsSensorTag.LcsSensorTagId: "
                    + MyLcsSensorTag.LcsSensorTagId.ToString() + ": " + ex.ToString();
                MWebLogger.Log(Repository.UniqueInstance, DateTime.UtcNow, LogSeverity.ERROR, Helper.System, logMessage);
                exceptionWasThrown = true;
                return null;
            }
        }
        public void CopyLoggerInformationToSensorTag()
        {
        }

        /// <summary>
        /// Key lookup through this wrapper's context, not tied to this tag's certificate reference.
        /// </summary>
        public override ISensorTagCertificate GetCertificateFromDb(int? id)
        {
            return eFDbContext.LcsCertificates.Find(id);
        }

        /// <summary>
        /// Only an ICL module can be found for an LCS tag: icl and voltageLogger are always
        /// returned as null. A module matches when it has ICL type, belongs to the tag's customer
        /// and holds this tag in ProbeId2; the first match is returned.
        /// </summary>
        public void ProvideReferencesToRemoteUnits(out IclModule iclModule, out Icl icl, out VoltageLogger voltageLogger)
        {
            icl = null;
            voltageLogger = null;
            iclModule = (from p in eFDbContext.IclModules
                         where p.MyConnectedModuletype == ConnectedModuletype.ICL &&
                         p.CustomerId == this.MyLcsSensorTag.CustomerId &&
                         p.ProbeId2 == this.MyLcsSensorTag.SensorTagId
                         select p).FirstOrDefault();
        }

        /// <summary>
        /// Removes this tag from the found module's second probe slot and disables that slot, so
        /// the module no longer points at the tag once it moves or is removed.
        /// </summary>
        public void RemoveReferences()
        {
            ProvideReferencesToRemoteUnits(out IclModule iclModule, out Icl icl, out VoltageLogger voltageLogger);

            if (iclModule != null)
            {
                if (iclModule.ProbeId2 == this.MyLcsSensorTag.SensorTagId)
                {
                    iclModule.ProbeId2 = null;
                    iclModule.Probe2Enabled = false;
                    eFDbContext.SaveChanges();
                }
            }
        }

        /// <summary>
        /// Moves the tag under the target customer's default tag and does nothing when that
        /// customer has none. RemoveReferences has to run before CustomerId changes, because its
        /// lookup filters on the tag's current customer.
        /// </summary>
        public void MoveSensor(Customer toCustomer)
        {
            var toTag = DatabaseLibrary.Helpers.TagHelper.GetDefaultTag(toCustomer); 
            if (toTag != null)
            {
                RemoveReferences();

                MyLcsSensorTag.TagId = toTag.TagId;
                MyLcsSensorTag.CustomerId = toCustomer.CustomerId;
                eFDbContext.Modified(MyLcsSensorTag);
                eFDbContext.SaveChanges();
            }
        }

        /// <summary>
        /// Records a billing event for the tag. First and latest times come from the stored line
        /// references and stay null when those are unset, while the line count is queried over all
        /// of the tag's lines.
        /// </summary>
        public void AddBillEvent(string userName, BillEventType billEventType)
        {
            var firstLoggerLine = GetFirstLoggerLine();
            var latestLoggerLine = GetLatestLoggerLine();
            DateTime? firstTime = null;
            DateTime? latestTime = null;
            if (firstLoggerLine != null)
                firstTime = firstLoggerLine.ReceivedTime;
            if (latestLoggerLine != null)
                latestTime = latestLoggerLine.ReceivedTime;

            // Counted by query at the time of the event, and paired with FULL_PERIOD and the
            // current time in the event.
            int nbOfLogLines = GetNumberOfLoggerlines();

            BillEvent billEvent = new BillEvent
            {
                CustomerId = (int)MyLcsSensorTag.CustomerId,
                LoginName = userName,
                TimeForEvent = DateTime.UtcNow,
                MyBillEventType = billEventType,
                MyTimeStamp = firstTime,
                SensorSerialNo = MyLcsSensorTag.SerialNo,
                WebApiSensortype = MyLcsSensorTag.MySensorTagType,
                MyTimeStamp2 = latestTime,
                NbOfLoglines = nbOfLogLines,
                NbOfLinesForPeriod = NbOfLoglinesForPeriod.FULL_PERIOD,
                NbOfLinesTime = DateTime.UtcNow
            };
            this.eFDbContext.BillEvents.Add(billEvent);
            this.eFDbContext.SaveChanges();
        }

        public int GetNumberOfLoggerlines()
        {
            return (from p in eFDbContext.LcsLoglines
                    where p.ProbeId == this.MyLcsSensorTag.SensorTagId
                    select p).Count<LcsLogline>();

        }

        /// <summary>
        /// The customer's LCS sensor tags that still sit under the not-defined tag (the default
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
            int notDefTagId = notDefTag.TagId;
            // ToList runs the query before the cast, so the conversion to ISensorTag happens in
            // memory.
            return eFDbContext.LcsSensorTags.Where(p => p.CustomerId == myCustomerId && p.TagId == notDefTagId).OrderBy(p => p.SerialNo).ToList().Cast<ISensorTag>().ToList();
        }

        /// <summary>
        /// All LCS sensor tags of the customer, ordered by serial number.
        /// </summary>
        public List<ISensorTag> GetAllSensorTags(int myCustomerId)
        {
            // Includes tags under every tag of the customer, the not-defined one among them.
            return eFDbContext.LcsSensorTags.Where(p => p.CustomerId == myCustomerId).OrderBy(p => p.SerialNo).ToList().Cast<ISensorTag>().ToList();
        }

        /// <summary>
        /// Deletes this tag's lines from startTime up to and including endTime in one save, then
        /// marks the tag and tells the data processor in the same way as DeleteLoggerLine does.
        /// </summary>
        public void DeleteLoggerLines(IMsgBrokerStoredConfig msgBrokerStoredConfig, DateTime startTime, DateTime endTime, int customerId, string userName, Guid? userID)
        {
            // The id is copied into a local so the query expression captures a plain int instead
            // of reading the wrapper's property.
            int sensorTagId = MyLcsSensorTag.LcsSensorTagId;
            // RemoveRange loads the matching rows and deletes them with the next save; both time
            // bounds are inclusive. The marking and message steps below run even when no line
            // matched.
            eFDbContext.LcsLoglines.RemoveRange(eFDbContext.LcsLoglines.Where(p => p.ProbeId == sensorTagId && p.ReceivedTime >= startTime && p.ReceivedTime <= endTime));
            eFDbContext.SaveChanges();

            // Send a msg to the data processor
            DataAndSensorBrokerMsg dataAndSensorBrokerMsg = new DataAndSensorBrokerMsg()
            {
                MySensorTagType = SensorTagType.LCS,
                TypeOfData = TypeOfDataInBrokerMsg.SPECIFIED_LINES_DELETED_DATA,
                SensorTagId = MyLcsSensorTag.LcsSensorTagId
            };
            // Since we can't be sure that the rawdata message arrives first we need to save it in db
            MyLcsSensorTag.MyProcessingState = SensorTagProcessingState.RECALCULATION_PENDING;
            eFDbContext.Modified(MyLcsSensorTag);
            eFDbContext.SaveChanges();

            // handle sensor message broker
            MsgBrokerSender msgBrokerSenderSensorTag = new MsgBrokerSender(
              msgBrokerStoredConfig.MySelectedMessageBrokerTech,
                "TrRawData",
                    msgBrokerStoredConfig.AzureBusQueueNameTr,
                    msgBrokerStoredConfig.AzureBusConnectionString);

            var sensorTagObjectAsArr = ObjectToByteHandler<DataAndSensorBrokerMsg>.ObjectToByteArray(dataAndSensorBrokerMsg);
            string textForRawDataSensorTag = string.Format("Selected Msg Broker sender forwards sensorTagType = '{0}' with sensor tag id = '{1}'",
                dataAndSensorBrokerMsg.MySensorTagType, dataAndSensorBrokerMsg.SensorTagId);
            var errResultSen = msgBrokerSenderSensorTag.ForwardReceivedMsg(
                sensorTagObjectAsArr, textForRawDataSensorTag, "RawDataFileHandler", LogSeverity.INFORMATION);
            if (errResultSen != null)
            {
                MWebLogger.Log(this.repository, DateTime.UtcNow, LogSeverity.INFORMATION, Helper.System, errResultSen);
            }
        }

        /// <summary>
        /// Number of this tag's lines from startTime up to and including endTime.
        /// </summary>
        public int NumberOfLoggerLines(DateTime startTime, DateTime endTime)
        {
            int sensorTagId = MyLcsSensorTag.LcsSensorTagId;
            // Counted in the database, with both bounds inclusive, so no rows are loaded.
            return eFDbContext.LcsLoglines.Count(p => p.ProbeId == sensorTagId && p.ReceivedTime >= startTime && p.ReceivedTime <= endTime);
        }

        /// <summary>
        /// The ICL module whose second channel is this LCS sensor, with the module's type.
        /// </summary>
        public bool DetailsForConnectedLogger(out int loggerId, out ConnectedModuletype connectedModuletype)
        {
            // Uses the same match as ProvideReferencesToRemoteUnits. With no module, it returns
            // false with loggerId 0 and NotSet.
            ProvideReferencesToRemoteUnits(out IclModule iclModule, out Icl icl, out VoltageLogger voltageLogger);
            if (iclModule != null)
            {
                loggerId = iclModule.IclModuleId;
                connectedModuletype = iclModule.MyConnectedModuletype;
                return true;
            }
            loggerId = 0;
            connectedModuletype = ConnectedModuletype.NotSet;
            return false;
        }

        /// <summary>
        /// Reads the six calculated-data rows and the alarm row the tag refers to, through this
        /// wrapper's context. A reference that is not set, or that points at no row, gives null.
        /// </summary>
        private void GetCalculatedDataFromDb(out CalculatedDataForLcsSensorTag c0, out CalculatedDataForLcsSensorTag c7, out CalculatedDataForLcsSensorTag c30, out CalculatedDataForLcsSensorTag cAll, out CalculatedDataForLcsSensorTag cAlarm, out CalculatedDataForLcsSensorTag cSetAlarm, out ISensorAlarm probeAlarm)
        {
            // Find first checks the rows this context already tracks and queries the database only
            // when none matches, so rows loaded earlier through this context come back without a
            // round trip.
            c0 = MyLcsSensorTag.CalculatedDataForProbe0Days.HasValue ? eFDbContext.CalculatedDataForLcsSensorTags.Find(MyLcsSensorTag.CalculatedDataForProbe0Days.Value) : null;
            c7 = MyLcsSensorTag.CalculatedDataForProbe7Days.HasValue ? eFDbContext.CalculatedDataForLcsSensorTags.Find(MyLcsSensorTag.CalculatedDataForProbe7Days.Value) : null;
            c30 = MyLcsSensorTag.CalculatedDataForProbe30Days.HasValue ? eFDbContext.CalculatedDataForLcsSensorTags.Find(MyLcsSensorTag.CalculatedDataForProbe30Days.Value) : null;
            cAll = MyLcsSensorTag.CalculatedDataForProbeAll.HasValue ? eFDbContext.CalculatedDataForLcsSensorTags.Find(MyLcsSensorTag.CalculatedDataForProbeAll.Value) : null;
            cAlarm = MyLcsSensorTag.CalculatedDataForProbeAlarm30days.HasValue ? eFDbContext.CalculatedDataForLcsSensorTags.Find(MyLcsSensorTag.CalculatedDataForProbeAlarm30days.Value) : null;
            cSetAlarm = MyLcsSensorTag.CalculatedDataForProbeShowSetAlarms.HasValue ? eFDbContext.CalculatedDataForLcsSensorTags.Find(MyLcsSensorTag.CalculatedDataForProbeShowSetAlarms.Value) : null;
            probeAlarm = MyLcsSensorTag.MyProbeAlarmId1.HasValue ? eFDbContext.LcsSensorTagAlarms.Find(MyLcsSensorTag.MyProbeAlarmId1.Value) : null;
        }
    }
}
