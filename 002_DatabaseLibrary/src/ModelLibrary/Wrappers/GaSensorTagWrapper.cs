/*
 * Wraps one galvanic-anode sensor tag and its certificate, both Entity Framework entities, and
 * carries out the tag-specific reads and writes named by the sensor-tag interfaces and the shared
 * base class. Each constructor loads the tag, and usually its certificate, into two fields that
 * nearly every member reads and many replace. Log lines are queried from the injected context by
 * probe id and received time, while calculated-data rows, certificates and new tags are often
 * written through short-lived EFDbContext instances. Changes to the tag go out through UpdateToDB,
 * which hands over to the base routine, and the protected overrides supply the Ga versions of the
 * steps the base class declares. Failures are mostly logged through MWebLogger and reported by
 * flags or null results rather than thrown.
 */
namespace ModelLibrary.Wrappers
{
    using System;
    using System.Collections.Generic;
    using System.Data.Entity;
    using System.Data.Entity.Validation;
    using System.Linq;
    using System.Transactions;
    using CommonNetCode.MessageBroker;
    using DatabaseLibrary.ModelLibrary;
    using DatabaseLibrary.ModelLibrary.Interfaces;
    using DatabaseLibrary.ModelLibrary.Wrappers;
    using DatabaseLibrary.Repositories;
    using ModelLibrary.DataClasses;
    using ModelLibrary.Helpers;
    using ModelLibrary.Interfaces;
    using ModelLibrary.Models;
    using ModelLibrary.SensorTagAndCertificate;

    /// <summary>
    /// Holds the tag in MyGaSensorTag and the certificate in myGaCertificate; a wrapper whose tag
    /// is null reports IsValid false, and most members then dereference the tag, so callers check
    /// IsValid or use a constructor that throws on a missing tag.
    /// </summary>
    public class GaSensorTagWrapper : SensorTagWrapperCommon, ISensorTagWrapper, ISensorTagAccessAndMaintenance, ISensorTagLoggerlineAccess
    {
        /// <summary>
        /// Replaced by several members (Reload, HandleCalculatedDataReference,
        /// HandleNewSensorTagOrCertificate, FindOrAddSensor_And_UpdateCertificate), so a reference
        /// taken earlier can point at an object this wrapper no longer uses.
        /// </summary>
        public GaSensorTag MyGaSensorTag { get; private set; }

        public override ISensorTag SensorTag { get { return this.MyGaSensorTag; } }

        /// <summary>
        /// Fixed label returned for every Ga wrapper, independent of the loaded tag.
        /// </summary>
        public string MWebConstant
        {
            get
            {
                return "GA - Galvanic Anode";
            }
        }

        /// <summary>
        /// Null both when no tag is loaded and when the loaded tag has no customer id.
        /// </summary>
        public int? CustomerId
        {
            get
            {
                if (this.MyGaSensorTag != null)
                {
                    return this.MyGaSensorTag.CustomerId;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Ga tags report no intensive measurements, so callers can skip that path for this type.
        /// </summary>
        public bool DoesTheSensorHaveIntensMeas { get { return false; } }

        /// <summary>
        /// Each read builds a new GaAndCertificate from the current fields, so later changes to the
        /// fields are not seen by a pair read earlier; the private setter splits a pair back into
        /// the two fields with casts that throw if the pair holds another sensor type.
        /// </summary>
        public ISensorTagAndCertificate SensorTagWrapperObjects { get => new GaAndCertificate(this.MyGaSensorTag, myGaCertificate); private set
            {
                MyGaSensorTag = (GaSensorTag)value.SensorTag;
                myGaCertificate = (GaCertificate)value.SensorTagCertificate;
            }
        }

        /// <summary>
        /// The certificate paired with MyGaSensorTag; it can be null when the tag has none or after
        /// HandleCertificateDataUpdate fails to find the stored row.
        /// </summary>
        private GaCertificate myGaCertificate;
        /// <summary>
        /// The setter casts, so assigning a certificate of another sensor type throws
        /// InvalidCastException.
        /// </summary>
        public override ISensorTagCertificate CertificateObject { get => myGaCertificate; set { myGaCertificate = (GaCertificate)value; } }

        /// <summary>
        /// Loads the tag by customer id and serial number; a null serial builds an empty wrapper,
        /// while a given serial requires both the tag and its certificate to be found.
        /// </summary>
        public GaSensorTagWrapper(IEFDbContext eFDbContext, IRepository repository, int customerId, string SerialNo)
        {
            this.eFDbContext = eFDbContext;
            this.repository = repository;

            // Null serial leaves both fields null, so IsValid returns false and no database read
            // is made.
            if (SerialNo == null)
            {
                // Do nothing
            }
            else
            {
                // The match needs both customer id and serial, since the same serial can exist
                // under several customers; FirstOrDefault takes one row if several match.
                this.MyGaSensorTag = eFDbContext.GaSensorTags.Where(p => (p.CustomerId == customerId && p.SerialNo == SerialNo)).FirstOrDefault();
                if (this.MyGaSensorTag != null)
                {
                    this.myGaCertificate = eFDbContext.GaCertificates.Find(this.MyGaSensorTag.CertificateId);
                }

                // Reached for any non-null serial, so a found tag without a stored certificate
                // ends construction with an exception.
                if (this.myGaCertificate == null)
                {
                    throw new Exception("Invalid reference to certificate: " + this.MyGaSensorTag.CertificateId.ToString());
                }
            }
        }

        /// <summary>
        /// Wraps an entity the caller already has; unlike the other constructors it does not throw
        /// when the tag or its certificate is missing, leaving myGaCertificate null instead.
        /// </summary>
        public GaSensorTagWrapper(IEFDbContext eFDbContext, IRepository repository, GaSensorTag gaSensorTag)
        {
            this.eFDbContext = eFDbContext;
            this.repository = repository;

            this.MyGaSensorTag = gaSensorTag;

            if (this.MyGaSensorTag != null)
            {
                this.myGaCertificate = eFDbContext.GaCertificates.Find(this.MyGaSensorTag.CertificateId);
            }
        }

        /// <summary>
        /// Deletes one calculated-data row through its own context, independent of the wrapper's
        /// context; an id with no row is ignored without error.
        /// </summary>
        protected override void DelCalculatedDataForSensorTag(int calculatedDataForSensorTagId)
        {
            using (EFDbContext dbContext = new EFDbContext())
            {
                var cdft = dbContext.CalculatedDataForGaSensorTags.Find(calculatedDataForSensorTagId);
                if (cdft != null)
                {
                    dbContext.CalculatedDataForGaSensorTags.Remove(cdft);
                    dbContext.SaveChanges();
                }
            }
        }

        /// <summary>
        /// Loads the tag by its primary key and requires both the tag and its certificate, throwing
        /// with the id in the message when either is missing.
        /// </summary>
        public GaSensorTagWrapper(IEFDbContext eFDbContext, IRepository repository, int gaSensorTagId)
        {
            this.eFDbContext = eFDbContext;
            this.repository = repository;
            this.MyGaSensorTag = eFDbContext.GaSensorTags.Find(gaSensorTagId);
            if (this.MyGaSensorTag != null)
            {
                this.myGaCertificate = eFDbContext.GaCertificates.Find(this.MyGaSensorTag.CertificateId);
            }
            else
            {
                throw new Exception("Sensor tag cannot be found: gaSensorTagId = '" + gaSensorTagId.ToString() + "'");
            }

            if (this.myGaCertificate == null)
            {
                throw new Exception("Invalid reference to certificate: " + this.MyGaSensorTag.CertificateId.ToString());
            }
        }

        /// <summary>
        /// Sets the reference in memory only; persisting it is left to a later UpdateToDB.
        /// </summary>
        protected override void SetFirstLoggerlineReference(int loggerlineId)
        {
            this.MyGaSensorTag.FirstLogLine = loggerlineId;
        }

        protected override void SetLastLoggerlineReference(int loggerlineId)
        {
            this.MyGaSensorTag.LatestLogLine = loggerlineId;
        }

        /// <summary>
        /// All saving of the tag and certificate goes through the shared base routine
        /// UpdateToDBCommon.
        /// </summary>
        public override void UpdateToDB()
        {
            UpdateToDBCommon();
        }
        
        /// <summary>
        /// Reads this tag's lines whose ReceivedTime lies between the two bounds, both inclusive,
        /// oldest first; AsNoTracking keeps the rows out of the wrapper's context, so edits to them
        /// are not saved by later SaveChanges calls.
        /// </summary>
        protected override List<ILoggerline> GetAllLogLinesTimelyOrderedAsNoTracking(bool additionalProbe, DateTime firstDateTime, DateTime lastDateTime, bool includeIntensiveMeasurement, out bool exceptionWasThrown)
        {
            exceptionWasThrown = false;
            try
            {
                // ToList runs the SQL before Cast, so the cast to ILoggerline happens in memory on
                // GaLogline objects rather than in the query.
                var lines = this.eFDbContext.GaLoglines.Where(p => p.ProbeId == this.MyGaSensorTag.SensorTagId && (p.ReceivedTime >= firstDateTime) && (p.ReceivedTime <= lastDateTime)).OrderBy(p => p.ReceivedTime).AsNoTracking().ToList().Cast<ILoggerline>().ToList();
                return lines;
            }
            catch (Exception e)
            {
                // On any failure the caller gets null with the flag set, so it must check the flag
                // rather than treat null as an empty result.
                exceptionWasThrown = true;
                string txt = "Warning: Exception when requesting GetAllLogLinesTimelyOrdered using sensor tag id : " + this.MyGaSensorTag.GaSensorTagId.ToString() + ": " + e.ToString();
                MWebLogger.Log(Repository.UniqueInstance, DateTime.UtcNow, LogSeverity.Error, Helper.System, txt);
                return null;
            }
        }

        /// <summary>
        /// Same as the ranged overload but without time bounds, returning every line of the tag
        /// oldest first.
        /// </summary>
        protected override List<ILoggerline> GetAllLogLinesTimelyOrderedAsNoTracking(bool includeIntensiveMeasurement, out bool exceptionWasThrown)
        {
            exceptionWasThrown = false;
            try
            {
                var lines = this.eFDbContext.GaLoglines.Where(p => p.ProbeId == this.MyGaSensorTag.SensorTagId).OrderBy(p => p.ReceivedTime).AsNoTracking().ToList().Cast<ILoggerline>().ToList();

                return lines;
            }
            catch (Exception e)
            {
                exceptionWasThrown = true;
                string txt = "Warning: Exception when requesting GetAllLogLinesTimelyOrdered using Ga sensor tag id: " + this.MyGaSensorTag.GaSensorTagId.ToString() + ": " + e.ToString();
                MWebLogger.Log(DateTime.UtcNow, LogSeverity.Error, Helper.System, txt);
                return null;
            }
        }

        /// <summary>
        /// Returns the oldest line of the tag, or null when it has none; a null with
        /// exceptionWasThrown false means no lines, a null with it true means the query failed.
        /// </summary>
        protected override ILoggerline GetFirstLoggerline(out bool exceptionWasThrown)
        {
            exceptionWasThrown = false;
            try
            {
                // This result is tracked by the wrapper's context, unlike the AsNoTracking reads
                // above.
                return this.eFDbContext.GaLoglines.Where(p => p.ProbeId == this.MyGaSensorTag.GaSensorTagId).OrderBy(p => p.ReceivedTime).FirstOrDefault();
            }
            catch (Exception e)
            {
                string txt = "Warning: Exception when requesting GetFirstProbelogLine using MyGaSensorTag.GaSensorTagId: " + this.MyGaSensorTag.GaSensorTagId.ToString() + ": " + e.ToString();
                MWebLogger.Log(repository, DateTime.UtcNow, LogSeverity.Error, Helper.System, txt);
                exceptionWasThrown = true;
                return null;
            }
        }

        /// <summary>
        /// True when at least one line of the tag has a ReceivedTime within the inclusive range;
        /// the query fetches at most one row and lets exceptions propagate.
        /// </summary>
        protected override bool AnyDataInRange(DateTime datetimeStart, DateTime dateTimeEnd)
        {
            var line = this.eFDbContext.GaLoglines.Where(p => p.ProbeId == this.MyGaSensorTag.GaSensorTagId && p.ReceivedTime >= datetimeStart && p.ReceivedTime <= dateTimeEnd).FirstOrDefault();
            if (line != null)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Mirror of GetFirstLoggerline, ordering by ReceivedTime descending so the first row is
        /// the newest.
        /// </summary>
        protected override ILoggerline GetLastLoggerline(out bool exceptionWasThrown)
        {
            exceptionWasThrown = false;
            try
            {
                return this.eFDbContext.GaLoglines.Where(p => p.ProbeId == this.MyGaSensorTag.GaSensorTagId).OrderByDescending(p => p.ReceivedTime).FirstOrDefault();
            }
            catch (Exception e)
            {
                string txt = "Warning: Exception when requesting 'GetLastProbelogLine' using MyGaSensorTag.GaSensorTagId: " + this.MyGaSensorTag.GaSensorTagId.ToString() + ": " + e.ToString();
                MWebLogger.Log(Repository.UniqueInstance, DateTime.UtcNow, LogSeverity.Error, Helper.System, txt);
                exceptionWasThrown = true;
                return null;
            }
        }

        /// <summary>
        /// Only checks that a tag entity is loaded, not that it or its certificate is stored.
        /// </summary>
        public bool IsValid()
        {
            if (this.MyGaSensorTag != null)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Inserts the calculated-data row when its key is 0, otherwise copies its values onto the
        /// stored row with that key through a fresh context; a key that matches no row changes
        /// nothing.
        /// </summary>
        public void AddCalculatedDataForSensor(ICalculatedDataWrapper cal)
        {
            var cdForProbe = (CalculatedDataForGaSensorTag)cal.CalculatedData;
            using (EFDbContext dbContext = new EFDbContext())
            {
                if (cal != null)
                {
                    // Key 0 marks an unsaved row; after SaveChanges the generated key is written
                    // back to cdForProbe, so the caller's object then carries the stored id.
                    if (cdForProbe.CalculatedDataForGaSensorTagId == 0)
                    {
                        dbContext.CalculatedDataForGaSensorTags.Add(cdForProbe);
                        dbContext.SaveChanges();
                    }
                    else
                    {
                        // The caller's object has its key cleared to 0 before the copy, so after
                        // the call it no longer holds the row id even though the stored row kept
                        // it.
                        var id = cdForProbe.CalculatedDataForGaSensorTagId;
                        cdForProbe.CalculatedDataForGaSensorTagId = 0;
                        var gamle = dbContext.CalculatedDataForGaSensorTags.Find(id);
                        if (gamle != null)
                        {
                            gamle.Set(cdForProbe);
                            dbContext.SaveChanges();
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Creates a new tag under the customer's not-defined tag, using defaults unless the setup
        /// data supplies a GaSensorTag and optionally a GaCertificate, then stores it through
        /// UpdateToDB and returns the tag object.
        /// </summary>
        public void AddNewSensorToNotDefTag(out ISensorTag sensorTag,
            Customer myCustomer,
            string serialNo,
            ILoggerModule logger,
            object newSensorSetupData1,
            object newSensorSetupData2)
        {
            // The not-defined tag is created first if it does not exist, so its id is always
            // available for the new sensor.
            int notDefTagId = TagWrapper.GiveMeNotdefTagIdAndCreateIfNotDef(this.repository, myCustomer);

            this.MyGaSensorTag = GaSensorTag.GetDefaultSensorTag();
            this.myGaCertificate = GaCertificate.GetDefaultCertificate();
            // Null setup data keeps both defaults; a GaSensorTag replaces the default tag, and a
            // second argument that is not a GaCertificate leaves the default certificate; any
            // other first argument throws.
            if (newSensorSetupData1 != null)
            {
                if (newSensorSetupData1 is GaSensorTag)
                {
                    this.MyGaSensorTag = (GaSensorTag)newSensorSetupData1;
                    if ((newSensorSetupData2 != null) && (newSensorSetupData2 is GaCertificate))
                    {
                        this.myGaCertificate = (GaCertificate)newSensorSetupData2;
                    }
                }
                else
                {
                    throw new Exception("AddNewSensorToNotDefTag: unkwown newSensorSetupData" + newSensorSetupData1.GetType().ToString());
                }
            }

            // These three fields are set on whichever tag object was chosen, so values in supplied
            // setup data for serial, tag and customer are overwritten.
            MyGaSensorTag.SerialNo = serialNo;
            MyGaSensorTag.TagId = notDefTagId;
            MyGaSensorTag.CustomerId = myCustomer.CustomerId;
            this.UpdateToDB();

            sensorTag = MyGaSensorTag;
        }
        
        /// <summary>
        /// Finds the customer's Ga tag by serial number and refreshes its certificate and logger
        /// details, or creates it under the not-defined tag when it does not exist; the returned
        /// tag is also the wrapper's current tag.
        /// </summary>
        public ISensorTag FindOrAddSensor_And_UpdateCertificate(Customer myCustomer, string probeSerialnumber, object sensorTagObj, object certificateObj)
        {
            ISensorTag retVal;

            // Null or empty serials become Helper.NoName, others are trimmed; a serial of only
            // spaces trims to an empty string and is searched as such rather than replaced.
            if ((probeSerialnumber == null) || ((probeSerialnumber != null) && (probeSerialnumber.Length == 0)))
            {
                probeSerialnumber = Helper.NoName;
            }
            else
            {
                probeSerialnumber = probeSerialnumber.Trim();
            }

            GaSensorTag existingGaSensorTag;
            // The lookup runs on the wrapper's context and only matches serials exactly as
            // normalised above.
            existingGaSensorTag = this.eFDbContext.GaSensorTags
                .Where(p => p.CustomerId == myCustomer.CustomerId && p.SerialNo == probeSerialnumber)
                .FirstOrDefault();
            // No logger module is passed when creating, so the setup objects go straight to
            // AddNewSensorToNotDefTag.
            if (existingGaSensorTag == null)
            {
                this.AddNewSensorToNotDefTag(out retVal, myCustomer, probeSerialnumber, null, sensorTagObj, certificateObj);
                
                existingGaSensorTag = (GaSensorTag)retVal;
                this.MyGaSensorTag = existingGaSensorTag;
            }
            else
            {
                // The certificate is read by the found tag's CertificateId before the update so
                // that the comparison in UpdateCertificateObjectAndCreateEvtHistory sees the
                // stored certificate.
                this.MyGaSensorTag = existingGaSensorTag;
                this.myGaCertificate = this.eFDbContext.GaCertificates.Find(MyGaSensorTag.CertificateId);
                this.UpdateCertificateAndSensorDataForExistingSensor(sensorTagObj, certificateObj);
            }

            return this.MyGaSensorTag;
        }

        /// <summary>
        /// Reads the lines of the last nbOfDays counted back from the newest known line, not from
        /// the current time, and stores the newest returned line as the tag's LatestLogLine;
        /// returns null when the tag has no LatestLogLine.
        /// </summary>
        public List<ILoggerline> GetLoggerlinesTimelyOrderedFromDBAndUpdateMax(int nbOfDays, out bool exceptionInSql)
        {
            List<ILoggerline> logLines = null;

            exceptionInSql = false;
            // The start comes from the stored LatestLogLine reference: if that line was received
            // at time T, nbOfDays = 7 asks for lines from T minus 7 days onward.
            ILoggerline lastLine = this.GetLatestLoggerLine();
            if (lastLine != null)
            {
                // Now: Get all lines for the time period asNoTracking and ordered
                DateTime dateTimeFromDate = lastLine.ReceivedTime.AddDays(-nbOfDays);
                logLines = this.GetAllLoggerlinesTimelyOrderedFromDB(dateTimeFromDate, true, out exceptionInSql);

                // The reference is moved only on a successful, non-empty read, and the last list
                // element is taken as the newest line.
                if ((!exceptionInSql) && (logLines != null) && (logLines.Count > 0))
                {
                    this.MyGaSensorTag.LatestLogLine = logLines[logLines.Count - 1].ProbeLogLineId;
                    this.UpdateToDB();
                }
            }

            return logLines;
        }

        /// <summary>
        /// Returns up to nbOfLoggerLines newest lines of the tag in ascending time order; with
        /// lines at t1 &lt; t2 &lt; t3 &lt; t4 and a count of 3, the query yields t4, t3, t2 and
        /// the reversal gives t2, t3, t4.
        /// </summary>
        public List<ILoggerline> GetLastestLoggerlinesTimelyOrderedFromDBAsNoTracking(int nbOfLoggerLines, bool includeIntensiveMeasurement, out bool exceptionInSql)
        {
            exceptionInSql = false;
            try
            {
                var logLines = this.eFDbContext.GaLoglines
                    .Where(pll => pll.ProbeId == this.MyGaSensorTag.SensorTagId)
                    .OrderByDescending(q => q.ReceivedTime)
                    .Take(nbOfLoggerLines).AsNoTracking().ToList();
                logLines.Reverse();
                return logLines.Cast<ILoggerline>().ToList();
            }
            catch (Exception)
            {
                // A failure gives null with exceptionInSql set; the exception itself is not logged
                // here.
                exceptionInSql = true;
            }

            return null;
        }

        public List<ISensorTag> GetAllSensorTags(int myCustomerId)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// All time plots stored for this tag's SensorTagId, in the order the database returns
        /// them.
        /// </summary>
        public List<ITimePlot> GetAllTimePlots()
        {
            return this.eFDbContext.TimePlotForGas
                .Where(p => p.SensorTagId == this.MyGaSensorTag.SensorTagId)
                .ToList().Cast<ITimePlot>().ToList();
        }
        
        public void CreateSensorTag(ILoggerModule logger, Tag tag, string sensorTagSerialNo)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Fetches the six calculated-data rows and the alarm of the tag, and when any is missing
        /// tries once to repair the tag's references and fetch again; every out value starts as
        /// null so a missing tag leaves them all null.
        /// </summary>
        public void GetCalculatedDataForGa(out CalculatedDataForGaSensorTag c0, out CalculatedDataForGaSensorTag c7, out CalculatedDataForGaSensorTag c30, out CalculatedDataForGaSensorTag cAll, out CalculatedDataForGaSensorTag cAlarm, out CalculatedDataForGaSensorTag cSetAlarm, out ISensorAlarm probeAlarm)
        {
            using (EFDbContext dbContext = new EFDbContext())
            {
                c0 = null;
                c7 = null;
                c30 = null;
                cAll = null;
                cAlarm = null;
                cSetAlarm = null;
                probeAlarm = null;
                var certificateProbe = dbContext.GaCertificates.Find(this.MyGaSensorTag.CertificateId);
                if (this.MyGaSensorTag != null)
                {
                    // All seven references must be set for the fast path; any null one leads to an
                    // UpdateToDB call and a logged error before reading.
                    if (
                        (this.MyGaSensorTag.CalculatedDataForProbe0Days != null) &&
                        (this.MyGaSensorTag.CalculatedDataForProbe7Days != null) &&
                        (this.MyGaSensorTag.CalculatedDataForProbe30Days != null) &&
                        (this.MyGaSensorTag.CalculatedDataForProbeAll != null) &&
                        (this.MyGaSensorTag.CalculatedDataForProbeAlarm30days != null) &&
                        (this.MyGaSensorTag.CalculatedDataForProbeShowSetAlarms != null) &&
                        (this.MyGaSensorTag.MyProbeAlarmId1 != null))
                    {
                        // OK
                    }
                    else
                    {
                        this.UpdateToDB();
                        string txt1 = "A Reference to a calculatedDataForProbe was missing for Tr Sensor tag= " + this.MyGaSensorTag.GaSensorTagId.ToString() + ", " + this.MyGaSensorTag.SerialNo;
                        MWebLogger.Log(this.repository, DateTime.UtcNow, LogSeverity.Error, Helper.System, txt1);
                    }

                    // The reading is done by GetCalculatedDataFromDb, which gives null both for an
                    // unset reference and for one that points at no row.
                    GetCalculatedDataFromDb(out c0, out c7, out c30, out cAll, out cAlarm, out cSetAlarm, out probeAlarm);

                    // A null here after the earlier check means a reference points at a row that
                    // does not exist; each such dangling id is cleared to null below so that it
                    // counts as missing.
                    if ((c0 == null) || (c7 == null) ||
                        (c30 == null) || (cAll == null)||
                        (cAlarm == null) || (cSetAlarm == null) || (probeAlarm == null))
                    {
                        string txt7 = "Faulty reference stored to  a calculatedDataForProbe or Alarm for GaSensorTagId= " + this.MyGaSensorTag.GaSensorTagId.ToString() + this.MyGaSensorTag.SerialNo;
                        MWebLogger.Log(this.repository, DateTime.UtcNow, LogSeverity.Error, Helper.System, txt7);

                        // Each reference is checked on its own, so only dangling ids are cleared
                        // and valid ones keep their rows.
                        if (dbContext.CalculatedDataForGaSensorTags.Find(this.MyGaSensorTag.CalculatedDataForProbe0Days) == null)
                        {
                            this.MyGaSensorTag.CalculatedDataForProbe0Days = null;
                        }

                        if (dbContext.CalculatedDataForGaSensorTags.Find(this.MyGaSensorTag.CalculatedDataForProbe7Days) == null)
                        {
                            this.MyGaSensorTag.CalculatedDataForProbe7Days = null;
                        }

                        if (dbContext.CalculatedDataForGaSensorTags.Find(this.MyGaSensorTag.CalculatedDataForProbe30Days) == null)
                        {
                            this.MyGaSensorTag.CalculatedDataForProbe30Days = null;
                        }

                        if (dbContext.CalculatedDataForGaSensorTags.Find(this.MyGaSensorTag.CalculatedDataForProbeAll) == null)
                        {
                            this.MyGaSensorTag.CalculatedDataForProbeAll = null;
                        }

                        if (dbContext.CalculatedDataForGaSensorTags.Find(this.MyGaSensorTag.CalculatedDataForProbeAlarm30days) == null)
                        {
                            this.MyGaSensorTag.CalculatedDataForProbeAlarm30days = null;
                        }

                        if (dbContext.CalculatedDataForGaSensorTags.Find(this.MyGaSensorTag.CalculatedDataForProbeShowSetAlarms) == null)
                        {
                            this.MyGaSensorTag.CalculatedDataForProbeShowSetAlarms = null;
                        }

                        if (dbContext.GaSensorTagAlarms.Find(this.MyGaSensorTag.MyProbeAlarmId1) == null)
                        {
                            this.MyGaSensorTag.MyProbeAlarmId1 = null;
                        }

                        // The cleared references are saved before reading again, and the second
                        // read uses the tag as it stands after this update.
                        this.UpdateToDB();

                        this.GetCalculatedDataFromDb(out c0, out c7, out c30, out cAll,out cAlarm, out cSetAlarm, out probeAlarm);

                        // If rows are still missing after the repair the out values stay null and
                        // only a serious error is logged; nothing is thrown.
                        if ((c0 == null) || (c7 == null) ||
                            (c30 == null) || (cAll == null) ||
                            (cAlarm == null) || (cSetAlarm == null) ||
                            (probeAlarm == null))
                        {
                            txt7 = "SERIOUS ERROR: Unsuccessfull attempt to recreate references to a CalculatedDataForGaSensorTags for id = " + this.MyGaSensorTag.GaSensorTagId.ToString() + ", " + this.MyGaSensorTag.SerialNo;
                            MWebLogger.Log(this.repository, DateTime.UtcNow, LogSeverity.Error, Helper.System, txt7);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Wraps the six rows from GetCalculatedDataForGa in CalculatedDataForGaWrapper objects
        /// sharing the wrapper's context and repository; each row is wrapped as returned, so a
        /// wrapper can hold null when the repair did not succeed, and probeAlarm is passed through
        /// unwrapped.
        /// </summary>
        public void GetCalculatedDataForSensor(out ICalculatedDataWrapper c0, out ICalculatedDataWrapper c7, out ICalculatedDataWrapper c30, out ICalculatedDataWrapper cAll, out ICalculatedDataWrapper cAlarm, out ICalculatedDataWrapper cSetAlarm, out ISensorAlarm probeAlarm)
        {
            this.GetCalculatedDataForGa(out CalculatedDataForGaSensorTag dbc0,
                out CalculatedDataForGaSensorTag dbc7,
                out CalculatedDataForGaSensorTag dbc30,
                out CalculatedDataForGaSensorTag dbcAll,
                out CalculatedDataForGaSensorTag dbcAlarm,
                out CalculatedDataForGaSensorTag dbcSetAlarm,

                out probeAlarm);

            c0 = new CalculatedDataForGaWrapper(dbc0, this.eFDbContext, this.repository);
            c7 = new CalculatedDataForGaWrapper(dbc7, this.eFDbContext, this.repository);
            c30 = new CalculatedDataForGaWrapper(dbc30, this.eFDbContext, this.repository);
            cAll = new CalculatedDataForGaWrapper(dbcAll, this.eFDbContext, this.repository);
            cAlarm = new CalculatedDataForGaWrapper(dbcAlarm, this.eFDbContext, this.repository);
            cSetAlarm = new CalculatedDataForGaWrapper(dbcSetAlarm, this.eFDbContext, this.repository);
        }

        /// <summary>
        /// Same fetch and repair as the full overload, but only the 0-day, alarm and set-alarm rows
        /// are wrapped; the others and the alarm are read and then dropped.
        /// </summary>
        public void GetCalculatedDataForSensor(out ICalculatedDataWrapper c0, out ICalculatedDataWrapper cAlarm, out ICalculatedDataWrapper cSetAlarm)
        {
            this.GetCalculatedDataForGa(out CalculatedDataForGaSensorTag dbc0,
                out CalculatedDataForGaSensorTag dbc7,
                out CalculatedDataForGaSensorTag dbc30,
                out CalculatedDataForGaSensorTag dbcAll,
                out CalculatedDataForGaSensorTag dbcAlarm,
                out CalculatedDataForGaSensorTag dbcSetAlarm,

                out ISensorAlarm probeAlarm);

            c0 = new CalculatedDataForGaWrapper(dbc0, this.eFDbContext, this.repository);
            cAlarm = new CalculatedDataForGaWrapper(dbcAlarm, this.eFDbContext, this.repository);
            cSetAlarm = new CalculatedDataForGaWrapper(dbcSetAlarm, this.eFDbContext, this.repository);
        }

        public ICalculatedData GetCalculatedDataForSensor(int calculatedDataId)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Resolves the stored FirstLogLine id through the wrapper's context without querying by
        /// time; null when no reference is set or when the id no longer matches a line.
        /// </summary>
        public ILoggerline GetFirstLoggerLine()
        {
            if (this.MyGaSensorTag.FirstLogLine.HasValue)
            {
                return this.eFDbContext.GaLoglines.Find(this.MyGaSensorTag.FirstLogLine);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Counterpart of GetFirstLoggerLine for the LatestLogLine reference;
        /// GetLoggerlinesTimelyOrderedFromDBAndUpdateMax and GetNbOfLoggerlines depend on it to
        /// anchor their time windows.
        /// </summary>
        public ILoggerline GetLatestLoggerLine()
        {
            if (this.MyGaSensorTag.LatestLogLine.HasValue)
            {
                return this.eFDbContext.GaLoglines.Find(this.MyGaSensorTag.LatestLogLine);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Looks the alarm up by the tag's MyProbeAlarmId1 in the wrapper's context.
        /// </summary>
        public ISensorAlarm GetProbeAlarmId1()
        {
            return this.eFDbContext.GaSensorTagAlarms.Find(this.MyGaSensorTag.MyProbeAlarmId1);
        }

        /// <summary>
        /// Saves changes to an alarm that already exists by marking it modified; id 0 is rejected
        /// because an unsaved alarm has no row to update.
        /// </summary>
        public void StoreProbeAlarmId1(ISensorAlarm pa)
        {
            if (pa.SensorAlarmId == 0)
            {
                throw new Exception("StoreProbeAlarmId1(ISensorAlarm pa): pa.SensorAlarmId == 0)");
            }

            // The cast requires a GaSensorTagAlarm; an alarm of another sensor type throws
            // InvalidCastException.
            this.eFDbContext.Modified((GaSensorTagAlarm)pa);
            this.eFDbContext.SaveChanges();
        }

        /// <summary>
        /// Re-derives FirstLogLine from the log lines themselves and saves it, setting it to null
        /// when the tag has no lines; on a query failure the reference is left as it was and an
        /// error bit is recorded instead.
        /// </summary>
        public ILoggerline UpdateFirstLoggerlineFromDB(out bool exceptionInSql)
        {
            GaLogline logline = (GaLogline)this.GetFirstLoggerline(out exceptionInSql);
            if (!exceptionInSql)
            {
                if (logline != null)
                {
                    this.MyGaSensorTag.FirstLogLine = logline.ProbeLogLineId;
                }
                else
                {
                    this.MyGaSensorTag.FirstLogLine = null;
                }

                this.UpdateToDB();
            }
            else
            {
                // The bit and its storage are handled by the base class; the returned logline is
                // null in this branch.
                SetAndStoreBitInDetectedSQLErrors(ErrorContants.ErrUpdateFirstLoggerlineFromDB);
            }

            return logline;
        }
        
        /// <summary>
        /// Same as UpdateFirstLoggerlineFromDB but for the newest line and the LatestLogLine
        /// reference.
        /// </summary>
        public ILoggerline UpdateLastLoggerLineFromDB(out bool exceptionInSql)
        {
            GaLogline logline = (GaLogline)this.GetLastLoggerline(out exceptionInSql);
            if (!exceptionInSql)
            {
                if (logline != null)
                {
                    this.MyGaSensorTag.LatestLogLine = logline.ProbeLogLineId;
                }
                else
                {
                    this.MyGaSensorTag.LatestLogLine = null;
                }

                this.UpdateToDB();
            }
            else
            {
                SetAndStoreBitInDetectedSQLErrors(ErrorContants.ErrUpdateLastLoggerLineFromDB);
            }
            return logline;
        }

        /// <summary>
        /// Replaces both fields with the rows the wrapper's context returns for the current ids; if
        /// that context already tracks the tag, Find returns that tracked object rather than a
        /// fresh read.
        /// </summary>
        public void Reload()
        {
            this.MyGaSensorTag = this.eFDbContext.GaSensorTags.Find(this.MyGaSensorTag.SensorTagId);
            this.myGaCertificate = eFDbContext.GaCertificates.Find(this.MyGaSensorTag.CertificateId);
        }

        /// <summary>
        /// Deletes one log line, marks the tag as being updated and saves it, then sends a
        /// DeletedLoggerLines message so that other processing can react; customerId, userName and
        /// userID are not used here.
        /// </summary>
        public void DeleteLoggerLine(IMsgBrokerStoredConfig msgBrokerStoredConfig, int loggerLineID, int customerId, string userName, Guid? userID)
        {
            // The line is removed and saved before the message is built, so a send failure leaves
            // the line deleted.
            var loggerLine = eFDbContext.GaLoglines.Find(loggerLineID);
            eFDbContext.GaLoglines.Remove(loggerLine);
            eFDbContext.SaveChanges();

            var msg = new DataAndSensorBrokerMsg();
            msg.MySensorTagType = SensorTagType.Ga;
            msg.TypeOfData = TypeOfDataInBrokerMsg.DeletedLoggerLines;
            msg.SensorTagId = this.MyGaSensorTag.GaSensorTagId;
            // The processing state is saved together with the tag before sending, so receivers of
            // the message find the tag already marked.
            this.MyGaSensorTag.MyProcessingState = SensorTagProcessingState.BeingUpdated;

            this.eFDbContext.Modified(this.MyGaSensorTag);
            eFDbContext.SaveChanges();

            // Sender type, queue name and connection string all come from the stored broker
            // configuration; the message is serialised to bytes before sending.
            MsgBrokerSender msgSender = new MsgBrokerSender(msgBrokerStoredConfig.MySelectedMessageBrokerTech, "TrRawData", msgBrokerStoredConfig.AzureBusQueueNameTr, msgBrokerStoredConfig.AzureBusConnectionString);

            byte[] outMsgData = ModelLibrary.Helpers.ObjectToByteHandler<DataAndSensorBrokerMsg>.ObjectToByteArray(msg);

            string clientDescription = $"Selected Msg Broker sender forwards sensorTagType = '{msg.MySensorTagType.ToString()}' with sensor tag id = '{msg.SensorTagId}'";
            // The sender reports failure by returning an error text rather than throwing, and that
            // text is only logged as a warning here.
            string exceptionErrorMsg = msgSender.ForwardReceivedMsg(outMsgData, clientDescription, "RawDataFileHandler", LogSeverity.Warning);
            if (exceptionErrorMsg != null)
            {
                MWebLogger.Log(this.repository, DateTime.UtcNow, LogSeverity.Warning, Helper.System, exceptionErrorMsg);
            }
        }

        /// <summary>
        /// Direct lookup by line id in the wrapper's context, without checking that the line
        /// belongs to this tag.
        /// </summary>
        public ILoggerline GetLoggerLine(int loggerLineId)
        {
            return eFDbContext.GaLoglines.Find(loggerLineId);
        }

        public List<IntensivInfo> GetAllIntensivInfoFromLoggerlinesTimelyOrderedFromDBAsNoTracking(DateTime firstDateTime, DateTime lastDateTime, bool includeIntensiveMeasurement, out bool exceptionWasThrown)
        {
            throw new NotImplementedException();
        }

        protected override string StoreAllDataOneByOne(List<ILoggerline> loggerlines, DateTime dateTimeStart)
        {
            string retVal = null;
            // The wrapper's context is swapped out because AddOrUpdateLogLine works on
            // this.eFDbContext; the temporary contexts must take its place for the duration of the
            // loop.
            var previousContext = eFDbContext;
            this.eFDbContext = new EFDbContext();
            eFDbContext.DisableAutoDetect();
            int j = 0;
            var lines = loggerlines.Cast<GaLogline>().ToList();
            foreach (var elem in lines)
            {
                j++;
                // Every fifth line is saved with saveChgs true, which writes that line together
                // with the up to four lines added before it on the same context.
                if ((j % 5) == 0)
                {
                    // The context is replaced after each batch whether or not the save succeeded,
                    // so a failed batch does not carry tracked entities into the next one.
                    retVal = this.AddOrUpdateLogLine(false, elem, true);
                    eFDbContext.Dispose();
                    eFDbContext = new EFDbContext();
                    eFDbContext.DisableAutoDetect();
                    if (retVal == null)
                    {
                        continue;
                    }
                    else
                    {
                        break;
                    }
                }
                else
                {
                    // Lines between batch points are only added to the context; a non-null result
                    // stops the loop at the first failure.
                    retVal = this.AddOrUpdateLogLine(false, elem, false);
                    if (retVal != null)
                    {
                        break;
                    }
                }
            }

            // Saves whatever is left after the last full batch of five; after a break it also
            // saves any lines added since the last batch.
            eFDbContext.SaveChanges();

            if (retVal != null)
            {
                MWebLogger.Log(Repository.UniqueInstance, DateTime.UtcNow, LogSeverity.Error, "DatabaseHandler: ", retVal);
            }

            eFDbContext.Dispose();
            // The previous context is put back for later calls on this wrapper.
            eFDbContext = previousContext;
            
            // Time is measured from the caller's dateTimeStart, so it includes any work done
            // before this method.
            var useTime = DateTime.UtcNow - dateTimeStart;

            string txt = "Data stored using addRangeIsPossible == FALSE, Tr sensor id id = " + lines[0].ProbeId.ToString() + ", nb of lines: " + lines.Count().ToString() + ", used time (sec) = " + useTime.TotalSeconds.ToString();
            MWebLogger.Log(Repository.UniqueInstance, DateTime.UtcNow, LogSeverity.Warning, Helper.System, txt);
            return retVal;
        }

        /// <summary>
        /// Inserts all lines in one AddRange and a single SaveChanges on a fresh context, so they
        /// are stored together or not at all; returns false after logging when that fails.
        /// </summary>
        protected override bool StoreAllDataInRange(List<ILoggerline> loggerlines, DateTime dateTimeStart)
        {
            bool storedOK = true;
            List<GaLogline> lines = loggerlines.Cast<GaLogline>().ToList();

            try
            {
                // The fresh context keeps the inserted lines out of the wrapper's context, which
                // is left untouched.
                using (EFDbContext dbContext = new EFDbContext())
                {
                    dbContext.GaLoglines.AddRange(lines);
                    dbContext.SaveChanges();
                }

                var useTime = DateTime.UtcNow - dateTimeStart;

                string txt = "Data stored using addRangeIsPossible == TRUE, Tr sensor id = " + lines[0].ProbeId.ToString() + ", nb of lines: " + lines.Count().ToString() + ", used time (sec) = " + useTime.TotalSeconds.ToString();
                MWebLogger.Log(Repository.UniqueInstance, DateTime.UtcNow, LogSeverity.Warning, Helper.System, txt);
            }
            catch (Exception e)
            {
                // The caller learns only the false result; the exception is written to the log.
                string txt = "SERIOUS Error: Storing 'Range' failed, nb of data = " + lines.Count().ToString() + ",  Exception: = " + e?.ToString();
                MWebLogger.Log(Repository.UniqueInstance, DateTime.UtcNow, LogSeverity.Error, Helper.System, txt);
                storedOK = false;
            }

            return storedOK;
        }

        /// <summary>
        /// Storing is decided by the base routine StoreLoggerlinesCommon, which has the range and
        /// one-by-one overrides above available.
        /// </summary>
        public string StoreLoggerlines(List<ILoggerline> loglines, bool mightContainMilliSeconds, out bool cannotBeProceeded)
        {
            return this.StoreLoggerlinesCommon(loglines, mightContainMilliSeconds, out cannotBeProceeded);
        }

        /// <summary>
        /// Inserts a line or updates the stored line with the same probe id and received time,
        /// inside a transaction, retrying up to five times on update exceptions; returns null on
        /// success or an error text after all attempts fail.
        /// </summary>
        public string AddOrUpdateLogLine(bool mightContainMilliSeconds, ILoggerline loggerline, bool saveChgs)
        {
            string retVal = null;
            // A line is matched by probe id and ReceivedTime only, so a second line with the same
            // time for the same probe updates the first instead of adding a row.
            GaLogline exstLogLine = this.eFDbContext.GaLoglines.Where(p => p.ReceivedTime == loggerline.ReceivedTime && p.ProbeId == loggerline.ProbeId).FirstOrDefault();
            bool storedOK = false;
            // With five attempts, success on the first try leaves j at 0, success on the third
            // leaves j at 2, and five failures leave j at 5.
            int nbOfRetries = 5;
            int j = 0;
            for (j = 0; j < nbOfRetries; j++)
            {
                // Leaving the scope without Complete rolls back the ambient transaction, so a
                // failed attempt leaves no partial write.
                using (TransactionScope scope = new TransactionScope())
                {
                    try
                    {
                        // A retry looks the line up again, as another writer may have stored it.
                        if (j > 0)
                            exstLogLine = this.eFDbContext.GaLoglines.Where(p => p.ReceivedTime == loggerline.ReceivedTime && p.ProbeId == loggerline.ProbeId).FirstOrDefault();
                        // When saveChgs is false the new line is only added to the context, and
                        // the completed scope holds no write; the line is stored by a later
                        // SaveChanges.
                        if (exstLogLine == null)
                        {
                            this.eFDbContext.GaLoglines.Add((GaLogline)loggerline);
                            if (saveChgs)
                            {
                                this.eFDbContext.SaveChanges();
                            }
                        }
                        else
                        {
                            // Auto-detect is switched on for the update and back off after it,
                            // matching the disabled state that StoreAllDataOneByOne sets on its
                            // contexts.
                            eFDbContext.EnableAutoDetect();
                            exstLogLine = this.eFDbContext.GaLoglines.Where(p => p.ReceivedTime == loggerline.ReceivedTime && p.ProbeId == loggerline.ProbeId).FirstOrDefault();
                            // Set copies the incoming values onto the stored entity, and Modified
                            // forces the whole row to be written.
                            exstLogLine.Set(loggerline);
                            this.eFDbContext.Modified(exstLogLine);
                            this.eFDbContext.SaveChanges();
                            eFDbContext.DisableAutoDetect();
                        }

                        scope.Complete();
                        storedOK = true;
                        break;
                    }
                    catch (Exception e)
                    {
                        // Only the two Entity Framework update exception types are retried,
                        // compared by exact type, so subclasses fall through to the error branch.
                        if ((e.GetType() == typeof(System.Data.Entity.Core.UpdateException)) || (e.GetType() == typeof(System.Data.Entity.Infrastructure.DbUpdateException)))
                        {
                            // A line that was being added is taken out of the context so the next
                            // attempt does not try to insert it a second time.
                            if (exstLogLine == null)
                                this.eFDbContext.GaLoglines.Remove((GaLogline)loggerline);
                            continue;
                        }
                        else
                        {
                            // Any other exception ends the attempts at once, leaving storedOK
                            // false.
                            string txt = "SERIOUS ERROR: COULD NOT STORE DATA: " + e.ToString();
                            MWebLogger.Log(Repository.UniqueInstance, DateTime.UtcNow, LogSeverity.Error, Helper.System, txt);
                            break;
                        }
                    }
                }
            } // for

            // Logged at error level whenever at least one extra attempt was needed, even if it
            // succeeded.
            if (j > 0)
            {
                string txt = "WARNING: Number of needed Retries (" + j.ToString() + "),  ";
                MWebLogger.Log(Repository.UniqueInstance, DateTime.UtcNow, LogSeverity.Error, Helper.System, txt);
            }

            // The returned text is what StoreAllDataOneByOne and other callers test for non-null
            // to detect failure.
            if (!storedOK)
            {
                string txt = "SERIOUS ERROR: save operations could not be done in: " + nbOfRetries.ToString() + " attempts";
                MWebLogger.Log(Repository.UniqueInstance, DateTime.UtcNow, LogSeverity.Error, Helper.System, txt);
                Console.WriteLine("The operation could not be completed in " + nbOfRetries.ToString() + " tries.");
                retVal = txt;
            }

            return retVal;
        }

        /// <summary>
        /// Counts all lines of the tag; noErrorOcurred is always set to true and query failures
        /// propagate as exceptions.
        /// </summary>
        public int GetNbOfLoggerlines(out bool noErrorOcurred)
        {
            noErrorOcurred = true;
            return this.eFDbContext.GaLoglines.Where(p => p.ProbeId == this.MyGaSensorTag.SensorTagId).Count();
        }

        /// <summary>
        /// Counts the tag's lines received at or after the given time.
        /// </summary>
        public int GetNbOfLoggerlines(DateTime dateTimeFromDate)
        {
            return this.eFDbContext.GaLoglines.Where(p => p.ProbeId == this.MyGaSensorTag.SensorTagId && p.ReceivedTime >= dateTimeFromDate).Count();
        }

        /// <summary>
        /// Counts lines from nbOfDays before the newest line up to it; with the newest line at time
        /// T and nbOfDays 30, lines from T minus 30 days onward are counted, and 0 is returned when
        /// the tag has no LatestLogLine.
        /// </summary>
        public int GetNbOfLoggerlines(int nbOfDays)
        {
            int nbOfLogLines = 0;
            ILoggerline latetsLine = this.GetLatestLoggerLine();
            if (latetsLine != null)
            {
                DateTime dateTimeStart = latetsLine.ReceivedTime.AddDays(-1 * nbOfDays); // Negative nb of days
                nbOfLogLines = this.eFDbContext.GaLoglines.Where(p => p.ProbeId == this.MyGaSensorTag.GaSensorTagId && p.ReceivedTime >= dateTimeStart).Count();
            }

            return nbOfLogLines;
        }

        /// <summary>
        /// Fixed per sensor type: Ga offers the ACE download option and not the ACD one.
        /// </summary>
        public bool DownloadOfAcdFileOptionIsRelevant()
        {
            return false;
        }

        public bool DownloadOfAceFileOptionIsRelevant()
        {
            return true;
        }

        public bool DetailsForConnectedLogger(out int loggerId, out ConnectedModuletype connectedModuletype)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Flags the tag so calculated data is recomputed later and saves it; the file type is
        /// changed only when modifyFileType is true, and nothing happens without a loaded tag.
        /// </summary>
        public void SetSensorTagMissToUpdateCalculatedData(FileTypeForRecalculation fileType, bool modifyFileType)
        {
            if (this.MyGaSensorTag != null)
            {
                this.MyGaSensorTag.MissToUpdateCalculatedData = true;
                if (modifyFileType)
                {
                    MyGaSensorTag.MyfileTypeForRecalculation = fileType;
                }
                this.UpdateToDB();
            }
        }

        /// <summary>
        /// Clears the recompute flag and saves; nothing happens without a loaded tag.
        /// </summary>
        public void SetSensorTagMiss_Not_ToUpdateCalculatedData()
        {
            if (this.MyGaSensorTag != null)
            {
                this.MyGaSensorTag.MissToUpdateCalculatedData = false;
                this.UpdateToDB();
            }
        }

        /// <summary>
        /// Deletes the tag's log lines, then its calculated data, then the tag itself, clearing
        /// MyGaSensorTag on success; failures are logged, not thrown.
        /// </summary>
        public void DeleteSensorTag()
        {
            try
            {
                // The query is not run until RemoveRange, which loads the matching lines before
                // deleting them.
                var loggerLinesInDb = eFDbContext.GaLoglines
                .Where(trline => trline.ProbeId == this.MyGaSensorTag.SensorTagId);

                eFDbContext.GaLoglines.RemoveRange(loggerLinesInDb);
                eFDbContext.SaveChanges();

                // Each step saves separately, so a failure in a later step leaves the earlier
                // deletions in place.
                this.DeleteCalculatedDataEntryInDB();

                eFDbContext.GaSensorTags.Remove(eFDbContext.GaSensorTags.Find(this.MyGaSensorTag.GaSensorTagId));
                eFDbContext.SaveChanges();

                // Clearing the field makes IsValid false, and later calls that read the tag will
                // then fail.
                this.MyGaSensorTag = null;
            }
            catch (Exception e)
            {
                string mesg = "Delete a sensor sensor tag went wrong: " + e.ToString();
                MWebLogger.Log(DateTime.UtcNow, LogSeverity.Error, Helper.System, mesg);
            }
        }

        /// <summary>
        /// Replaces the held certificate with certificateObject when the rules below allow, after
        /// marking the old one as historical and saving it; a held certificate that is null is only
        /// logged.
        /// </summary>
        public void UpdateCertificateObjectAndCreateEvtHistory(ISensorTagCertificate certificateObject, bool alsoUpdateWhenFixedValues)
        {
            Console.WriteLine("In SetCertificateObject");

            // Nothing changes unless a certificate is held, the tag has a CertificateId and the
            // new object is a GaCertificate.
            if (this.myGaCertificate != null)
            {
                if (this.MyGaSensorTag.CertificateId.HasValue)
                {
                    if (certificateObject is GaCertificate)
                    {
                        var ga = (GaCertificate)certificateObject;

                        // Compared with !=, so passing the very object already held counts as not
                        // new.
                        bool isNewCertificate = (ga != this.myGaCertificate);
                        // Certificates whose data source is Rs232FromWeb are not taken by the
                        // new-certificate rule alone.
                        bool isCertificateFromRS232 = (ga.dataSource == DataSource.Rs232FromWeb);
                        // True when the held certificate has no creation date and the new one has;
                        // this allows the switch even for an RS232 certificate.
                        bool createOkHistoryRecord = (!this.myGaCertificate.DateForCreation.HasValue) && ga.DateForCreation.HasValue;

                        // A held certificate with fixed values is kept unless the caller passes
                        // alsoUpdateWhenFixedValues; for example, fixed values and false change
                        // nothing whatever the new certificate is.
                        if ((!this.myGaCertificate.FixedCertificateValues) || alsoUpdateWhenFixedValues)
                        {
                            if (((isNewCertificate) && (!isCertificateFromRS232)) || (createOkHistoryRecord && (ga.DateForCreation.HasValue)))
                            {
                                // The old certificate stays stored as history rather than being
                                // deleted, and is saved before the wrapper moves on to the new
                                // one.
                                this.myGaCertificate.IsHistoricalData = true;
                                this.eFDbContext.Modified(this.myGaCertificate);
                                this.eFDbContext.SaveChanges();

                                // The new certificate becomes the wrapper's certificate and
                                // UpdateToDB stores it through the base routine.
                                this.myGaCertificate = ga;
                                this.UpdateToDB();
                            }
                        }
                    }
                }
            }
            else
            {
                string txt = "Error: Certificate does not exist for Ga Sensor tag: " + this.MyGaSensorTag.SerialNo + ", id = " + this.MyGaSensorTag.GaSensorTagId.ToString();
                MWebLogger.Log(System.DateTime.UtcNow, LogSeverity.Error, Helper.System, txt);
            }
        }

        /// <summary>
        /// Applies a new certificate and logger details to an existing tag; both objects must be of
        /// the Ga types, a null or other-typed tag object does nothing, and a Ga tag with a null or
        /// other-typed certificate throws.
        /// </summary>
        public void UpdateCertificateAndSensorDataForExistingSensor(object newSensorTag, object newCertificate)
        {
            if (newSensorTag != null)
            {
                if (newSensorTag is GaSensorTag)
                {
                    var newGaSensorTag = (GaSensorTag)newSensorTag;

                    if ((newCertificate != null) && (newCertificate is GaCertificate))
                    {
                        var gaCertificate = (GaCertificate)newCertificate;

                        // Passing false keeps certificates with fixed values unchanged.
                        this.UpdateCertificateObjectAndCreateEvtHistory(gaCertificate, false);

                        // The three logger fields are copied together and saved once, only when at
                        // least one of them differs.
                        if ((this.MyGaSensorTag.LoggerserialNo != newGaSensorTag.LoggerserialNo) ||
                            (this.MyGaSensorTag.LoggerFirmwareVersion != newGaSensorTag.LoggerFirmwareVersion) ||
                            (this.MyGaSensorTag.LoggerType != newGaSensorTag.LoggerType))
                        {
                            this.MyGaSensorTag.LoggerserialNo = newGaSensorTag.LoggerserialNo;
                            this.MyGaSensorTag.LoggerFirmwareVersion = newGaSensorTag.LoggerFirmwareVersion;
                            this.MyGaSensorTag.LoggerType = newGaSensorTag.LoggerType;
                            this.UpdateToDB();
                        }
                    }
                    else
                    {
                        throw new Exception("AddNewSensorToNotDefTag: unkwown newSensorSetupData" + newSensorTag.GetType().ToString());
                    }
                }
            }
        }

        /// <summary>
        /// Returns another tag of the same customer with the same serial number, or null when this
        /// tag is the only one; the query runs on the wrapper's context.
        /// </summary>
        public ISensorTag GetSensorTagWithSameSerialNb()
        {
            foreach (var probe in this.eFDbContext.GaSensorTags.Where(
                sen => this.MyGaSensorTag.SerialNo == sen.SerialNo && sen.CustomerId == this.MyGaSensorTag.CustomerId))
            {
                // The tag itself is matched by the query too, so it is skipped by comparing ids.
                if (probe.SensorTagId != this.MyGaSensorTag.SensorTagId)
                {
                    return probe;
                }
            }

            return null;
        }

        public void CopyLoggerInformationToSensorTag()
        {
        }

        /// <summary>
        /// Lookup by certificate id in the wrapper's context; a null id or unknown id gives null.
        /// </summary>
        public override ISensorTagCertificate GetCertificateFromDb(int? id)
        {
            return (ISensorTagCertificate)this.eFDbContext.GaCertificates.Find(id);
        }

        /// <summary>
        /// Copies the in-memory tag onto the row the wrapper's context returns for its id and saves
        /// it; a tag with no stored row is only logged.
        /// </summary>
        protected override void HandleSensorTagDataUpdate()
        {
            int sensorTagId = this.MyGaSensorTag.GaSensorTagId;
            // If the context already tracks MyGaSensorTag, Find returns that same object and the
            // copy is onto itself.
            var inDbSensorTag = eFDbContext.GaSensorTags.Find(sensorTagId);
            if (inDbSensorTag != null)
            {
                // The two false arguments restrict what Set copies; their meaning lies in
                // GaSensorTag.Set.
                inDbSensorTag.Set(this.MyGaSensorTag, false, false);
                this.eFDbContext.Modified(inDbSensorTag);
                this.eFDbContext.SaveChanges();
            }
            else
            {
                string txt = "ERROR: A Ga sensor tag cannot be fetched from DB: '" + this.MyGaSensorTag.GaSensorTagId.ToString()+ "', sn = '" + this.MyGaSensorTag.SerialNo + "'";
                MWebLogger.Log(this.repository, DateTime.UtcNow, LogSeverity.Error, Helper.System, txt);
            }
        }

        /// <summary>
        /// Copies the held certificate onto a freshly reloaded stored row and saves it, then makes
        /// that stored row the wrapper's certificate.
        /// </summary>
        protected override void HandleCertificateDataUpdate()
        {
            Console.WriteLine("HandleCertificateDataUpdate");
            using (EFDbContext dbContext = new EFDbContext())
            {
                var certId = this.myGaCertificate.GaCertificateId;
                var certInDB = dbContext.GaCertificates.Find(certId);
                if (certInDB != null)
                {
                    // Reload discards any cached values so the copy starts from the current
                    // database row.
                    dbContext.Entry(certInDB).Reload();
                    certInDB.Set(this.myGaCertificate, false);
                    dbContext.SaveChanges();
                }
                else
                {
                    string txt = "ERROR: Ga Certificate data cannot be fetched from DB: '" + certId.ToString();
                    MWebLogger.Log(this.repository, DateTime.UtcNow, LogSeverity.Error, Helper.System, txt);
                }

                // Runs even when the row was not found, in which case myGaCertificate becomes
                // null; the object returned belongs to a context disposed at the end of this
                // block.
                this.myGaCertificate = certInDB;
            }
        }

        /// <summary>
        /// Like AddCalculatedDataForSensor, but takes the concrete row type, ignores null, and
        /// updates by copying listed fields instead of calling Set.
        /// </summary>
        private void AddCalculatedDataForGaSensorTag(CalculatedDataForGaSensorTag cal)
        {
            using (EFDbContext dbContext = new EFDbContext())
            {
                if (cal != null)
                {
                    // Key 0 means insert; after SaveChanges the generated key is written back to
                    // cal, which HandleCalculatedDataReference reads right after the call.
                    if (cal.CalculatedDataForGaSensorTagId == 0)
                    {
                        dbContext.CalculatedDataForGaSensorTags.Add(cal);
                        dbContext.SaveChanges();
                    }
                    else
                    {
                        // As in AddCalculatedDataForSensor, the caller's object loses its key
                        // before the copy.
                        var id = cal.CalculatedDataForGaSensorTagId;
                        cal.CalculatedDataForGaSensorTagId = 0;
                        var oldData = dbContext.CalculatedDataForGaSensorTags.Find(id);
                        if (oldData != null)
                        {
                            // Only these fields are copied, so any other field of the stored row
                            // keeps its value.
                            oldData.Edc = cal.Edc;
                            oldData.EdcDate = cal.EdcDate;
                            oldData.Eoff = cal.Eoff;
                            oldData.EoffDate = cal.EoffDate;
                            oldData.Uac = cal.Uac;
                            oldData.UacDate = cal.UacDate;
                            oldData.LatestAsDateTime = cal.LatestAsDateTime;
                            oldData.TooManyLogLines = cal.TooManyLogLines;
                            
                            oldData.IGaDc = cal.IGaDc;
                            oldData.IGaDcDate = cal.IGaDcDate;
                            oldData.IGaAc = cal.IGaAc;
                            oldData.IGaAcDate = cal.IGaAcDate;
                            oldData.RsGa = cal.RsGa;
                            oldData.RsGaDate = cal.RsGaDate;
                            
                            dbContext.SaveChanges();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gives the stored tag a calculated-data row for each of its six null references and an
        /// alarm when it has none, saves the references, and replaces MyGaSensorTag with the
        /// reloaded stored tag.
        /// </summary>
        protected override void HandleCalculatedDataReference()
        {
            using (EFDbContext dbContext = new EFDbContext())
            {
                var sensorTagId = this.MyGaSensorTag.SensorTagId;
                var inDbSensorTag = dbContext.GaSensorTags.Find(sensorTagId);
                // Reload makes the null checks below see the database values rather than anything
                // cached.
                dbContext.Entry(inDbSensorTag).Reload();

                // Each reference is filled only when null; references already set are kept even if
                // they point at no row, which GetCalculatedDataForGa handles by clearing them
                // first.
                if (inDbSensorTag.CalculatedDataForProbe0Days == null)
                {
                    var cal = new CalculatedDataForGaSensorTag();
                    cal.GaSensorTagId = inDbSensorTag.GaSensorTagId;
                    this.AddCalculatedDataForGaSensorTag(cal);
                    // The key was written back by the insert in AddCalculatedDataForGaSensorTag,
                    // which used its own context.
                    inDbSensorTag.CalculatedDataForProbe0Days = cal.CalculatedDataForGaSensorTagId;
                }

                if (inDbSensorTag.CalculatedDataForProbe7Days == null)
                {
                    var cal = new CalculatedDataForGaSensorTag();
                    cal.GaSensorTagId = inDbSensorTag.GaSensorTagId;
                    this.AddCalculatedDataForGaSensorTag(cal);
                    inDbSensorTag.CalculatedDataForProbe7Days = cal.CalculatedDataForGaSensorTagId;
                }

                if (inDbSensorTag.CalculatedDataForProbe30Days == null)
                {
                    var cal = new CalculatedDataForGaSensorTag();
                    cal.GaSensorTagId = inDbSensorTag.GaSensorTagId;
                    this.AddCalculatedDataForGaSensorTag(cal);
                    inDbSensorTag.CalculatedDataForProbe30Days = cal.CalculatedDataForGaSensorTagId;
                }

                if (inDbSensorTag.CalculatedDataForProbeAll == null)
                {
                    var cal = new CalculatedDataForGaSensorTag();
                    cal.GaSensorTagId = inDbSensorTag.GaSensorTagId;
                    this.AddCalculatedDataForGaSensorTag(cal);
                    inDbSensorTag.CalculatedDataForProbeAll = cal.CalculatedDataForGaSensorTagId;
                }

                if (inDbSensorTag.CalculatedDataForProbeAlarm30days == null)
                {
                    var cal = new CalculatedDataForGaSensorTag();
                    cal.GaSensorTagId = inDbSensorTag.GaSensorTagId;
                    this.AddCalculatedDataForGaSensorTag(cal);
                    inDbSensorTag.CalculatedDataForProbeAlarm30days = cal.CalculatedDataForGaSensorTagId;
                }

                if (inDbSensorTag.CalculatedDataForProbeShowSetAlarms == null)
                {
                    var cal = new CalculatedDataForGaSensorTag();
                    cal.GaSensorTagId = inDbSensorTag.GaSensorTagId;
                    this.AddCalculatedDataForGaSensorTag(cal);
                    inDbSensorTag.CalculatedDataForProbeShowSetAlarms = cal.CalculatedDataForGaSensorTagId;
                }

                // The alarm is added through this method's context, unlike the calculated-data
                // rows.
                if (inDbSensorTag.MyProbeAlarmId1 == null)
                {
                    var alarm1 = new GaSensorTagAlarm();
             
                    alarm1.GaSensorTagId = inDbSensorTag.GaSensorTagId;
                    dbContext.GaSensorTagAlarms.Add(alarm1);
                    dbContext.SaveChanges();
                    // The alarm id is found again by querying for alarms with this tag's id and
                    // taking the first one returned.
                    alarm1 = dbContext.GaSensorTagAlarms.Where(p => p.GaSensorTagId == inDbSensorTag.SensorTagId).FirstOrDefault();
                    if (alarm1 != null)
                    {
                        inDbSensorTag.MyProbeAlarmId1 = alarm1.GaSensorTagAlarmId;
                    }
                }

                // Saves all reference changes made above in one call.
                dbContext.SaveChanges();

                dbContext.Entry(inDbSensorTag).Reload();

                // The wrapper now holds an object from a context disposed at the end of this
                // block, so later changes reach the database only through the update paths that
                // look the row up again.
                this.MyGaSensorTag = inDbSensorTag;
            }
        }

        /// <summary>
        /// Inserts the tag when its id is 0 and the certificate when its GaSensorTagId is 0, links
        /// the certificate id back to the tag, and reports which of the two were new; validation
        /// errors are rethrown with their messages joined.
        /// </summary>
        protected override void HandleNewSensorTagOrCertificate(out bool probeIsNew, out bool certificateIsNew)
        {
            using (EFDbContext dbContext = new EFDbContext())
            {
                probeIsNew = false;
                certificateIsNew = false;

                try
                {
                    // Id 0 marks a tag that has never been saved.
                    if (this.MyGaSensorTag.GaSensorTagId == 0)
                    {
                        probeIsNew = true;

                        dbContext.GaSensorTags.Add(this.MyGaSensorTag);
                        dbContext.SaveChanges();

                        // Reload refreshes the inserted tag from the database after the insert.
                        dbContext.Entry(this.MyGaSensorTag).Reload();
                    }
                    else
                    {
                        // An existing tag is swapped for the stored row, so unsaved edits on the
                        // previous object are not carried into this method's context.
                        this.MyGaSensorTag = dbContext.GaSensorTags.Find(this.MyGaSensorTag.GaSensorTagId);
                        dbContext.Entry(this.MyGaSensorTag).Reload();
                    }
                }
                catch (DbEntityValidationException e)
                {
                    // The messages of all failing properties are joined with "; ", so errors "A"
                    // and "B" become "A; B" in the new exception text.
                    var errorMessages = e.EntityValidationErrors.SelectMany(x => x.ValidationErrors).Select(x => x.ErrorMessage);
                    var fullErrorMessage = string.Join("; ", errorMessages);

                    throw new DbEntityValidationException(e.Message + "SensorTag: The validation errors are: " + fullErrorMessage, e.EntityValidationErrors);
                }


                // The tag must be stored before this point, because the certificate takes the
                // tag's id as its GaSensorTagId.
                if ((this.myGaCertificate != null) && (this.myGaCertificate.GaSensorTagId == 0))
                {
                    try
                    {
                        certificateIsNew = true;

                        // The certificate is linked to the tag before insert; after the insert its
                        // generated id is available for the tag.
                        myGaCertificate.GaSensorTagId = this.MyGaSensorTag.GaSensorTagId;
                        this.myGaCertificate = dbContext.GaCertificates.Add(this.myGaCertificate);
                        dbContext.SaveChanges();
                    }
                    catch (DbEntityValidationException e)
                    {
                        var errorMessages = e.EntityValidationErrors.SelectMany(x => x.ValidationErrors).Select(x => x.ErrorMessage);
                        var fullErrorMessage = string.Join("; ", errorMessages);

                        throw new DbEntityValidationException(e.Message + "Certificate: The validation errors are: " + fullErrorMessage, e.EntityValidationErrors);
                    }

                    // Marking the whole tag modified writes all of its fields, not only
                    // CertificateId.
                    this.MyGaSensorTag.CertificateId = this.myGaCertificate.GaCertificateId;
                    dbContext.Entry(this.MyGaSensorTag).State = System.Data.Entity.EntityState.Modified;
                    dbContext.SaveChanges();
                }
            }
        }

        public void ProvideReferencesToRemoteUnits(out IclModule iclModule, out Icl icl, out VoltageLogger voltageLogger)
        {
            throw new NotImplementedException();
        }

        public void MoveSensor(Customer toCustomer)
        {
            throw new NotImplementedException();
        }

        public void DeleteLoggerLines(IMsgBrokerStoredConfig msgBrokerStoredConfig, DateTime startTime, DateTime endTime, int customerId, string userName, Guid? userID)
        {
            throw new NotImplementedException();
        }

        public int NumberOfLoggerLines(DateTime startTime, DateTime endTime)
        {
            throw new NotImplementedException();
        }

        public void RemoveReferences()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Records a bill event for this tag with its first and latest line times and its total
        /// line count; the tag must have a CustomerId, since reading Value on a null one throws.
        /// </summary>
        public void AddBillEvent(string userName, BillEventType billEventType)
        {
            // Both times come from the stored FirstLogLine and LatestLogLine references, not from
            // a query over the lines, and stay null when a reference is unset.
            ILoggerline first = this.GetFirstLoggerLine();
            ILoggerline latest = this.GetLatestLoggerLine();

            DateTime? firstReceivedTime = null;
            DateTime? latestReceivedTime = null;
            if (first != null)
            {
                firstReceivedTime = first.ReceivedTime;
            }

            if (latest != null)
            {
                latestReceivedTime = latest.ReceivedTime;
            }

            int nb  = this.GetNumberOfLoggerlines();

            // NbOfLoglines is the total count of the tag's lines, while the period field is set to
            // Day.
            var be = new BillEvent
            {
                CustomerId = this.MyGaSensorTag.CustomerId.Value,
                LoginName = userName,
                TimeForEvent = DateTime.UtcNow,
                MyBillEventType = billEventType,
                MyTimeStamp = firstReceivedTime,
                SensorSerialNo = this.MyGaSensorTag.SerialNo,
                WebApiSensortype = this.MyGaSensorTag.MySensorTagType,
                MyTimeStamp2 = latestReceivedTime,
                NbOfLoglines = nb,
                NbOfLinesForPeriod = NbOfLoglinesForPeriod.Day,
                NbOfLinesTime = DateTime.UtcNow
            };

            this.eFDbContext.BillEvents.Add(be);
            this.eFDbContext.SaveChanges();
        }

        /// <summary>
        /// Counts the tag's lines by SensorTagId.
        /// </summary>
        public int GetNumberOfLoggerlines()
        {
            return this.eFDbContext.GaLoglines.Where(
                p => p.ProbeId == this.MyGaSensorTag.SensorTagId).Count();
        }

        /// <summary>
        /// The customer's Ga sensor tags that still sit under the not-defined tag (the default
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
            return eFDbContext.GaSensorTags.Where(p => p.CustomerId == myCustomerId && p.TagId == notDefTagId).OrderBy(p => p.SerialNo).ToList().Cast<ISensorTag>().ToList();
        }

        /// <summary>
        /// Reads the six calculated-data rows and the alarm row the tag refers to, through a
        /// short-lived context: AddCalculatedDataForSensor clears the key of the row it is given,
        /// which the wrapper's context must not be tracking. A reference that is not set, or that
        /// points at no row, gives null.
        /// </summary>
        private void GetCalculatedDataFromDb(out CalculatedDataForGaSensorTag c0, out CalculatedDataForGaSensorTag c7, out CalculatedDataForGaSensorTag c30, out CalculatedDataForGaSensorTag cAll, out CalculatedDataForGaSensorTag cAlarm, out CalculatedDataForGaSensorTag cSetAlarm, out ISensorAlarm probeAlarm)
        {
            // The local context shadows the wrapper's eFDbContext field inside this method and is
            // disposed when the method returns.
            using var eFDbContext = new DatabaseLibrary.Repositories.EFDbContext();
            c0 = MyGaSensorTag.CalculatedDataForProbe0Days.HasValue ? eFDbContext.CalculatedDataForGaSensorTags.Find(MyGaSensorTag.CalculatedDataForProbe0Days.Value) : null;
            c7 = MyGaSensorTag.CalculatedDataForProbe7Days.HasValue ? eFDbContext.CalculatedDataForGaSensorTags.Find(MyGaSensorTag.CalculatedDataForProbe7Days.Value) : null;
            c30 = MyGaSensorTag.CalculatedDataForProbe30Days.HasValue ? eFDbContext.CalculatedDataForGaSensorTags.Find(MyGaSensorTag.CalculatedDataForProbe30Days.Value) : null;
            cAll = MyGaSensorTag.CalculatedDataForProbeAll.HasValue ? eFDbContext.CalculatedDataForGaSensorTags.Find(MyGaSensorTag.CalculatedDataForProbeAll.Value) : null;
            cAlarm = MyGaSensorTag.CalculatedDataForProbeAlarm30days.HasValue ? eFDbContext.CalculatedDataForGaSensorTags.Find(MyGaSensorTag.CalculatedDataForProbeAlarm30days.Value) : null;
            cSetAlarm = MyGaSensorTag.CalculatedDataForProbeShowSetAlarms.HasValue ? eFDbContext.CalculatedDataForGaSensorTags.Find(MyGaSensorTag.CalculatedDataForProbeShowSetAlarms.Value) : null;
            probeAlarm = MyGaSensorTag.MyProbeAlarmId1.HasValue ? eFDbContext.GaSensorTagAlarms.Find(MyGaSensorTag.MyProbeAlarmId1.Value) : null;
        }
    }
}
