/*
 * Binds one TR sensor tag row and its certificate row to an Entity Framework context and
 * repository, and carries out the TR-specific reads and writes that the base class
 * SensorTagWrapperCommon reaches through its overrides. Constructors load or receive the tag and
 * certificate pair. Most methods then query TrLoglines filtered by this tag's id, refresh the
 * tag's first and latest log line references, or save the tag through UpdateToDB. Several steps
 * open a short-lived EFDbContext of their own instead of the shared eFDbContext field, and
 * StoreAllDataOneByOne temporarily swaps that field so AddOrUpdateLogLine writes through a fresh
 * context. Deleting log lines also marks the tag Unprocessed and sends a broker message asking for
 * recalculation.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.Validation;
using System.Linq;
using System.Transactions;
using CommonNetCode.MessageBroker;
using DatabaseLibrary.ModelLibrary;
using DatabaseLibrary.ModelLibrary.Interfaces;
using DatabaseLibrary.Repositories;
using ModelLibrary.DataClasses;
using ModelLibrary.Helpers;
using ModelLibrary.Interfaces;
using ModelLibrary.Models;
using ModelLibrary.SensorTagAndCertificate;

namespace ModelLibrary.Wrappers
{
    public class TrSensorTagWrapper : SensorTagWrapperCommon, ISensorTagWrapper, ISensorTagAccessAndMaintenance, ISensorTagLoggerlineAccess
    {
        /// <summary>
        /// The certificate row paired with MyTrSensorTag; constructors, Reload, certificate updates
        /// and HandleCertificateDataUpdate replace it.
        /// </summary>
        private TrCertificate myTrCertificate;
        /// <summary>
        /// Null when the wrapper was built from a null serial number or a null tag, and after
        /// DeleteSensorTag succeeds; IsValid tests only this property.
        /// </summary>
        public TrSensorTag MyTrSensorTag { get; private set; }

        /// <summary>
        /// Fixed display text for this sensor kind; it does not depend on the loaded tag.
        /// </summary>
        public string MWebConstant => "T/R - Transformer Rectifier";

        /// <summary>
        /// Exposes MyTrSensorTag as the base type's ISensorTag, so it is null whenever
        /// MyTrSensorTag is null.
        /// </summary>
        public override ISensorTag SensorTag => MyTrSensorTag;

        /// <summary>
        /// Null both when no tag is loaded and when the loaded tag has no customer id.
        /// </summary>
        public int? CustomerId
        {
            get
            {
                if (MyTrSensorTag != null)
                    return MyTrSensorTag.CustomerId;
                return null;
            }
        }

        /// <summary>
        /// Constant false for this wrapper, independent of the loaded tag.
        /// </summary>
        public bool DoesTheSensorHaveIntensMeas => false;

        public ISensorTagAndCertificate SensorTagWrapperObjects
        {
            // Each read builds a new TrAndCertificate from the two current fields, so replacing
            // members of the returned pair does not change what this wrapper holds.
            get { return new TrAndCertificate(MyTrSensorTag, myTrCertificate); }

            private set
            {
                // Both casts throw InvalidCastException when the pair holds objects of another
                // sensor kind.
                MyTrSensorTag = (TrSensorTag)value.SensorTag;
                myTrCertificate = (TrCertificate)value.SensorTagCertificate;
            }
        }

        public override ISensorTagCertificate CertificateObject
        {
            get { return myTrCertificate; }

            // Setting a certificate of another type throws InvalidCastException; a null is stored
            // as null.
            set { myTrCertificate = (TrCertificate)value; }
        }

        #region Constructors
    
        /// <summary>
        /// Takes the pair as given without touching the database, so the certificate is not checked
        /// against the tag's CertificateId.
        /// </summary>
        public TrSensorTagWrapper(IEFDbContext eFDbContext, IRepository repository, TrAndCertificate trAndCertificate)
        {
            this.eFDbContext = eFDbContext;
            this.repository = repository;

            MyTrSensorTag = trAndCertificate.MyTrSensorTag;
            myTrCertificate = trAndCertificate.MyTrCertificate;
        }

        /// <summary>
        /// Looks the tag up by customer and serial number; a null SerialNo returns early and leaves
        /// both the tag and the certificate null.
        /// </summary>
        public TrSensorTagWrapper(IEFDbContext eFDbContext, IRepository repository, int customerId, string SerialNo)
        {
            this.eFDbContext = eFDbContext;
            this.repository = repository;
            if (SerialNo == null)
                return;

            // When several tags share customer and serial number, FirstOrDefault takes one of
            // them; no match gives null.
            MyTrSensorTag =
                eFDbContext.TrSensorTags.Where(
                        p =>
                            p.CustomerId == customerId
                            && p.SerialNo == SerialNo)
                    .FirstOrDefault();

            if (MyTrSensorTag != null)
            {
                myTrCertificate = eFDbContext.TrCertificates.Find(MyTrSensorTag.CertificateId);
            }

            // A found tag whose CertificateId points at no certificate row ends construction with
            // an exception that names that id.
            if (myTrCertificate == null)
            {
                throw new System.Exception("Invalid reference to certificate: " +
                                           MyTrSensorTag.CertificateId);
            }
        }

        /// <summary>
        /// Accepts a tag that may be null; the certificate is loaded only when a tag is given, and
        /// a missing certificate is left null rather than raising.
        /// </summary>
        public TrSensorTagWrapper(IEFDbContext eFDbContext, IRepository repository, TrSensorTag trSensorTag)
        {
            this.eFDbContext = eFDbContext;
            this.repository = repository;
            MyTrSensorTag = trSensorTag;
            if (MyTrSensorTag != null)
            {
                myTrCertificate = eFDbContext.TrCertificates.Find(MyTrSensorTag.CertificateId);
            }
        }
    
        /// <summary>
        /// Uses its own context so the delete is saved at once, apart from any pending changes in
        /// the shared eFDbContext; an id with no row is ignored.
        /// </summary>
        protected override void DelCalculatedDataForSensorTag(int calculatedDataForSensorTagId)
        {
            using (var dbNew = new DatabaseLibrary.Repositories.EFDbContext())
            {
                var calcObject = dbNew.CalculatedDataForTrSensorTags.Find(calculatedDataForSensorTagId);
                if (calcObject != null)
                {
                    dbNew.CalculatedDataForTrSensorTags.Remove(calcObject);
                    dbNew.SaveChanges();
                }
            }
        }

        /// <summary>
        /// Loads by primary key and throws unless both the tag and its certificate exist, so a
        /// wrapper built this way holds both.
        /// </summary>
        public TrSensorTagWrapper(IEFDbContext eFDbContext, IRepository repository, int trSensorTagId)
        {
            this.eFDbContext = eFDbContext;
            this.repository = repository;
            MyTrSensorTag = eFDbContext.TrSensorTags.Find(trSensorTagId);

            if (MyTrSensorTag != null)
            {
                myTrCertificate = eFDbContext.TrCertificates.Find(MyTrSensorTag.CertificateId);
            }
            else
            {
                throw new System.Exception("Sensor tag cannot be found: trSensorTagId = '" + trSensorTagId + "'");
            }

            if (myTrCertificate == null)
            {
                throw new System.Exception("Invalid reference to certificate: " +
                                           MyTrSensorTag.CertificateId);
            }
        }
        #endregion

        /// <summary>
        /// Only sets the reference in memory; it reaches the database when the tag is next saved.
        /// </summary>
        protected override void SetFirstLoggerlineReference(int loggerlineId)
        {
            MyTrSensorTag.FirstLogLine = loggerlineId;
        }

        /// <summary>
        /// Like SetFirstLoggerlineReference, this changes only the in-memory tag until the next
        /// save.
        /// </summary>
        protected override void SetLastLoggerlineReference(int loggerlineId)
        {
            MyTrSensorTag.LatestLogLine = loggerlineId;
        }

        /// <summary>
        /// Delegates to the base class's common save routine.
        /// </summary>
        public override void UpdateToDB()
        {
            UpdateToDBCommon();
        }
    
        /// <summary>
        /// Returns this tag's lines with ReceivedTime between firstDateTime and lastDateTime, both
        /// inclusive, oldest first and untracked, so later SaveChanges calls ignore them. Any
        /// exception is logged, flagged through exceptionWasThrown and turned into a null result,
        /// so callers must check the flag or the null before use.
        /// </summary>
        protected override List<ILoggerline> GetAllLogLinesTimelyOrderedAsNoTracking(bool additionalProbe, DateTime firstDateTime, DateTime lastDateTime, bool includeIntensiveMeasurement, out bool exceptionWasThrown)
        {
            exceptionWasThrown = false;
            try
            {
                // The first ToList runs the query as TrLogline; the Cast to ILoggerline then
                // happens in memory, because LINQ to Entities cannot translate a cast to an
                // interface type.
                return eFDbContext.TrLoglines
                    .Where(pll => pll.ProbeId == MyTrSensorTag.TrSensorTagId && pll.ReceivedTime >= firstDateTime && pll.ReceivedTime <= lastDateTime)
                    .OrderBy(q => q.ReceivedTime)
                    .AsNoTracking()
                    .ToList()
                    .Cast<ILoggerline>()
                    .ToList();
            }
            catch (Exception e)
            {
                exceptionWasThrown = true;
                var lMsg =
                    "Warning: Exception when requesting GetAllLogLinesTimelyOrdered using sensor tag id : " +
                    MyTrSensorTag.TrSensorTagId + ": " + e;
                DatabaseLibrary.ModelLibrary.MWebLogger.Log(Repository.UniqueInstance, DateTime.UtcNow, LogSeverity.Info, Helper.System, lMsg);
                return null;
            }
        }
    
        /// <summary>
        /// Same query without time bounds: every line of this tag, oldest first and untracked, or
        /// null with the flag set on any exception.
        /// </summary>
        protected override List<ILoggerline> GetAllLogLinesTimelyOrderedAsNoTracking(bool includeIntensiveMeasurement, out bool exceptionWasThrown)
        {
            exceptionWasThrown = false;
            try
            {
                return eFDbContext.TrLoglines
                    .Where(pll => pll.ProbeId == MyTrSensorTag.TrSensorTagId)
                    .OrderBy(q => q.ReceivedTime)
                    .AsNoTracking()
                    .ToList()
                    .Cast<ILoggerline>()
                    .ToList();
            }
            catch (Exception e)
            {
                exceptionWasThrown = true;
                var lMsg =
                    "Warning: Exception when requesting GetAllLogLinesTimelyOrdered using tr sensor tag id: " +
                    MyTrSensorTag.TrSensorTagId + ": " + e;
                MWebLogger.Log(DateTime.UtcNow, LogSeverity.Info, Helper.System, lMsg);
                return null;
            }
        }
    
        /// <summary>
        /// Earliest line of this tag by ReceivedTime, or null when it has none; unlike the list
        /// queries, the result is tracked by eFDbContext.
        /// </summary>
        protected override ILoggerline GetFirstLoggerline(out bool exceptionWasThrown)
        {
            exceptionWasThrown = false;
            try
            {
                return (eFDbContext).TrLoglines
                    .Where(p => p.ProbeId == MyTrSensorTag.TrSensorTagId)
                    .OrderBy(p => p.ReceivedTime)
                    .FirstOrDefault();
            }
            catch (Exception e)
            {
                var lMsg = "Warning: Exception when requesting GetFirstProbelogLine using MyTrSensorTag.TrSensorTagId: " +
                           MyTrSensorTag.TrSensorTagId + ": " + e;
                DatabaseLibrary.ModelLibrary.MWebLogger.Log(repository, DateTime.UtcNow, LogSeverity.Info, Helper.System, lMsg);
                exceptionWasThrown = true;
                return null;
            }
        }
    
        /// <summary>
        /// Mirror of GetFirstLoggerline with descending order, so FirstOrDefault yields the newest
        /// line; null when none exists or when an exception was caught and logged.
        /// </summary>
        protected override ILoggerline GetLastLoggerline(out bool exceptionWasThrown)
        {
            exceptionWasThrown = false;
            try
            {
                return (eFDbContext).TrLoglines
                    .Where(p => p.ProbeId == MyTrSensorTag.TrSensorTagId)
                    .OrderByDescending(p => p.ReceivedTime)
                    .FirstOrDefault();
            }
            catch (Exception e)
            {
                var lMsg = "Warning: Exception when requesting 'GetLastProbelogLine' using MyTrSensorTag.TrSensorTagId: " +
                           MyTrSensorTag.TrSensorTagId + ": " + e;
                DatabaseLibrary.ModelLibrary.MWebLogger.Log(Repository.UniqueInstance, DateTime.UtcNow, LogSeverity.Info, Helper.System, lMsg);
                exceptionWasThrown = true;
                return null;
            }
        }
    
        /// <summary>
        /// True as soon as a tag is loaded; the certificate plays no part.
        /// </summary>
        public bool IsValid()
        {
            if (MyTrSensorTag != null)
                return true;
            return false;
        }
    
        /// <summary>
        /// Inserts the wrapped calculated data when its key is 0 and otherwise saves it as
        /// modified, each through a fresh context saved immediately. The cast on the first line
        /// throws InvalidCastException when the wrapper holds calculated data of another sensor
        /// kind.
        /// </summary>
        public void AddCalculatedDataForSensor(ICalculatedDataWrapper cal)
        {
            var newCal = (CalculatedDataForTrSensorTag)cal.CalculatedData;
            using (var dbNew = new DatabaseLibrary.Repositories.EFDbContext())
            {
                if (cal != null)
                {
                    // A key of 0 means the row was never stored, so it is added; after SaveChanges
                    // EF writes the generated key back into newCal.
                    if (newCal.CalculatedDataForTrSensorTagId == 0)
                    {
                        dbNew.CalculatedDataForTrSensorTags.Add(newCal);
                        dbNew.SaveChanges();
                    }
                    else
                    {
                        dbNew.Modified(newCal);
                        dbNew.SaveChanges();
                    }
                }

            }
        }
        

        /// <summary>
        /// Creates and saves a new TR tag under the customer's not-defined tag. Defaults come from
        /// GetDefaultSensorTag and GetDefaultCertificate; newSensorSetupData1 replaces the tag when
        /// it is a TrSensorTag, and only then may newSensorSetupData2 replace the certificate. Any
        /// other non-null type in newSensorSetupData1 throws.
        /// </summary>
        public void AddNewSensorToNotDefTag(out ISensorTag sensorTag, Customer myCustomer, string serialNo, ILoggerModule logger, object newSensorSetupData1, object newSensorSetupData2)
        {
            // A logger is not used in the solution, but to use the same method as for Ice sensor tags, a 
            // postassumption is that the logger ref always is null
            var notDefTagId = DatabaseLibrary.ModelLibrary.Wrappers.TagWrapper.GiveMeNotdefTagIdAndCreateIfNotDef(repository, myCustomer);
            // Defaults are set before the type checks so that a null newSensorSetupData1 still
            // yields a complete tag and certificate.
            MyTrSensorTag = TrSensorTag.GetDefaultSensorTag();
            myTrCertificate = TrCertificate.GetDefaultCertificate();
            if (newSensorSetupData1 != null)
            {
                if (newSensorSetupData1 is TrSensorTag)
                {
                    MyTrSensorTag = (TrSensorTag)newSensorSetupData1;
                    if (newSensorSetupData2 != null && newSensorSetupData2 is TrCertificate)
                    {
                        myTrCertificate = (TrCertificate)newSensorSetupData2;
                    }
                }
                else
                {
                    throw new Exception("AddNewSensorToNotDefTag: unkwown newSensorSetupData" +
                        newSensorSetupData1.GetType());
                }
            }
            // These three values always override the supplied tag: a supplied tag carrying another
            // SerialNo is stored with the serialNo argument instead.
            MyTrSensorTag.SerialNo = serialNo;
            MyTrSensorTag.TagId = notDefTagId;
            MyTrSensorTag.CustomerId = myCustomer.CustomerId;
            this.UpdateToDB();

            // Assigned after UpdateToDB, so the caller receives whatever object MyTrSensorTag
            // refers to once the save has run.
            sensorTag = MyTrSensorTag;
        }

        /// <summary>
        /// Returns the customer's tag with the given serial number, creating it under the
        /// not-defined tag when absent; for an existing tag, the supplied tag and certificate
        /// objects update its certificate and logger details. The returned tag is also kept in
        /// MyTrSensorTag.
        /// </summary>
        public ISensorTag FindOrAddSensor_And_UpdateCertificate(Customer myCustomer, string probeSerialnumber, 
            object sensorTagObj, object certificateObj)
        {
            // A null or empty serial becomes Helper.NoName, and any other value is trimmed, so '
            // ABC ' becomes 'ABC'. A blank serial such as '  ' is not empty, so it is trimmed to
            // an empty string rather than replaced.
            if (probeSerialnumber == null ||
                (probeSerialnumber != null && probeSerialnumber.Length == 0))
            {
                probeSerialnumber = Helper.NoName;
            }
            else
            {
                probeSerialnumber = probeSerialnumber.Trim();
            }

            // The lookup uses the normalised serial, so it finds tags stored earlier by this
            // method under the same normalisation.
            TrSensorTag probe =
                eFDbContext.TrSensorTags.Where(
                        p => p.CustomerId == myCustomer.CustomerId && p.SerialNo == probeSerialnumber)
                    .FirstOrDefault();

            if (probe == null)
            {
                // It did not exist, so create a new probe
                ISensorTag sensorTag;
                // A supplied object of an unexpected type makes AddNewSensorToNotDefTag throw, so
                // nothing is created in that case.
                AddNewSensorToNotDefTag(out sensorTag, myCustomer, probeSerialnumber, null, sensorTagObj, certificateObj);
                probe = (TrSensorTag)sensorTag;
                MyTrSensorTag = probe;
            }
            else
            {
                MyTrSensorTag = probe;
                // The certificate is loaded before
                // UpdateCertificateAndSensorDataForExistingSensor, which compares the new
                // certificate with it and may archive it.
                myTrCertificate = eFDbContext.TrCertificates.Find(MyTrSensorTag.CertificateId);
                UpdateCertificateAndSensorDataForExistingSensor(sensorTagObj, certificateObj);
            }

            return MyTrSensorTag;
        }

        /// <summary>
        /// Reads lines from nbOfDays before the newest line onwards and records the last returned
        /// line as the latest reference. Example: newest line at day D 10:00 with nbOfDays 7 gives
        /// a start of day D-7 10:00. Without a stored latest reference the result is null and
        /// nothing is queried; after a query exception the reference is left unchanged.
        /// </summary>
        public List<ILoggerline> GetLoggerlinesTimelyOrderedFromDBAndUpdateMax(int nbOfDays, out bool exceptionInSql)
        {
            List<ILoggerline> loglines = null;

            var latestLogline = GetLatestLoggerLine();

            exceptionInSql = false;
            if (latestLogline != null)
            {
                loglines = GetAllLoggerlinesTimelyOrderedFromDB(latestLogline.ReceivedTime.AddDays(-nbOfDays),
                    true, out exceptionInSql);
                if (!exceptionInSql)
                {
                    if (loglines != null && loglines.Count > 0)
                    {
                        // Relies on the list being oldest first, so its last element is the newest
                        // line.
                        MyTrSensorTag.LatestLogLine = loglines[loglines.Count - 1].ProbeLogLineId;
                        this.UpdateToDB();
                    }
                }
            }
            return loglines;
        }
        /// <summary>
        /// Takes the newest nbOfLoggerLines lines by sorting descending, then reverses them so the
        /// caller gets them oldest first. Example: lines at t1&lt;t2&lt;t3&lt;t4 with 3 requested
        /// give t4, t3, t2, returned as t2, t3, t4. Fewer stored lines give a shorter list; an
        /// exception gives null with exceptionInSql true and no log entry.
        /// </summary>
        public List<ILoggerline> GetLastestLoggerlinesTimelyOrderedFromDBAsNoTracking(int nbOfLoggerLines, bool includeIntensiveMeasurement, out bool exceptionInSql)
        {
            exceptionInSql = false;
            try
            {
                var loggerLines = eFDbContext.TrLoglines
                    .Where(pll => pll.ProbeId == MyTrSensorTag.SensorTagId)
                    .OrderByDescending(q => q.ReceivedTime)
                    .Take(nbOfLoggerLines)
                    .AsNoTracking().ToList();
                loggerLines.Reverse();
                return loggerLines.Cast<ILoggerline>().ToList();
            }
            catch (Exception)
            {
                exceptionInSql = true;
            }
            return null;
        }

        public List<ITimePlot> GetAllTimePlots()
        {
            // Time plots are matched on SensorTagId and returned tracked; the list is empty when
            // none exist.
            return eFDbContext.TimePlotForTrs.Where(p => p.SensorTagId == MyTrSensorTag.SensorTagId).ToList().Cast<ITimePlot>().ToList();
        }

        /// <summary>
        /// Fills the six calculated-data rows and the alarm the tag refers to. When a reference is
        /// unset, UpdateToDB is called and the gap is logged before the rows are read. If any row
        /// is still null, each reference whose row cannot be found in a fresh context is cleared,
        /// the tag is saved again and the read is repeated, with a further log entry when that
        /// second read is still incomplete.
        /// </summary>
        public void GetCalculatedDataForTr(out CalculatedDataForTrSensorTag c0,
            out CalculatedDataForTrSensorTag c7, out CalculatedDataForTrSensorTag c30, 
            out CalculatedDataForTrSensorTag cAll, out CalculatedDataForTrSensorTag cAlarm,
            out CalculatedDataForTrSensorTag cSetAlarm, out ISensorAlarm probeAlarm)
        {
            using (var dbNew = new DatabaseLibrary.Repositories.EFDbContext())
            {
                // The outputs are set first because out parameters must be assigned on every path,
                // including the one where no tag is loaded and all stay null.
                c0 = null;
                c7 = null;
                c30 = null;
                cAll = null;
                cAlarm = null;
                cSetAlarm = null;
                probeAlarm = null;
                if (MyTrSensorTag != null)
                {
                    // Check that reference to probelogData isn't null
                    if (MyTrSensorTag.CalculatedDataForProbe0Days == null ||
                        MyTrSensorTag.CalculatedDataForProbe7Days == null ||
                        MyTrSensorTag.CalculatedDataForProbe30Days == null ||
                        MyTrSensorTag.CalculatedDataForProbeAll == null ||
                        MyTrSensorTag.CalculatedDataForProbeAlarm30days == null ||
                        MyTrSensorTag.CalculatedDataForProbeShowSetAlarms == null ||
                        MyTrSensorTag.MyProbeAlarmId1 == null)
                    {
                        // Somehow the reference to the sensortag data or to the probe alarm is missing

                        // Store rectified possible references
                        UpdateToDB();

                        var logMsg = "A Reference to a calculatedDataForProbe was missing for Tr Sensor tag= " +
                                     MyTrSensorTag.TrSensorTagId + ", " + MyTrSensorTag.SerialNo;
                        MWebLogger.Log(repository, DateTime.UtcNow, LogSeverity.Info, Helper.System, logMsg);
                    }
                    // Get the data from the DB according to the references in the probe
                    GetCalculatedDataFromDb(out c0, out c7, out c30, out cAll, out cAlarm, out cSetAlarm,
                        out probeAlarm);

                    // Check the references
                    if (c0 == null || c7 == null || c30 == null || cAll == null || cAlarm == null ||
                        cSetAlarm == null || probeAlarm == null)
                    {

                        // Somehow the reference to the sensortag data or to the probe alarm is wrong. Create new ones if necessary
                        string logMsg = "Faulty reference stored to  a calculatedDataForProbe or Alarm for TrSensorTagId= " + MyTrSensorTag.TrSensorTagId + MyTrSensorTag.SerialNo;
                        MWebLogger.Log(repository, DateTime.UtcNow, LogSeverity.Info, Helper.System, logMsg);
                        // Each reference is checked against a fresh context, and a reference that
                        // points at no row is set to null so that the tag holds no dangling id
                        // when it is saved again below.
                        if (dbNew.CalculatedDataForTrSensorTags.Find(MyTrSensorTag.CalculatedDataForProbe0Days) == null)
                        {
                            MyTrSensorTag.CalculatedDataForProbe0Days = null;
                        }
                        if (dbNew.CalculatedDataForTrSensorTags.Find(MyTrSensorTag.CalculatedDataForProbe7Days) == null)
                        {
                            MyTrSensorTag.CalculatedDataForProbe7Days = null;
                        }
                        if (dbNew.CalculatedDataForTrSensorTags.Find(MyTrSensorTag.CalculatedDataForProbe30Days) == null)
                        {
                            MyTrSensorTag.CalculatedDataForProbe30Days = null;
                        }
                        if (dbNew.CalculatedDataForTrSensorTags.Find(MyTrSensorTag.CalculatedDataForProbeAll) == null)
                        {
                            MyTrSensorTag.CalculatedDataForProbeAll = null;
                        }
                        if (dbNew.CalculatedDataForTrSensorTags.Find(MyTrSensorTag.CalculatedDataForProbeAlarm30days) == null)
                        {
                            MyTrSensorTag.CalculatedDataForProbeAlarm30days = null;
                        }
                        if (dbNew.CalculatedDataForTrSensorTags.Find(MyTrSensorTag.CalculatedDataForProbeShowSetAlarms) == null)
                        {
                            MyTrSensorTag.CalculatedDataForProbeShowSetAlarms = null;
                        }
                        // The alarm reference is checked in TrSensorTagAlarms rather than in the
                        // calculated-data table.
                        if (dbNew.TrSensorTagAlarms.Find(MyTrSensorTag.MyProbeAlarmId1) == null)
                        {
                            MyTrSensorTag.MyProbeAlarmId1 = null;
                        }
                        // Apply rectifications and get the data again
                        UpdateToDB();
                        // Second read after the save; if references remain unresolved the outputs
                        // keep their nulls and only a log entry records it.
                        GetCalculatedDataFromDb(out c0, out c7, out c30, out cAll, out cAlarm, out cSetAlarm,
                            out probeAlarm);

                        // Check the references again
                        if (c0 == null || c7 == null || c30 == null || cAll == null || cAlarm == null || cSetAlarm == null || probeAlarm == null)
                        {
                            logMsg = "SERIOUS ERROR: Unsuccessfull attempt to recreate references to a CalculatedDataForTrSensorTags for id = " +
                                MyTrSensorTag.TrSensorTagId + ", " + MyTrSensorTag.SerialNo;
                            MWebLogger.Log(repository, DateTime.UtcNow, LogSeverity.Info, Helper.System, logMsg);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Wraps each of the six rows in a CalculatedDataForTrWrapper sharing this wrapper's
        /// context and repository, and passes probeAlarm through unchanged. A wrapper is built even
        /// around a null row, so these six out values are never null themselves.
        /// </summary>
        public void GetCalculatedDataForSensor(out ICalculatedDataWrapper c0, out ICalculatedDataWrapper c7,
            out ICalculatedDataWrapper c30, out ICalculatedDataWrapper cAll, out ICalculatedDataWrapper cAlarm,
            out ICalculatedDataWrapper cSetAlarm, out ISensorAlarm probeAlarm)
        {
            GetCalculatedDataForTr(out CalculatedDataForTrSensorTag cc0, out CalculatedDataForTrSensorTag cc7, out CalculatedDataForTrSensorTag cc30,
                out CalculatedDataForTrSensorTag ccAll, out CalculatedDataForTrSensorTag ccAlarm, out CalculatedDataForTrSensorTag ccSetAlarm, out probeAlarm);
            c0 = new CalculatedDataForTrWrapper(cc0, eFDbContext, repository);
            c7 = new CalculatedDataForTrWrapper(cc7, eFDbContext, repository);
            c30 = new CalculatedDataForTrWrapper(cc30, eFDbContext, repository);
            cAll = new CalculatedDataForTrWrapper(ccAll, eFDbContext, repository);
            cAlarm = new CalculatedDataForTrWrapper(ccAlarm, eFDbContext, repository);
            cSetAlarm = new CalculatedDataForTrWrapper(ccSetAlarm, eFDbContext, repository);
        }

        /// <summary>
        /// Short form: only the 0-day, alarm and set-alarm rows are wrapped; the other three rows
        /// and the alarm are read but discarded.
        /// </summary>
        public void GetCalculatedDataForSensor(out ICalculatedDataWrapper c0, out ICalculatedDataWrapper cAlarm, out ICalculatedDataWrapper cSetAlarm)
        {
            GetCalculatedDataForTr(out CalculatedDataForTrSensorTag cc0, out CalculatedDataForTrSensorTag dummy2, out CalculatedDataForTrSensorTag dummy3,
                out CalculatedDataForTrSensorTag dummy4, out CalculatedDataForTrSensorTag ccA, out CalculatedDataForTrSensorTag cSet, out ISensorAlarm dummy);

            c0 = new CalculatedDataForTrWrapper(cc0, eFDbContext, repository);
            cAlarm = new CalculatedDataForTrWrapper(ccA, eFDbContext, repository);
            cSetAlarm = new CalculatedDataForTrWrapper(cSet, eFDbContext, repository);
        }

        /// <summary>
        /// Looks up a calculated-data row by key alone through eFDbContext; null when no row has
        /// that key.
        /// </summary>
        public ICalculatedData GetCalculatedDataForSensor(int calculatedDataId)
        {
            var calDataTr = eFDbContext.CalculatedDataForTrSensorTags.Find(calculatedDataId);
            return calDataTr;
        }

        /// <summary>
        /// Follows the stored FirstLogLine reference instead of querying by time, so the answer is
        /// only as current as that reference; UpdateFirstLoggerlineFromDB refreshes it.
        /// </summary>
        public ILoggerline GetFirstLoggerLine()
        {
            if (MyTrSensorTag.FirstLogLine != null)
                return eFDbContext.TrLoglines.Find(MyTrSensorTag.FirstLogLine);
            return null;
        }

        /// <summary>
        /// Follows the stored LatestLogLine reference; UpdateLastLoggerLineFromDB and
        /// GetLoggerlinesTimelyOrderedFromDBAndUpdateMax refresh it.
        /// </summary>
        public ILoggerline GetLatestLoggerLine()
        {
            if (MyTrSensorTag.LatestLogLine != null)
                return eFDbContext.TrLoglines.Find(MyTrSensorTag.LatestLogLine);
            return null;
        }

        /// <summary>
        /// Finds the alarm through the tag's MyProbeAlarmId1 reference in eFDbContext.
        /// </summary>
        public ISensorAlarm GetProbeAlarmId1()
        {
            var probeAlarm = eFDbContext.TrSensorTagAlarms.Find(MyTrSensorTag.MyProbeAlarmId1);
            return probeAlarm;
        }

        /// <summary>
        /// An alarm with key 0 has never been stored, so it is rejected before the update; the cast
        /// throws InvalidCastException for alarms of other sensor kinds.
        /// </summary>
        public void StoreProbeAlarmId1(ISensorAlarm pa)
        {
            if (pa.SensorAlarmId == 0)
            {
                throw new Exception("StoreProbeAlarmId1(ISensorAlarm pa): pa.SensorAlarmId == 0)");
            }
            eFDbContext.Modified((TrSensorTagAlarm)pa);
            eFDbContext.SaveChanges();
        }

        /// <summary>
        /// Queries the earliest line and saves its id as FirstLogLine, or null when the tag has no
        /// lines. On a query exception the reference is left as it was and the base class records
        /// the error bit for this operation; the possibly null line is returned either way.
        /// </summary>
        public ILoggerline UpdateFirstLoggerlineFromDB(out bool exceptionInSql)
        {
            TrLogline logLine = (TrLogline)GetFirstLoggerline(out exceptionInSql);
            if (!exceptionInSql)
            {
                if (logLine != null)
                    MyTrSensorTag.FirstLogLine = logLine.ProbeLogLineId;
                else
                {
                    MyTrSensorTag.FirstLogLine = null;
                }
                this.UpdateToDB();
            }
            else
            {
                SetAndStoreBitInDetectedSQLErrors(ErrorContants.ErrUpdateFirstLoggerlineFromDB);
            }

            return logLine;
        }

        /// <summary>
        /// Same steps as UpdateFirstLoggerlineFromDB, applied to the newest line and the
        /// LatestLogLine reference.
        /// </summary>
        public ILoggerline UpdateLastLoggerLineFromDB(out bool exceptionInSql)
        {
            TrLogline logLine = (TrLogline)GetLastLoggerline(out exceptionInSql);
            if (!exceptionInSql)
            {
                if (logLine != null)
                    MyTrSensorTag.LatestLogLine = logLine.ProbeLogLineId;
                else
                {
                    MyTrSensorTag.LatestLogLine = null;
                }
                this.UpdateToDB();
            }
            else
            {
                SetAndStoreBitInDetectedSQLErrors(ErrorContants.ErrUpdateLastLoggerLineFromDB);
            }
            return logLine;
        }

        /// <summary>
        /// Requires a loaded tag, since its SensorTagId is read to find the stored row; the
        /// certificate is then re-read from the reloaded tag's CertificateId.
        /// </summary>
        public void Reload()
        {
            MyTrSensorTag = eFDbContext.TrSensorTags.Find(MyTrSensorTag.SensorTagId);
            myTrCertificate = eFDbContext.TrCertificates.Find(MyTrSensorTag.CertificateId);
        }
        /// <summary>
        /// Removes one line, marks the tag Unprocessed and sends a recalculation request through
        /// the message broker. The deletion is saved before the tag state and before the message,
        /// so the request follows the stored change.
        /// </summary>
        public void DeleteLoggerLine(Helpers.IMsgBrokerStoredConfig msgBrokerStoredConfig, int loggerLineID, int customerId, string userName, Guid? userID)
        {
            var lineToDelete = eFDbContext.TrLoglines.Find(loggerLineID);
            eFDbContext.TrLoglines.Remove(lineToDelete);
            eFDbContext.SaveChanges();

            // The data of the sensor tag must be recalculated, which is triggered through the message broker.

            // So, the recalcData module requires an dummy object in order for the following logic to work:
            var dataAndSensorBrokerMsg = new DataAndSensorBrokerMsg
            {
                MySensorTagType = SensorTagType.TR,
                TypeOfData = TypeOfDataInBrokerMsg.LatestCalcDataRecalculated,
                SensorTagId = MyTrSensorTag.TrSensorTagId
            };

            // This also includes changing the status of the Sensor to Unprocessed
            MyTrSensorTag.MyProcessingState = SensorTagProcessingState.Unprocessed;

            // The Unprocessed state is saved through eFDbContext before the broker message is
            // built and sent.
            eFDbContext.Modified(MyTrSensorTag);
            eFDbContext.SaveChanges();

            // Send the message forward
            MsgBrokerSender msgBrokerSender = new MsgBrokerSender(msgBrokerStoredConfig.MySelectedMessageBrokerTech,
                "TrRawData", msgBrokerStoredConfig.AzureBusQueueNameTr, msgBrokerStoredConfig.AzureBusConnectionString);
            
            // The serialised DataAndSensorBrokerMsg is the payload handed to ForwardReceivedMsg;
            // it carries the TR type and this tag's id.
            var dataBytes = ObjectToByteHandler<DataAndSensorBrokerMsg>.ObjectToByteArray(dataAndSensorBrokerMsg);
            var msg = $"Selected Msg Broker sender forwards sensorTagType = '{dataAndSensorBrokerMsg.MySensorTagType}' with sensor tag id = '{dataAndSensorBrokerMsg.SensorTagId}'";
            
            var retVal = msgBrokerSender.ForwardReceivedMsg(dataBytes, msg, "RawDataFileHandler",
                LogSeverity.Debug);
            
            // A non-null return from ForwardReceivedMsg is logged at Debug level; a null return is
            // not logged.
            if (retVal != null)
                MWebLogger.Log(repository, DateTime.UtcNow, LogSeverity.Debug, Helper.System, retVal);
        }

        public ILoggerline GetLoggerLine(int loggerLineId)
        {
            return eFDbContext.TrLoglines.Find(loggerLineId);
        }

        protected override string StoreAllDataOneByOne(List<ILoggerline> loggerlines, DateTime dateTimeStart)
        {
            string msg = null;
            // This replaces the shared context field for the loop. The previous context is put
            // back at the end.
            var previousContext = eFDbContext;
            eFDbContext = new DatabaseLibrary.Repositories.EFDbContext();
            // DisableAutoDetect and EnableAutoDetect act as a pair: AddOrUpdateLogLine switches
            // detection on only around updating an existing line and off again afterwards.
            eFDbContext.DisableAutoDetect();
            var counter = 0;
            var removedDataList = loggerlines.Cast<TrLogline>().ToList();
            foreach (var ll in removedDataList)
            {
                counter++;
                // to avoid too long performance times
                if (counter % 5 == 0)
                {
                    // With saveChgs true a new line is saved together with every line added since
                    // the last renewal; the context is then disposed and replaced so it does not
                    // keep growing.
                    msg = AddOrUpdateLogLine(false, ll, true);
                    eFDbContext.Dispose();
                    eFDbContext = new DatabaseLibrary.Repositories.EFDbContext();
                    eFDbContext.DisableAutoDetect();
                    // An error stops the loop only after the context has been renewed, so the
                    // final SaveChanges runs on an empty new context.
                    if (msg != null)
                        break;
                    continue;
                }
                msg = AddOrUpdateLogLine(false, ll, false);
                if (msg != null)
                    break;
            }

            // Saves lines added since the last fifth-line save; this is also reached after an
            // error, so lines added before the failing one are still stored.
            eFDbContext.SaveChanges();
            if (msg != null)
            {
                MWebLogger.Log(Repository.UniqueInstance, DateTime.UtcNow, LogSeverity.Info, "DatabaseHandler: ", msg);
            }
            eFDbContext.Dispose();
            eFDbContext = previousContext;

            var deltaTime = DateTime.UtcNow - dateTimeStart;
            // The timing message reads removedDataList[0], so the list must hold at least one
            // line.
            var msgg = "Data stored using addRangeIsPossible == FALSE" +
                       ", Tr sensor id id = " + removedDataList[0].ProbeId +
                       ", nb of lines: " + removedDataList.Count().ToString() + ", used time (sec) = " +
                       deltaTime.TotalSeconds;
            MWebLogger.Log(Repository.UniqueInstance, DateTime.UtcNow, LogSeverity.Debug, Helper.System, msgg);

            return msg;
        }


        /// <summary>
        /// Adds all lines with one AddRange and one SaveChanges on a fresh context; since
        /// SaveChanges runs in one transaction, either the whole batch is stored or, on an
        /// exception, none of it is and false is returned after logging. Example: 500 lines where
        /// one violates a database constraint leave all 500 unstored.
        /// </summary>
        protected override bool StoreAllDataInRange(List<ILoggerline> loggerlines, DateTime dateTimeStart)
        {
            var success = true;
            var removedDataList = loggerlines.Cast<TrLogline>().ToList();
            try
            {
                using (var dbNew = new DatabaseLibrary.Repositories.EFDbContext())
                {
                    dbNew.TrLoglines.AddRange(removedDataList);
                    dbNew.SaveChanges();
                }
                var deltaTime = DateTime.UtcNow - dateTimeStart;
                var msg = "Data stored using addRangeIsPossible == TRUE" +
                          ", Tr sensor id = " + removedDataList[0].ProbeId +
                          ", nb of lines: " + removedDataList.Count().ToString() + ", used time (sec) = " +
                          deltaTime.TotalSeconds;
                MWebLogger.Log(Repository.UniqueInstance, DateTime.UtcNow, LogSeverity.Debug, Helper.System, msg);
            }
            catch (Exception exc)
            {
                var msg = "SERIOUS Error: Storing 'Range' failed, nb of data = " + removedDataList.Count().ToString() + ",  Exception: = " +
                           exc?.ToString();
                MWebLogger.Log(Repository.UniqueInstance, DateTime.UtcNow, LogSeverity.Info, Helper.System, msg);
                success = false;
            }
            return success;
        }

        /// <summary>
        /// Store received loglines in DB.
        /// </summary>
        /// <param name="loglines"></param>
        /// <param name="cannotBeProceeded"></param>
        /// <returns>If string = null, then all the loglines are stored as they should be.
        /// If else, there is at least one logline that can not be stored as directed. 
        /// However all the correct loglines are still stored.
        /// the returned string explains the error</returns>
        public string StoreLoggerlines(List<ILoggerline> loglines, bool mightContainMilliSeconds, out bool cannotBeProceeded)
        {
            return StoreLoggerlinesCommon(loglines, mightContainMilliSeconds, out cannotBeProceeded);
        }

        /// <summary>
        /// Inserts the line, or overwrites the stored line with the same ProbeId and ReceivedTime,
        /// inside a TransactionScope, retrying up to five times when EF reports an update failure.
        /// Returns null on success, and otherwise the error text, both after five failed attempts
        /// and after any other exception.
        /// </summary>
        public string AddOrUpdateLogLine(bool mightContainMilliSeconds, ILoggerline loggerline, bool saveChgs)
        {
            string errMsg = null;
            // The match needs exact ReceivedTime equality as well as the same ProbeId.
            TrLogline existingLogline = eFDbContext.TrLoglines
                .Where(p => p.ReceivedTime == loggerline.ReceivedTime && p.ProbeId == loggerline.ProbeId)
                .FirstOrDefault();

            var success = false;
            const int maxLoops = 5;
            int index;
            for (index = 0; index < maxLoops; index++)
            {
                // Each attempt gets its own TransactionScope; leaving the using block without
                // Complete rolls that attempt back.
                using (TransactionScope transaction = new TransactionScope())
                {
                    try
                    {
                        // A retry looks the line up again, as another writer may have stored it.
                        if (index > 0)
                            existingLogline = eFDbContext.TrLoglines.Where(p => p.ReceivedTime == loggerline.ReceivedTime && p.ProbeId == loggerline.ProbeId).FirstOrDefault();
                        if (existingLogline == null)
                        {
                            // With saveChgs false the line is only added to the context and is
                            // stored by a later SaveChanges of the caller.
                            eFDbContext.TrLoglines.Add((TrLogline)loggerline);
                            if (saveChgs)
                                eFDbContext.SaveChanges();
                        }
                        else
                        {
                            // Detection is switched on only for this update and off again after
                            // the save; the line is fetched again under the enabled setting before
                            // Set copies the received values into it.
                            eFDbContext.EnableAutoDetect();
                            existingLogline = eFDbContext.TrLoglines
                                .Where(p => p.ReceivedTime == loggerline.ReceivedTime &&
                                               p.ProbeId == loggerline.ProbeId)
                                .FirstOrDefault();
                            existingLogline.Set(loggerline);
                            eFDbContext.Modified(existingLogline);
                            eFDbContext.SaveChanges();
                            eFDbContext.DisableAutoDetect();
                        }
                        transaction.Complete();
                        success = true;
                        break;
                    }
                    catch (Exception exc)
                    {
                        // Only these two exact types count as retryable; subclasses fail the
                        // GetType comparison and end the loop as a serious error.
                        if (exc.GetType() == typeof(System.Data.Entity.Core.UpdateException) || exc.GetType() == typeof(DbUpdateException))
                        {
                            // A line added in this attempt is taken out of the context again, so
                            // the next attempt does not save it a second time.
                            if (existingLogline == null)
                                eFDbContext.TrLoglines.Remove((TrLogline)loggerline);
                            continue;
                        }
                        var logMsg = "SERIOUS ERROR: COULD NOT STORE DATA: " + exc.ToString();
                        MWebLogger.Log(Repository.UniqueInstance, DateTime.UtcNow, LogSeverity.Info, Helper.System, logMsg);
                        // Any other exception is logged and ends the loop with no further attempt.
                        break;
                    }
                }
            }
            // index counts attempts made before the loop ended: success on the first try leaves 0
            // and logs nothing, success on the third logs 2, and five failures log 5.
            if (index > 0)
            {
                var logMsg = "WARNING: Number of needed Retries (" + index.ToString() + "),  ";
                MWebLogger.Log(Repository.UniqueInstance, DateTime.UtcNow, LogSeverity.Info, Helper.System, logMsg);
            }
            // errMsg stays null on success; on failure the same text is logged, written to the
            // console and returned.
            if (!success)
            {
                var logMsg = "SERIOUS ERROR: save operations could not be done in: " + maxLoops.ToString() +
                             " attempts";
                MWebLogger.Log(Repository.UniqueInstance, DateTime.UtcNow, LogSeverity.Info, Helper.System, logMsg);
                Console.WriteLine("The operation could not be completed in " + maxLoops.ToString() + " tries.");
                errMsg = logMsg;
            }

            return errMsg;
        }

        /// <summary>
        /// noErrorOcurred is always set true; an exception from Count propagates to the caller
        /// instead of being reported through it.
        /// </summary>
        public int GetNbOfLoggerlines(out bool noErrorOcurred)
        {
            noErrorOcurred = true;
            return eFDbContext.TrLoglines.Where(p => p.ProbeId == MyTrSensorTag.SensorTagId).Count();
        }

        /// <summary>
        /// Counts lines at or after dateTimeFromDate, with no upper bound.
        /// </summary>
        public int GetNbOfLoggerlines(DateTime dateTimeFromDate)
        {
            return eFDbContext.TrLoglines.Where(p => p.ProbeId == MyTrSensorTag.SensorTagId && p.ReceivedTime >= dateTimeFromDate).Count();
        }

        /// <summary>
        /// Counts lines from nbOfDays before the newest stored line onwards: newest at day D 08:00
        /// with nbOfDays 30 counts lines from day D-30 08:00. Returns 0 when there is no latest
        /// line reference.
        /// </summary>
        public int GetNbOfLoggerlines(int nbOfDays)
        {
            var nbOfLoglines = 0;
            var latestLogline = GetLatestLoggerLine();
            if (latestLogline != null)
            {
                var datetimeFromDate = latestLogline.ReceivedTime.AddDays(-nbOfDays);
                nbOfLoglines = eFDbContext.TrLoglines.Where(p => p.ProbeId == MyTrSensorTag.TrSensorTagId && p.ReceivedTime >= datetimeFromDate).Count();
            }

            return nbOfLoglines;
        }

        /// <summary>
        /// Constant answers for this sensor kind: the ACD option does not apply, the ACE option
        /// below does.
        /// </summary>
        public bool DownloadOfAcdFileOptionIsRelevant()
        {
            return false;
        }

        public bool DownloadOfAceFileOptionIsRelevant()
        {
            return true;
        }

        /// <summary>
        /// Flags the tag for recalculation and saves it; the file type changes only when
        /// modifyFileType is true, and nothing happens without a loaded tag.
        /// </summary>
        public void SetSensorTagMissToUpdateCalculatedData(FileTypeForRecalculation fileType, bool modifyFileType)
        {
            if (MyTrSensorTag != null)
            {
                MyTrSensorTag.MissToUpdateCalculatedData = true;
                if (modifyFileType)
                    MyTrSensorTag.MyfileTypeForRecalculation = fileType;
                this.UpdateToDB();
            }
        }
        /// <summary>
        /// Clears the recalculation flag and saves; nothing happens without a loaded tag.
        /// </summary>
        public void SetSensorTagMiss_Not_ToUpdateCalculatedData()
        {
            if (MyTrSensorTag != null)
            {
                MyTrSensorTag.MissToUpdateCalculatedData = false;
                this.UpdateToDB();
            }
        }
        /// <summary>
        /// Deletes the tag's lines, then its calculated-data entries through the base class, then
        /// the tag row, saving after each step. Any exception is logged and not rethrown, so the
        /// only sign of full success is MyTrSensorTag becoming null, which happens only after the
        /// final save.
        /// </summary>
        public void DeleteSensorTag()
        {
            try
            {
                // RemoveRange over the query loads every matching line and removes them all in one
                // save.
                var loglineList = eFDbContext.TrLoglines.Where(trline =>
                    trline.ProbeId == MyTrSensorTag.SensorTagId);
                eFDbContext.TrLoglines.RemoveRange(loglineList);
                eFDbContext.SaveChanges();

                this.DeleteCalculatedDataEntryInDB();
                // Finally, delete the sensor
                eFDbContext.TrSensorTags.Remove(eFDbContext.TrSensorTags.Find(MyTrSensorTag.TrSensorTagId));
                eFDbContext.SaveChanges();
                // Cleared only after the tag row is gone, so IsValid then returns false.
                MyTrSensorTag = null;
            }
            catch (Exception exc)
            {
                var logMsg = "Delete a sensor sensor tag went wrong: " + exc.ToString();
                DatabaseLibrary.ModelLibrary.MWebLogger.Log(DateTime.UtcNow, LogSeverity.Info, Helper.System, logMsg);
            }
        }

        /// <summary>
        /// Archives the current certificate and adopts certificateObject when the tag has a
        /// CertificateId, the new object is a TrCertificate and the current one is not fixed by
        /// FixedCertificateValues, unless alsoUpdateWhenFixedValues overrides that. The swap
        /// happens when the data changed and did not come from the TrLogFileTE source, or when the
        /// current certificate has no creation date but the new one has. Example: a changed
        /// certificate from TrLogFileTE, arriving while the current one already has a date, is
        /// ignored.
        /// </summary>
        public void UpdateCertificateObjectAndCreateEvtHistory(ISensorTagCertificate certificateObject, bool alsoUpdateWhenFixedValues)
        {
            Console.WriteLine("In SetCertificateObject");
            if (myTrCertificate != null)
            {
                if (MyTrSensorTag.CertificateId != null && certificateObject is TrCertificate)
                {
                    var newCertificate = (TrCertificate) certificateObject;
                    var dataHasChanged = newCertificate != myTrCertificate;
                    var  notUpdatedFromTE = newCertificate.dataSource != DataSource.TrLogFileTE;
                    var prevDataGotUnknownDate = !myTrCertificate.DateForCreation.HasValue;
                    if (!myTrCertificate.FixedCertificateValues || alsoUpdateWhenFixedValues)
                    {
                        // Update the previous data as history data if..
                        // 1) the data has changed, but they are not updated from the T/R log file.
                        // or 2) prev data had date = null, while the received had a value.  Correction of posible errors
                        if ((dataHasChanged && notUpdatedFromTE) ||
                            (prevDataGotUnknownDate && newCertificate.DateForCreation.HasValue)
                        )
                        {
                            // The old row is kept, marked historical and saved before the field is
                            // switched, so it remains stored as history.
                            myTrCertificate.IsHistoricalData = true;
                            eFDbContext.Modified(myTrCertificate);
                            eFDbContext.SaveChanges();
                            // Store the new certificate
                            myTrCertificate = newCertificate;
                            // UpdateToDB then runs with the new certificate in the field.
                            this.UpdateToDB();
                        }
                    }
                }
            }
            else
            {
                var logMsg = "Error: Certificate does not exist for T/R Sensor tag: " + MyTrSensorTag.SerialNo + ", id = " + MyTrSensorTag.TrSensorTagId;
                MWebLogger.Log(DateTime.UtcNow, LogSeverity.Info, Helper.System, logMsg);
            } 
        }
        

        /// <summary>
        /// Acts only when the sensor object is a TrSensorTag: the certificate is updated through
        /// UpdateCertificateObjectAndCreateEvtHistory without overriding fixed values, then the
        /// logger serial number, firmware version and type are copied and saved only if any of the
        /// three differ. A null or non-TR sensor object does nothing; a TR sensor paired with a
        /// null or non-TR certificate throws.
        /// </summary>
        public void UpdateCertificateAndSensorDataForExistingSensor(object newSensorTag, object newCertificate)
        {
            if (newSensorTag != null && newSensorTag is TrSensorTag)
            {
                var newSensorTagCommon = (TrSensorTag)newSensorTag;
                if (newCertificate != null && newCertificate is TrCertificate)
                {
                    var newCertificateCommon = (TrCertificate)newCertificate;
                    this.UpdateCertificateObjectAndCreateEvtHistory(newCertificateCommon, false);
                    if (MyTrSensorTag.LoggerserialNo != newSensorTagCommon.LoggerserialNo ||
                        MyTrSensorTag.LoggerFirmwareVersion != newSensorTagCommon.LoggerFirmwareVersion ||
                        MyTrSensorTag.LoggerType != newSensorTagCommon.LoggerType)
                    {
                        MyTrSensorTag.LoggerserialNo = newSensorTagCommon.LoggerserialNo;
                        MyTrSensorTag.LoggerFirmwareVersion = newSensorTagCommon.LoggerFirmwareVersion;
                        MyTrSensorTag.LoggerType = newSensorTagCommon.LoggerType;

                        UpdateToDB();
                    }

                }
                else
                {
                    throw new Exception("AddNewSensorToNotDefTag: unkwown newSensorSetupData" +
                                        newSensorTag.GetType());
                }
            }
        }

        /// <summary>
        /// Returns another tag of the same customer with the same serial number, or null when this
        /// tag is the only one; with several duplicates, whichever the query yields first.
        /// </summary>
        public ISensorTag GetSensorTagWithSameSerialNb()
        {
            var sensors = eFDbContext.TrSensorTags.Where(sen => this.MyTrSensorTag.SerialNo == sen.SerialNo &&
                                                          sen.CustomerId == MyTrSensorTag.CustomerId);
            foreach (var sen in sensors)
            {
                if (sen.SensorTagId != MyTrSensorTag.SensorTagId)
                {
                    return sen;
                }
            }

            return null;
        }

        public void CopyLoggerInformationToSensorTag()
        {
            // No debug info received from the logger module
        }

        public override ISensorTagCertificate GetCertificateFromDb(int? id)
        {
            return eFDbContext.TrCertificates.Find(id);
        }

        /// <summary>
        /// Copies the wrapper's tag values onto the instance eFDbContext holds for the same id and
        /// saves; the two false arguments select options of TrSensorTag.Set. A missing row is
        /// logged, not thrown.
        /// </summary>
        protected override void HandleSensorTagDataUpdate()
        {
            int id = MyTrSensorTag.TrSensorTagId;
            // Find returns MyTrSensorTag itself if it is the instance the context tracks;
            // otherwise the stored row is loaded and receives the copy.
            TrSensorTag dbVersion = eFDbContext.TrSensorTags.Find(id);
            if (dbVersion != null)
            {
                dbVersion.Set(MyTrSensorTag, false, false);
                eFDbContext.Modified(dbVersion);
                eFDbContext.SaveChanges();
            }
            else
            {
                var logMsg = "ERROR: A TR sensor tag cannot be fetched from DB: '" +
                             MyTrSensorTag.TrSensorTagId + "', sn = '" + MyTrSensorTag.SerialNo + "'";
                MWebLogger.Log(repository, DateTime.UtcNow, LogSeverity.Info, Helper.System, logMsg);
            }
        }

        /// <summary>
        /// Writes the in-memory certificate values onto the stored row through a fresh context,
        /// then keeps that row in myTrCertificate.
        /// </summary>
        protected override void HandleCertificateDataUpdate()
        {
            Console.WriteLine("HandleCertificateDataUpdate");
            using (DatabaseLibrary.Repositories.EFDbContext dbNew = new DatabaseLibrary.Repositories.EFDbContext())
            {
                int id = myTrCertificate.TrCertificateId;
                TrCertificate dbVersion = dbNew.TrCertificates.Find(id);
                if (dbVersion != null)
                {
                    // Reload makes sure the copy is applied over the values currently in the
                    // database.
                    dbNew.Entry(dbVersion).Reload();
                    dbVersion.SetCertificateData(myTrCertificate, false);
                    dbNew.SaveChanges();
                }
                else
                {
                    var logMsg = "ERROR: Tr Certificate data cannot be fetched from DB: '" +
                                 id;
                    MWebLogger.Log(repository, DateTime.UtcNow, LogSeverity.Info, Helper.System, logMsg);
                }
                myTrCertificate = dbVersion;
            }
        }

        /// <summary>
        /// Inserts when the key is 0, and EF then writes the generated key back into cal for the
        /// caller. For a stored row, the listed measurement, date, latest-time and TooManyLogLines
        /// fields are copied onto the database version and saved; a key with no row changes nothing
        /// in the database, though cal's key has already been set to 0.
        /// </summary>
        private void AddCalculatedDataForTrSensorTag(CalculatedDataForTrSensorTag cal)
        {
            using (var dbNew = new DatabaseLibrary.Repositories.EFDbContext())
            {
                if (cal != null)
                {
                    if (cal.CalculatedDataForTrSensorTagId == 0)
                    {
                        dbNew.CalculatedDataForTrSensorTags.Add(cal);
                        dbNew.SaveChanges();
                    }
                    else
                    {
                        var oldId = cal.CalculatedDataForTrSensorTagId;
                        cal.CalculatedDataForTrSensorTagId = 0;
                        var objectFromDb = dbNew.CalculatedDataForTrSensorTags.Find(oldId);
                        if (objectFromDb != null)
                        {
                            objectFromDb.Edc = cal.Edc;
                            objectFromDb.EdcDate = cal.EdcDate;
                            objectFromDb.Eoff = cal.Eoff;
                            objectFromDb.EoffDate = cal.EoffDate;
                            objectFromDb.Uac = cal.Uac;
                            objectFromDb.UacDate = cal.UacDate;
                            objectFromDb.IcatAc = cal.IcatAc;
                            objectFromDb.IcatAcDate = cal.IcatAcDate;
                            objectFromDb.IcatDc = cal.IcatDc;
                            objectFromDb.IcatDcDate = cal.IcatDcDate;
                            objectFromDb.VTrAc = cal.VTrAc;
                            objectFromDb.VTrAcDate = cal.VTrAcDate;
                            objectFromDb.VTrDc = cal.VTrDc;
                            objectFromDb.VTrDcDate = cal.VTrDcDate;
                            objectFromDb.LatestAsDateTime = cal.LatestAsDateTime;
                            objectFromDb.TooManyLogLines = cal.TooManyLogLines;
                            dbNew.SaveChanges();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Makes sure the tag has all six calculated-data rows and an alarm row: each null
        /// reference gets a new row linked by TrSensorTagId, and its new key is written into the
        /// tag. The work runs on a fresh context, reloading the tag first so it starts from the
        /// stored state, and MyTrSensorTag is finally replaced by that context's instance.
        /// </summary>
        protected override void HandleCalculatedDataReference()
        {
            using (var dbNew = new DatabaseLibrary.Repositories.EFDbContext())
            {
                int id = MyTrSensorTag.SensorTagId;
                var sensorTag = dbNew.TrSensorTags.Find(id);
                dbNew.Entry(sensorTag).Reload();
                if (sensorTag.CalculatedDataForProbe0Days == null)
                {
                    var createdData0 = new CalculatedDataForTrSensorTag
                    {
                        TrSensorTagId = sensorTag.TrSensorTagId,
                    };
                    // AddCalculatedDataForTrSensorTag saves in its own context, so the new key is
                    // already filled in when it is copied into the reference.
                    AddCalculatedDataForTrSensorTag(createdData0);
                    sensorTag.CalculatedDataForProbe0Days = createdData0.CalculatedDataForTrSensorTagId;
                }

                if (sensorTag.CalculatedDataForProbe7Days == null)
                {
                    var createdData7 = new CalculatedDataForTrSensorTag
                    {
                        TrSensorTagId = sensorTag.TrSensorTagId,
                    };
                    AddCalculatedDataForTrSensorTag(createdData7);
                    sensorTag.CalculatedDataForProbe7Days = createdData7.CalculatedDataForTrSensorTagId;


                }

                if (sensorTag.CalculatedDataForProbe30Days == null)
                {
                    var createdData30 = new CalculatedDataForTrSensorTag
                    {
                        TrSensorTagId = sensorTag.TrSensorTagId,
                    };
                    AddCalculatedDataForTrSensorTag(createdData30);
                    sensorTag.CalculatedDataForProbe30Days = createdData30.CalculatedDataForTrSensorTagId;


                }

                if (sensorTag.CalculatedDataForProbeAll == null)
                {
                    var createdDataAll = new CalculatedDataForTrSensorTag
                    {
                        TrSensorTagId = sensorTag.TrSensorTagId,
                    };
                    AddCalculatedDataForTrSensorTag(createdDataAll);
                    sensorTag.CalculatedDataForProbeAll = createdDataAll.CalculatedDataForTrSensorTagId;


                }

                // Two references below are used for the alarm calculation. The multiple references might be good to avoid DB conflicts!
                if (sensorTag.CalculatedDataForProbeAlarm30days == null)
                {
                    var createdDataAlarm = new CalculatedDataForTrSensorTag
                    {
                        TrSensorTagId = sensorTag.TrSensorTagId,
                    };
                    AddCalculatedDataForTrSensorTag(createdDataAlarm);
                    sensorTag.CalculatedDataForProbeAlarm30days = createdDataAlarm.CalculatedDataForTrSensorTagId;


                }

                if (sensorTag.CalculatedDataForProbeShowSetAlarms == null)
                {
                    var createdDataSetAlarms = new CalculatedDataForTrSensorTag
                    {
                        TrSensorTagId = sensorTag.TrSensorTagId,
                    };
                    AddCalculatedDataForTrSensorTag(createdDataSetAlarms);
                    sensorTag.CalculatedDataForProbeShowSetAlarms = createdDataSetAlarms.CalculatedDataForTrSensorTagId;


                }

                // Unlike the calculated-data rows, the alarm is added and saved directly on this
                // context.
                if (sensorTag.MyProbeAlarmId1 == null)
                {
                    // Create an alarm and the reference to it
                    var alarm = new TrSensorTagAlarm
                    {
                        TrSensorTagId = sensorTag.TrSensorTagId
                    };
                    dbNew.TrSensorTagAlarms.Add(alarm);
                    dbNew.SaveChanges(); // Store before updating the keys
                    // Fetch the stored alarm to get a stored reference
                    alarm = dbNew.TrSensorTagAlarms.Where(p => p.TrSensorTagId == sensorTag.SensorTagId).FirstOrDefault();
                    // The alarm is read back by comparing TrSensorTagId with the tag's
                    // SensorTagId; if several exist FirstOrDefault takes one of them, and a null
                    // result leaves the reference unset.
                    if (alarm != null)
                        sensorTag.MyProbeAlarmId1 = alarm.TrSensorTagAlarmId;

                }
                // One save stores all references set above; the reload then refreshes the instance
                // from the database before it is handed to the field.
                dbNew.SaveChanges();
                dbNew.Entry(sensorTag).Reload();

                // Update with changes
                MyTrSensorTag = sensorTag;
            }
        }

        /// <summary>
        /// Inserts the tag when its key is 0, or reloads it by key otherwise, then inserts a
        /// certificate whose TrSensorTagId is 0 and links both ways: the certificate gets the tag's
        /// key and the tag's CertificateId gets the certificate's new key. Validation failures are
        /// rethrown with all messages joined, so errors 'A' and 'B' end as '...The validation
        /// errors are: A; B'.
        /// </summary>
        protected override void HandleNewSensorTagOrCertificate(out bool probeIsNew, out bool certificateIsNew)
        {
            using (var dbNew = new DatabaseLibrary.Repositories.EFDbContext())
            {
                probeIsNew = false;
                certificateIsNew = false;
                // This is called in a new thread, so need to fetch again to be aligned to the DB
                try
                {
                    if (MyTrSensorTag.TrSensorTagId == 0)
                    {
                        probeIsNew = true;
                        dbNew.TrSensorTags.Add(MyTrSensorTag);
                        dbNew.SaveChanges();
                        // Reload after the insert brings in the values the database assigned.
                        dbNew.Entry(MyTrSensorTag).Reload();
                    }
                    else
                    {
                        // The field is replaced with the instance loaded by this context, so
                        // in-memory changes to the previous instance are not carried over.
                        MyTrSensorTag = dbNew.TrSensorTags.Find(MyTrSensorTag.TrSensorTagId);
                        dbNew.Entry(MyTrSensorTag).Reload();

                    }
                }
                catch (DbEntityValidationException exc)
                {
                    var errorMessages = exc.EntityValidationErrors
                        .SelectMany(x => x.ValidationErrors)
                        .Select(x => x.ErrorMessage);
                    var fullErrorMessage = string.Join("; ", errorMessages);
                    var exceptionMessage = exc.Message + "SensorTag: The validation errors are: " +
                                           fullErrorMessage;
                    throw new DbEntityValidationException(exceptionMessage, exc.EntityValidationErrors);
                }

                if (myTrCertificate != null && myTrCertificate.TrSensorTagId == 0)
                {
                    try
                    {
                        certificateIsNew = true;
                        myTrCertificate.TrSensorTagId = MyTrSensorTag.TrSensorTagId;
                        // DbSet.Add returns the entity it was given, so the field keeps the same
                        // certificate object, now tracked by dbNew.
                        myTrCertificate = dbNew.TrCertificates.Add(myTrCertificate);
                        dbNew.SaveChanges();
                    }
                    catch (DbEntityValidationException exc)
                    {
                        var errorMessages = exc.EntityValidationErrors
                            .SelectMany(x => x.ValidationErrors)
                            .Select(x => x.ErrorMessage);
                        var fullErrorMessage = string.Join("; ", errorMessages);
                        var exceptionMessage = exc.Message + "Certificate: The validation errors are: " +
                                               fullErrorMessage;
                        throw new DbEntityValidationException(exceptionMessage, exc.EntityValidationErrors);
                    }
                    
                    // The certificate key exists only after the save above, so the tag's
                    // back-reference is set afterwards and saved in a second step.
                    MyTrSensorTag.CertificateId = myTrCertificate.TrCertificateId;
                    dbNew.Entry(MyTrSensorTag).State = EntityState.Modified;
                    dbNew.SaveChanges();


                }
            }
        }

        /// <summary>
        /// Inclusive on both ends, so a line exactly at dateTimeEnd counts; only the first match is
        /// fetched.
        /// </summary>
        protected override bool AnyDataInRange(DateTime datetimeStart, DateTime dateTimeEnd)
        {
            ILoggerline ill = eFDbContext.TrLoglines.Where(p =>
                p.ProbeId == MyTrSensorTag.SensorTagId &&
                p.ReceivedTime >= datetimeStart &&
                p.ReceivedTime <= dateTimeEnd).FirstOrDefault();
            if (ill != null)
                return true;

            return false;
        }

        /// <summary>
        /// Records a billing event for this tag with the times of its first and latest lines, as
        /// given by the stored references, and its total line count. CustomerId must have a value,
        /// as reading Value of a null int? throws InvalidOperationException.
        /// </summary>
        public void AddBillEvent(string userName, BillEventType billEventType)
        {
            ILoggerline firstLogline = GetFirstLoggerLine();
            ILoggerline lastLogline = GetLatestLoggerLine();
            DateTime? firstDateTime, lastDateTime;
            firstDateTime = null; lastDateTime = null;
            // Either time stays null when its reference is unset or points at no line.
            if (firstLogline != null)
            {
                firstDateTime = firstLogline.ReceivedTime;
            }
            if (lastLogline != null)
            {
                lastDateTime = lastLogline.ReceivedTime;
            }
            int nbOfLogLines = GetNumberOfLoggerlines();
            BillEvent eve = new BillEvent { CustomerId = MyTrSensorTag.CustomerId.Value, LoginName = userName, TimeForEvent = DateTime.UtcNow, MyBillEventType = billEventType,
                                            MyTimeStamp = firstDateTime, SensorSerialNo = MyTrSensorTag.SerialNo, WebApiSensortype = MyTrSensorTag.MySensorTagType,
                                            MyTimeStamp2 = lastDateTime, NbOfLoglines = nbOfLogLines, NbOfLinesForPeriod = NbOfLoglinesForPeriod.All,
                                            NbOfLinesTime = DateTime.UtcNow
            };
            eFDbContext.BillEvents.Add(eve);
            eFDbContext.SaveChanges();
        }

        /// <summary>
        /// Counts all lines whose ProbeId equals the tag's SensorTagId.
        /// </summary>
        public int GetNumberOfLoggerlines()
        {
            return eFDbContext.TrLoglines.Where(p => p.ProbeId == MyTrSensorTag.SensorTagId).Count();
        }

        /// <summary>
        /// No ICL, ICL module or voltage logger refers to a TR sensor tag, so all three are
        /// null.
        /// </summary>
        public void ProvideReferencesToRemoteUnits(out IclModule iclModule, out Icl icl, out VoltageLogger voltageLogger)
        {
            iclModule = null;
            icl = null;
            voltageLogger = null;
        }

        /// <summary>
        /// Unlinks the TR monitor module that reports into this tag (LastReportedSensorTagId: its
        /// selected component is not a stored column), so the module no longer reports into it.
        /// </summary>
        public void RemoveReferences()
        {
            int sensorTagId = MyTrSensorTag.TrSensorTagId;
            // FirstOrDefault means at most one module is unlinked per call.
            TrMonitorModule trMonitorModule = eFDbContext.TrMonitorModules.Where(p => p.LastReportedSensorTagId == sensorTagId).FirstOrDefault();
            if (trMonitorModule != null)
            {
                trMonitorModule.MyComponentId = null;
                trMonitorModule.MySelectedCompentType = SelectedComponentType.None;
                // The component reference and the reported tag id are both reset, and the change
                // is saved at once.
                trMonitorModule.LastReportedSensorTagId = 0;
                eFDbContext.Modified(trMonitorModule);
                eFDbContext.SaveChanges();
            }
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
                // The unlinking is saved on its own before the move itself is saved.
                RemoveReferences();

                MyTrSensorTag.TagId = toTag.TagId;
                MyTrSensorTag.CustomerId = toCustomer.CustomerId;
                eFDbContext.Modified(MyTrSensorTag);
                eFDbContext.SaveChanges();
            }
        }

        /// <summary>
        /// The customer's TR sensor tags that still sit under the not-defined tag (the default
        /// tag of the default pipeline), ordered by serial number; empty when that tag does not
        /// exist.
        /// </summary>
        public List<ISensorTag> GetAllSensorsFromNotDefTag(int myCustomerId)
        {
            // The not-defined tag is looked up through the repository by customer, with
            // DeFaultPipelineTag given as both names; unlike AddNewSensorToNotDefTag, this lookup
            // never creates it.
            Tag notDefTag = repository.GetTag(myCustomerId, Helper.DeFaultPipelineTag, Helper.DeFaultPipelineTag);
            if (notDefTag == null)
            {
                return new List<ISensorTag>();
            }
            int notDefTagId = notDefTag.TagId;
            return eFDbContext.TrSensorTags.Where(p => p.CustomerId == myCustomerId && p.TagId == notDefTagId).OrderBy(p => p.SerialNo).ToList().Cast<ISensorTag>().ToList();
        }

        /// <summary>
        /// All TR sensor tags of the customer, ordered by serial number.
        /// </summary>
        public List<ISensorTag> GetAllSensorTags(int myCustomerId)
        {
            return eFDbContext.TrSensorTags.Where(p => p.CustomerId == myCustomerId).OrderBy(p => p.SerialNo).ToList().Cast<ISensorTag>().ToList();
        }

        /// <summary>
        /// Deletes this tag's lines from startTime up to and including endTime in one save, then
        /// marks the tag and tells the data processor in the same way as DeleteLoggerLine does.
        /// </summary>
        public void DeleteLoggerLines(IMsgBrokerStoredConfig msgBrokerStoredConfig, DateTime startTime, DateTime endTime, int customerId, string userName, Guid? userID)
        {
            int sensorTagId = MyTrSensorTag.TrSensorTagId;
            // Both bounds are inclusive and all matching lines are removed in one save; a range
            // with no lines still marks the tag and sends the message.
            eFDbContext.TrLoglines.RemoveRange(eFDbContext.TrLoglines.Where(p => p.ProbeId == sensorTagId && p.ReceivedTime >= startTime && p.ReceivedTime <= endTime));
            eFDbContext.SaveChanges();

            // The data of the sensor tag must be recalculated, which is triggered through the message broker.

            // So, the recalcData module requires an dummy object in order for the following logic to work:
            var dataAndSensorBrokerMsg = new DataAndSensorBrokerMsg
            {
                MySensorTagType = SensorTagType.TR,
                TypeOfData = TypeOfDataInBrokerMsg.LatestCalcDataRecalculated,
                SensorTagId = MyTrSensorTag.TrSensorTagId
            };

            // This also includes changing the status of the Sensor to Unprocessed
            MyTrSensorTag.MyProcessingState = SensorTagProcessingState.Unprocessed;

            eFDbContext.Modified(MyTrSensorTag);
            eFDbContext.SaveChanges();

            // Send the message forward
            MsgBrokerSender msgBrokerSender = new MsgBrokerSender(msgBrokerStoredConfig.MySelectedMessageBrokerTech,
                "TrRawData", msgBrokerStoredConfig.AzureBusQueueNameTr, msgBrokerStoredConfig.AzureBusConnectionString);
            
            var dataBytes = ObjectToByteHandler<DataAndSensorBrokerMsg>.ObjectToByteArray(dataAndSensorBrokerMsg);
            var msg = $"Selected Msg Broker sender forwards sensorTagType = '{dataAndSensorBrokerMsg.MySensorTagType}' with sensor tag id = '{dataAndSensorBrokerMsg.SensorTagId}'";
            
            var retVal = msgBrokerSender.ForwardReceivedMsg(dataBytes, msg, "RawDataFileHandler",
                LogSeverity.Debug);
            
            if (retVal != null)
                MWebLogger.Log(repository, DateTime.UtcNow, LogSeverity.Debug, Helper.System, retVal);
        }

        /// <summary>
        /// Number of this tag's lines from startTime up to and including endTime.
        /// </summary>
        public int NumberOfLoggerLines(DateTime startTime, DateTime endTime)
        {
            int sensorTagId = MyTrSensorTag.TrSensorTagId;
            return eFDbContext.TrLoglines.Count(p => p.ProbeId == sensorTagId && p.ReceivedTime >= startTime && p.ReceivedTime <= endTime);
        }

        /// <summary>
        /// TR sensors make no intensive measurements, so every line in the range is listed,
        /// oldest first, whatever includeIntensiveMeasurement says.
        /// </summary>
        public List<IntensivInfo> GetAllIntensivInfoFromLoggerlinesTimelyOrderedFromDBAsNoTracking(DateTime firstDateTime, DateTime lastDateTime, bool includeIntensiveMeasurement, out bool exceptionWasThrown)
        {
            exceptionWasThrown = false;
            int sensorTagId = MyTrSensorTag.TrSensorTagId;
            try
            {
                // Filtering and ordering run in the database; the projection to IntensivInfo runs
                // in memory after ToList.
                return eFDbContext.TrLoglines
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
                // Besides the log entry, the failure is recorded through the base class error bit
                // for this query.
                SetAndStoreBitInDetectedSQLErrors(ErrorContants.ErrGetAllIntensivInfoFromLoggerlinesTimelyOrderedFromDB);
                return null;
            }
        }

        /// <summary>
        /// The TR monitor module that reports into this sensor tag (LastReportedSensorTagId).
        /// </summary>
        public bool DetailsForConnectedLogger(out int loggerId, out ConnectedModuletype connectedModuletype)
        {
            int sensorTagId = MyTrSensorTag.TrSensorTagId;
            // The first module whose LastReportedSensorTagId equals the tag's key is reported;
            // with none, loggerId is 0 and the type is NotSet.
            TrMonitorModule trMonitorModule = eFDbContext.TrMonitorModules.Where(p => p.LastReportedSensorTagId == sensorTagId).FirstOrDefault();
            if (trMonitorModule != null)
            {
                loggerId = trMonitorModule.TrMonitorModuleId;
                connectedModuletype = ConnectedModuletype.TrMonitorModule;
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
        private void GetCalculatedDataFromDb(out CalculatedDataForTrSensorTag c0, out CalculatedDataForTrSensorTag c7, out CalculatedDataForTrSensorTag c30, out CalculatedDataForTrSensorTag cAll, out CalculatedDataForTrSensorTag cAlarm, out CalculatedDataForTrSensorTag cSetAlarm, out ISensorAlarm probeAlarm)
        {
            // Each nullable reference is tested first, so an unset one gives null without a query;
            // Find returns an entity already tracked by eFDbContext without reading it again.
            c0 = MyTrSensorTag.CalculatedDataForProbe0Days.HasValue ? eFDbContext.CalculatedDataForTrSensorTags.Find(MyTrSensorTag.CalculatedDataForProbe0Days.Value) : null;
            c7 = MyTrSensorTag.CalculatedDataForProbe7Days.HasValue ? eFDbContext.CalculatedDataForTrSensorTags.Find(MyTrSensorTag.CalculatedDataForProbe7Days.Value) : null;
            c30 = MyTrSensorTag.CalculatedDataForProbe30Days.HasValue ? eFDbContext.CalculatedDataForTrSensorTags.Find(MyTrSensorTag.CalculatedDataForProbe30Days.Value) : null;
            cAll = MyTrSensorTag.CalculatedDataForProbeAll.HasValue ? eFDbContext.CalculatedDataForTrSensorTags.Find(MyTrSensorTag.CalculatedDataForProbeAll.Value) : null;
            cAlarm = MyTrSensorTag.CalculatedDataForProbeAlarm30days.HasValue ? eFDbContext.CalculatedDataForTrSensorTags.Find(MyTrSensorTag.CalculatedDataForProbeAlarm30days.Value) : null;
            cSetAlarm = MyTrSensorTag.CalculatedDataForProbeShowSetAlarms.HasValue ? eFDbContext.CalculatedDataForTrSensorTags.Find(MyTrSensorTag.CalculatedDataForProbeShowSetAlarms.Value) : null;
            // The alarm comes from TrSensorTagAlarms and is returned through the ISensorAlarm
            // interface.
            probeAlarm = MyTrSensorTag.MyProbeAlarmId1.HasValue ? eFDbContext.TrSensorTagAlarms.Find(MyTrSensorTag.MyProbeAlarmId1.Value) : null;
        }
    }
}
