using System;
using System.Collections.Generic;
using System.Linq;
using System.Transactions;
using System.Data.Entity;
using System.Data.Entity.Validation;
using DatabaseLibrary.ModelLibrary;
using DatabaseLibrary.ModelLibrary.Interfaces;
using DatabaseLibrary.ModelLibrary.Wrappers;
using DatabaseLibrary.Repositories;
using System.Data.Entity.Core;
using ModelLibrary.Interfaces;
using ModelLibrary.Models;
using ModelLibrary.Helpers;
using ModelLibrary.DataClasses;
using ModelLibrary.SensorTagAndCertificate;
using CommonNetCode.MessageBroker;

namespace ModelLibrary.Wrappers
{
    public class IjSensorTagWrapper : SensorTagWrapperCommon, ISensorTagWrapper, ISensorTagAccessAndMaintenance, ISensorTagLoggerlineAccess
    {
        public IjSensorTag MyIjSensorTag { get; private set; }

        public string MWebConstant => "IJ - Isolation Joint";

        #region --------------- Constructors and references -----------------

        public IjSensorTagWrapper(IEFDbContext eFDbContext, IRepository repository, int customerId, string SerialNo)
        {
            this.eFDbContext = eFDbContext;
            this.repository = repository;
            // A null serial leaves MyIjSensorTag null, which IsValid reports as false.
            if (SerialNo == null) return;
            // Serial numbers are unique per customer, not across all customers.
            MyIjSensorTag = eFDbContext.IjSensorTags.Where(p => p.CustomerId == customerId && p.SerialNo == SerialNo).FirstOrDefault();
        }

        public IjSensorTagWrapper(IEFDbContext eFDbContext, IRepository repository, IjSensorTag ijSensorTag)
        {
            this.eFDbContext = eFDbContext;
            this.repository = repository;
            MyIjSensorTag = ijSensorTag;
        }

        public IjSensorTagWrapper(IEFDbContext eFDbContext, IRepository repository, int ijSensorTagId)
        {
            this.eFDbContext = eFDbContext;
            this.repository = repository;
            MyIjSensorTag = eFDbContext.IjSensorTags.Find(ijSensorTagId);
            if (MyIjSensorTag == null)
                throw new Exception("Sensor tag cannot be found: ijSensorTagId = '" + ijSensorTagId + "'");
        }
        #endregion --------------- Constructors and references -----------------   

        // Base class fixes:
        public override ISensorTag SensorTag => MyIjSensorTag;

        // Interface fixes:
        public int? CustomerId { get => MyIjSensorTag?.CustomerId; set { } }

        // Ij sensor has no intensive measurements
        public bool DoesTheSensorHaveIntensMeas =>  false;

        public override ISensorTagCertificate CertificateObject { 
            get => null; 
            set {   }
        }

        public ISensorTagAndCertificate SensorTagWrapperObjects
        {
            get =>  new IjAndCertificate((IjSensorTag)MyIjSensorTag);
            private set => MyIjSensorTag = (IjSensorTag)value.SensorTag;
        }

        /// <summary>
        /// Sensor tag existing == valid 
        /// </summary>
        public bool IsValid()
        {
            if ( MyIjSensorTag != null)
               return true;
            else
               return false;
        }

        /// <summary>
        /// Stores or update a calculateddata in the sensor
        /// </summary>
        public void AddCalculatedDataForSensor(ICalculatedDataWrapper cal)
        {
            // The cast happens before the null check on cal, so a null cal throws
            // NullReferenceException here rather than being skipped.
            var calc = (CalculatedDataForIjSensorTag)cal.CalculatedData;
            using (EFDbContext eFDbContext = new EFDbContext())
            {
                if (cal != null)
                {
                    // An Id of 0 means the record has not been stored yet, so it is inserted. Any
                    // other Id means the stored row with that Id is overwritten.
                    if (calc.CalculatedDataForIjSensorTagId == 0)
                    {
                        eFDbContext.CalculatedDataForIjSensorTags.Add(calc);
                        eFDbContext.SaveChanges();
                    }
                    else
                    {
                        // The Id is kept and then cleared on the incoming object. The incoming
                        // object is only a value source, and its values are copied onto the row
                        // loaded from the database. If no row with that Id exists, nothing is
                        // stored, and the caller's object is left with Id 0.
                        int forPossibleDeletionId = calc.CalculatedDataForIjSensorTagId;

                        // Update...
                        calc.CalculatedDataForIjSensorTagId = 0;

                        var storedCalc = eFDbContext.CalculatedDataForIjSensorTags.Find(forPossibleDeletionId);
                        if (storedCalc != null)
                        {
                           // The file is a new version => update data
                           storedCalc.Set(calc);

                            // Update...
                            eFDbContext.SaveChanges();
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Adds a new sensor tag and replace with a new notdef tag for customer
        /// In addition parameters to the sensorTag are handled if included
        /// </summary>
        public void AddNewSensorToNotDefTag(out ISensorTag sensorTag, Customer myCustomer, 
                                            string serialNo, ILoggerModule logger, 
                                            object newSensorSetupData1, object newSensorSetupData2)
        {
            // Get a NotDef tag for that customer
            int notDefTagId = TagWrapper.GiveMeNotdefTagIdAndCreateIfNotDef(repository, myCustomer);
            MyIjSensorTag = IjSensorTag.GetDefaultSensorTag();

            if (newSensorSetupData1 != null)
            {
                // Setup data has to be an IjSensorTag, which then replaces the default tag. Any
                // other type throws.
                if (newSensorSetupData1 is IjSensorTag)
                {
                    MyIjSensorTag = (IjSensorTag)newSensorSetupData1;
                }
                else
                {
                    throw new Exception("AddNewSensorToNotDefTag: unkwown newSensorSetupData" + newSensorSetupData1.GetType()?.ToString());
                }
            }

            // SerialNo, TagId and CustomerId are applied after any replacement, so they always
            // override values in the supplied setup object.
            MyIjSensorTag.SerialNo = serialNo;
            MyIjSensorTag.TagId = notDefTagId;
            MyIjSensorTag.CustomerId = myCustomer.CustomerId;
            UpdateToDB();
            sensorTag = MyIjSensorTag;
        }

        /// <summary>
        /// Gets all loggerlines timely ordered (as No tracking is _not_ used)
        /// </summary>
        /// <param name="exceptionWasThrown"></param>
        private List<ILoggerline> GetAllLogLinesTimelyOrdered(out bool exceptionWasThrown)
        {
            exceptionWasThrown = false;
            try
            {
                // The query is tracked and filters on SensorTagId. A LINQ query is never null, so
                // the else branch is never taken.
                var ij = eFDbContext.IjLoglines
                                  .Where(pll => pll.ProbeId == MyIjSensorTag.SensorTagId)
                                  .OrderBy(pll => pll.ReceivedTime);
                if (ij != null)
                    return new List<ILoggerline>(ij) ;
                else
                    return null;
            }
            catch (Exception ex)
            {
                exceptionWasThrown = true;
                string logMessage = "Warning: Exception when requesting GetAllLogLinesTimelyOrdered using  Ij sensor tag Id: " + MyIjSensorTag.IjSensorTagId + ": " + ex.ToString();
                MWebLogger.Log(DateTime.UtcNow, LogSeverity.Error, Helpers.Helper.System, logMessage);
                return null;
            }
        }

        /// <summary>
        /// Gets all the Ij loggerlines in a timely ordered fashion. 
        /// The last nbOfDays is requested Nbdays = 0 means all loglines are returned
        /// </summary>
        /// <returns></returns>
        public List<ILoggerline> GetLoggerlinesTimelyOrderedFromDBAndUpdateMax(int nbOfDays, out bool exceptionInSql)
        {
            List<ILoggerline> firstpassline;
            ILoggerline latestLogLine = GetLatestLoggerLine();
            exceptionInSql = false;

            if (latestLogLine != null)
            {
                // The window is measured back from the newest stored line, not from now. For
                // example, if the latest line is at 10 June and nbOfDays is 7, lines from 3 June
                // onward are read. With nbOfDays = 0 all lines are read.
                DateTime acceptedDateTime = nbOfDays == 0 ? System.Data.SqlTypes.SqlDateTime.MinValue.Value : latestLogLine.ReceivedTime.AddDays(-nbOfDays);

                firstpassline = GetAllLoggerlinesTimelyOrderedFromDB(acceptedDateTime, true, out exceptionInSql);
                if (!exceptionInSql && firstpassline != null && firstpassline.Count > 0)
                {
                    // The last element of the ascending list is taken as the newest line, and
                    // LatestLogLine is repointed to it and saved.
                    MyIjSensorTag.LatestLogLine = firstpassline[firstpassline.Count - 1].ProbeLogLineId;
                    UpdateToDB();
                }
            }
            else
            {
                // Returns null, not an empty list, when no latest-line reference is stored.
                firstpassline = null;   
            }
            return firstpassline;
        }

        /// <summary>
        /// Gets n loggerlines for seneor tag,  as No tracking used
        /// </summary>
        public List<ILoggerline> GetLastestLoggerlinesTimelyOrderedFromDBAsNoTracking(int nbOfLoggerLines, bool includeIntensiveMeasurement, out bool exceptionInSql)
        {
            exceptionInSql = false;
            try
            {
                // Takes the newest n lines in descending order and then reverses them, so the
                // caller gets the oldest line first. If n is 0, the list is empty.
                var list = eFDbContext.IjLoglines
                                               .Where(pll => pll.ProbeId == MyIjSensorTag.IjSensorTagId)
                                               .OrderByDescending(q => q.ReceivedTime)
                                               .Take(nbOfLoggerLines)
                                               .AsNoTracking()
                                               .ToList();

                // Least recent loggerline first !
                list.Reverse();

                return list.Cast<ILoggerline>().ToList();
            }
            catch (Exception)
            {
                exceptionInSql = true;
            }

            return null;
        }

        public List<ITimePlot> GetAllTimePlots()
        {
            return eFDbContext.TimePlotForIjs.Where(p => p.IjSensorTagId == MyIjSensorTag.SensorTagId).ToList().Cast<ITimePlot>().ToList();
        }

        /// <summary>
        /// Gets the available calculatedData references for Ij and creates new is needed.
        /// The sensor tag is updated.
        /// 
        /// Uses its own eFDbContext (not suitable for unit test)
        /// </summary>
        public void GetCalculatedDataForIj(
            out CalculatedDataForIjSensorTag c0,
            out CalculatedDataForIjSensorTag c7,
            out CalculatedDataForIjSensorTag c30,
            out CalculatedDataForIjSensorTag cAll,
            out CalculatedDataForIjSensorTag cAlarm,
            out CalculatedDataForIjSensorTag cSetAlarm,
            out ISensorAlarm probeAlarm)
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

                if (MyIjSensorTag != null)
                {
                    // The seven reference Ids are checked first. If any is missing, UpdateToDB is
                    // called, which (through the shared base routine) is expected to recreate
                    // missing references.
                    if ( MyIjSensorTag.CalculatedDataForProbe0Days.HasValue &&
                         MyIjSensorTag.CalculatedDataForProbe7Days.HasValue &&        
                         MyIjSensorTag.CalculatedDataForProbe30Days.HasValue &&     
                         MyIjSensorTag.CalculatedDataForProbeAll.HasValue &&
                         MyIjSensorTag.CalculatedDataForProbeAlarm30days.HasValue &&
                         MyIjSensorTag.CalculatedDataForProbeShowSetAlarms.HasValue &&
                         MyIjSensorTag.MyProbeAlarmId1.HasValue)
                    {
                       // All id positions are occupied.
                    }
                    else
                    {
                        // One or more references are not filled in
                        // Fix by updating the sensor tag in DB
                        UpdateToDB();

                        string logMessage2 = "A Reference to a calculatedDataForProbe was missing for Ij Sensor tag= " + MyIjSensorTag.IjSensorTagId + ", " + MyIjSensorTag.SerialNo;
                        MWebLogger.Log(repository, DateTime.UtcNow, LogSeverity.Error, Helpers.Helper.System, logMessage2);
                    }

                    GetCalculatedDataFromDb(out c0, out c7, out c30, out cAll, out cAlarm, out cSetAlarm, out probeAlarm);
                    // Second stage. A reference may be non-null but point to a row that no longer
                    // exists. Such references are nulled so that the following UpdateToDB creates
                    // replacements.
                    if (c0 == null || c7 == null || c30 == null || cAll == null || cAlarm == null || cSetAlarm == null || probeAlarm == null)
                    {
                        // Last resort: Try to fix the reference (that should not be given!)
                        string logMessage = "Faulty reference stored to  a calculatedDataForProbe or Alarm for IjSensorTagId= " + MyIjSensorTag.IjSensorTagId + MyIjSensorTag.SerialNo;
                        MWebLogger.Log(repository, DateTime.UtcNow, LogSeverity.Error, Helpers.Helper.System, logMessage);

                        // This must be analyzed for those denoted for deletion
                        if (eFDbContext.CalculatedDataForIjSensorTags.Find(MyIjSensorTag.CalculatedDataForProbe0Days) == null)
                            MyIjSensorTag.CalculatedDataForProbe0Days = null;
                        if (eFDbContext.CalculatedDataForIjSensorTags.Find(MyIjSensorTag.CalculatedDataForProbe7Days) == null)
                            MyIjSensorTag.CalculatedDataForProbe7Days = null;
                        if (eFDbContext.CalculatedDataForIjSensorTags.Find(MyIjSensorTag.CalculatedDataForProbe30Days) == null)
                            MyIjSensorTag.CalculatedDataForProbe30Days = null;
                        if (eFDbContext.CalculatedDataForIjSensorTags.Find(MyIjSensorTag.CalculatedDataForProbeAll) == null)
                            MyIjSensorTag.CalculatedDataForProbeAll = null;
                        if (eFDbContext.CalculatedDataForIjSensorTags.Find(MyIjSensorTag.CalculatedDataForProbeAlarm30days) == null)
                            MyIjSensorTag.CalculatedDataForProbeAlarm30days = null;
                        if (eFDbContext.CalculatedDataForIjSensorTags.Find(MyIjSensorTag.CalculatedDataForProbeShowSetAlarms) == null)
                            MyIjSensorTag.CalculatedDataForProbeShowSetAlarms = null;

                        if (eFDbContext.IjSensorTagAlarms.Find(MyIjSensorTag.MyProbeAlarmId1) == null)
                            MyIjSensorTag.MyProbeAlarmId1 = null;

                        UpdateToDB();

                        // If the records are still missing after this second load, the error is
                        // logged and the out values may stay null. Callers have to cope with null
                        // parts.
                        GetCalculatedDataFromDb(out c0, out c7, out c30, out cAll, out cAlarm, out cSetAlarm, out probeAlarm);

                        // Not OK !!!
                        if (c0 == null || c7 == null || c30 == null || cAll == null || cAlarm == null || cSetAlarm == null || probeAlarm == null)
                        {
                            logMessage = "SERIOUS ERROR: Unsuccessfull attempt to recreate references to a CalculatedDataForIrSensorTags for id = " + MyIjSensorTag.IjSensorTagId + ", " + MyIjSensorTag.SerialNo;
                            MWebLogger.Log(repository, DateTime.UtcNow, LogSeverity.Error, Helpers.Helper.System, logMessage);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets the available calculatedData references for Ij and creates new is needed.
        /// The sensor tag is updated
        /// </summary>
        public void GetCalculatedDataForSensor(
            out ICalculatedDataWrapper c0,
            out ICalculatedDataWrapper c7,
            out ICalculatedDataWrapper c30,
            out ICalculatedDataWrapper cAll,
            out ICalculatedDataWrapper cAlarm,
            out ICalculatedDataWrapper cSetAlarm,
            out ISensorAlarm probeAlarm
            )
        {
            // Get calculated data for sensor
            GetCalculatedDataForIj(
                out CalculatedDataForIjSensorTag calc0,
                out CalculatedDataForIjSensorTag calc7,
                out CalculatedDataForIjSensorTag calc30,
                out CalculatedDataForIjSensorTag calcAll,
                out CalculatedDataForIjSensorTag calcAlarm,
                out CalculatedDataForIjSensorTag calcSetAlarm,
                out probeAlarm
                );

            // Wrappers are built even when a calculated-data object is null, so a null is carried
            // inside the wrapper.
            c0 = new CalculatedDataForIjWrapper(calc0, eFDbContext, repository);
            c7 = new CalculatedDataForIjWrapper(calc7, eFDbContext, repository);
            c30 = new CalculatedDataForIjWrapper(calc30, eFDbContext, repository);
            cAll = new CalculatedDataForIjWrapper(calcAll, eFDbContext, repository);
            cAlarm = new CalculatedDataForIjWrapper(calcAlarm, eFDbContext, repository);
            cSetAlarm = new CalculatedDataForIjWrapper(calcSetAlarm, eFDbContext, repository);
        }

        /// <summary>
        /// Gets only th Alarm calculatedData associated with sensor.
        /// </summary>
        public void GetCalculatedDataForSensor(
            out ICalculatedDataWrapper c0,
            out ICalculatedDataWrapper cAlarm,
            out ICalculatedDataWrapper cSetAlarm
            )
        {
            // Get calculated data for sensor
            GetCalculatedDataForIj(
                out CalculatedDataForIjSensorTag calc0,
                out CalculatedDataForIjSensorTag calc7,
                out CalculatedDataForIjSensorTag calc30,
                out CalculatedDataForIjSensorTag calcAll,
                out CalculatedDataForIjSensorTag calcAlarm,
                out CalculatedDataForIjSensorTag calcSetAlarm,
                out ISensorAlarm _extra_not_needed);
     
            c0 = new CalculatedDataForIjWrapper(calc0, eFDbContext, repository);
            cAlarm = new CalculatedDataForIjWrapper(calcAlarm, eFDbContext, repository);
            cSetAlarm = new CalculatedDataForIjWrapper(calcSetAlarm, eFDbContext, repository);
        }

        /// <summary>
        /// Gets the firstLoggerLine (null if none exists)
        /// </summary>
        public ILoggerline GetFirstLoggerLine()
        {
            return MyIjSensorTag.FirstLogLine.HasValue ? eFDbContext.IjLoglines.Find(MyIjSensorTag.FirstLogLine) : null;
        }

        /// <summary>
        /// Gets the latest LoggerLine (null if none exists)
        /// </summary>
        public ILoggerline GetLatestLoggerLine()
        {
            return MyIjSensorTag.LatestLogLine.HasValue ? eFDbContext.IjLoglines.Find(MyIjSensorTag.LatestLogLine) : null;
        }

        /// <summary>
        /// Gets the sensor alarm
        /// </summary>
        public ISensorAlarm GetProbeAlarmId1()
        {
           return eFDbContext.IjSensorTagAlarms.Find(MyIjSensorTag.MyProbeAlarmId1);
        }

        public void StoreProbeAlarmId1(ISensorAlarm pa)
        {
            // Only an alarm that is already stored, with a non-zero Id, can be updated here.
            if (pa.SensorAlarmId == 0)
                throw new Exception("StoreProbeAlarmId1(ISensorAlarm pa): pa.SensorAlarmId == 0)");
            eFDbContext.Modified((IjSensorTagAlarm)pa);
            eFDbContext.SaveChanges();
        }

        /// <summary>
        /// Gets the first loggerline from DB
        /// </summary>
        public ILoggerline UpdateFirstLoggerlineFromDB(out bool exceptionInSql)
        {
            // The first line is found by ReceivedTime order. The stored reference is overwritten,
            // or cleared when no lines exist. On a query error the reference is left unchanged and
            // an error bit is recorded.
            var firstLine = (IjLogline)GetFirstLoggerline(out exceptionInSql);
            if (!exceptionInSql)
            {
                if (firstLine != null)
                    MyIjSensorTag.FirstLogLine = firstLine.ProbeLogLineId;
                else
                    MyIjSensorTag.FirstLogLine = null;
                UpdateToDB();
            }
            else
                SetAndStoreBitInDetectedSQLErrors(ErrorContants.ErrUpdateFirstLoggerlineFromDB);
                
            return firstLine;
        }

        /// <summary>
        /// Updates th elatest loggerline
        /// </summary>
        public ILoggerline UpdateLastLoggerLineFromDB(out bool exceptionInSql)
        {
            // Same as UpdateFirstLoggerlineFromDB, but for the newest line by ReceivedTime.
            var lastLine = (IjLogline)GetLastLoggerline(out exceptionInSql);
            if (!exceptionInSql)
            {
                if (lastLine != null)
                    MyIjSensorTag.LatestLogLine = lastLine.ProbeLogLineId;
                else
                    MyIjSensorTag.LatestLogLine = null;
                UpdateToDB();
            }
            else
                SetAndStoreBitInDetectedSQLErrors(ErrorContants.ErrUpdateLastLoggerLineFromDB);

            return lastLine;
        }

        /// <summary>
        /// Updates the sensortag data in DB
        /// </summary>
        protected override void HandleSensorTagDataUpdate()
        {
            using (var eFDbContext2 = new EFDbContext())
            {
                int probeId = MyIjSensorTag.IjSensorTagId;
                // The tag is copied onto a freshly loaded copy in a separate context, so the
                // wrapper's own instance is never attached here.
                var probe = eFDbContext2.IjSensorTags.Find(probeId);
                if (probe != null)
                {
                    probe.Set(MyIjSensorTag, false, false);
                    eFDbContext2.Modified(probe);
                    eFDbContext2.SaveChanges();
                }
                else
                {
                    string s = "ERROR: A LCS sensor tag cannot be fetched from DB: '" + MyIjSensorTag.IjSensorTagId + "', sn = '" + MyIjSensorTag.SerialNo + "'";
                    MWebLogger.Log(repository, DateTime.UtcNow, LogSeverity.Error, Helpers.Helper.System, s);
                }
            }
        }

        /// <summary>
        /// Updates ISensorTag with whatever is given in Certificate
        /// </summary>
        protected override void HandleCertificateDataUpdate()
        {
            Console.WriteLine("HandleCertificateDataUpdate");
        }

        /// <summary>
        /// Stores the sensortag and certificate =>updates their references
        /// </summary>
        protected override void HandleNewSensorTagOrCertificate(out bool probeIsNew, out bool certificateIsNew)
        {
            using (var eFDbContext2 = new EFDbContext())
            {
                probeIsNew = false;
                certificateIsNew = false;
                try
                {
                    // Id 0 means the tag has not been stored yet, so it is inserted. Otherwise it
                    // is reloaded by Id. Either way, MyIjSensorTag ends up bound to this context,
                    // which is disposed when the block ends.
                    if (MyIjSensorTag.IjSensorTagId == 0)
                    {
                        probeIsNew = true;
                        eFDbContext2.IjSensorTags.Add(MyIjSensorTag);
                        eFDbContext2.SaveChanges();
                        eFDbContext2.Entry(MyIjSensorTag).Reload();
                    }
                    else
                    {
                        MyIjSensorTag = eFDbContext2.IjSensorTags.Find(MyIjSensorTag.IjSensorTagId);
                        eFDbContext2.Entry(MyIjSensorTag).Reload();
                    }                 
                }
                catch (DbEntityValidationException exept)
                {
                    // Adds the individual validation messages to the exception text and throws it
                    // again, keeping the original validation errors.
                    var errorMessages = exept.EntityValidationErrors
                            .SelectMany(x => x.ValidationErrors)
                            .Select(x => x.ErrorMessage);

                    // Join the list to a single string.
                    var fullErrorMessage = string.Join("; ", errorMessages);

                    // Combine the original exception message with the new one.
                    var exceptionMessage = exept.Message + "SensorTag: The validation errors are: " + fullErrorMessage;

                    // Throw a new DbEntityValidationException with the improved exception message.
                    throw new DbEntityValidationException(exceptionMessage, exept.EntityValidationErrors);
                }
            }
        }

        private void AddCalculatedDataForIjSensorTag(CalculatedDataForIjSensorTag cal)
        {
            using (var eFDbContext = new EFDbContext())
            {
                if (cal != null)
                {
                    if (cal.CalculatedDataForIjSensorTagId == 0)
                    {
                        eFDbContext.CalculatedDataForIjSensorTags.Add(cal);
                        eFDbContext.SaveChanges();
                    }
                    else
                    {
                        // Same pattern as AddCalculatedDataForSensor. The Id is cleared on the
                        // caller's object and the values are copied field by field onto the stored
                        // row. A missing row means the update is silently dropped.
                        int forPossibleDeletionId = cal.CalculatedDataForIjSensorTagId;
                        // Update...
                        cal.CalculatedDataForIjSensorTagId = 0;

                        var storedCalc = eFDbContext.CalculatedDataForIjSensorTags.Find(forPossibleDeletionId);
                        if (storedCalc != null)
                        {
                            // Every stored field is copied explicitly. A new column on
                            // CalculatedDataForIjSensorTag has to be added here too, or it will
                            // never be updated through this path.
                            storedCalc.Edc = cal.Edc;
                            storedCalc.Edc1 = cal.Edc1;
                            storedCalc.EirFree = cal.EirFree;
                            storedCalc.EirFree1 = cal.EirFree1;
                            storedCalc.Iac = cal.Iac;
                            storedCalc.Idc = cal.Idc;
                            storedCalc.Jac = cal.Jac;
                            storedCalc.Jdc = cal.Jdc;
                            storedCalc.Jdc1 = cal.Jdc1;
                            storedCalc.Rc = cal.Rc;
                            storedCalc.Rr = cal.Rr;
                            storedCalc.Rs = cal.Rs;
                            storedCalc.Thickness = cal.Thickness;
                            storedCalc.Uac = cal.Uac;
                            storedCalc.Vcorr = cal.Vcorr;
                            storedCalc.LatestAsDateTime = cal.LatestAsDateTime;
                            storedCalc.EdcDate = cal.EdcDate;
                            storedCalc.EirFreeDate = cal.EirFreeDate;
                            storedCalc.IacDate = cal.IacDate;
                            storedCalc.IdcDate = cal.IdcDate;
                            storedCalc.JacDate = cal.JacDate;
                            storedCalc.JdcDate = cal.JdcDate;
                            storedCalc.RcDate = cal.RcDate;
                            storedCalc.RrDate = cal.RrDate;
                            storedCalc.RsDate = cal.RsDate;
                            storedCalc.ThicknessDate = cal.ThicknessDate;
                            storedCalc.UacDate = cal.UacDate;
                            storedCalc.VcorrDate = cal.VcorrDate;
                            storedCalc.Eoff = cal.Eoff;
                            storedCalc.EoffDate = cal.EoffDate;
                            storedCalc.TooManyLogLines = cal.TooManyLogLines;

                            eFDbContext.SaveChanges();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Test if reference is <null> and generates new such is any of them is missing.
        /// </summary>
        protected override void HandleCalculatedDataReference()
        {
            // Creates any missing calculated-data records and the alarm record, then links them to
            // the tag. Each record is added through its own context, so its generated Id is
            // available right after that save.
            using (var eFDbContext2 = new EFDbContext())
            {
                int probeId = MyIjSensorTag.SensorTagId;
                var ijSensorTag = eFDbContext2.IjSensorTags.Find(probeId);
                // Reload makes sure the null checks below see the current database values, not
                // values cached in this context.
                eFDbContext2.Entry(ijSensorTag).Reload();

                if (!ijSensorTag.CalculatedDataForProbe0Days.HasValue)
                {
                    var calc0 = new CalculatedDataForIjSensorTag { IjSensorTagId = ijSensorTag.IjSensorTagId };
                    AddCalculatedDataForIjSensorTag(calc0);
                    // Add has set calc0's Id by the time it returns, so the new key can be
                    // assigned to the tag here.
                    ijSensorTag.CalculatedDataForProbe0Days = calc0.CalculatedDataForIjSensorTagId;
                }

                if (!ijSensorTag.CalculatedDataForProbe7Days.HasValue)
                {
                    var calc7 = new CalculatedDataForIjSensorTag { IjSensorTagId = ijSensorTag.IjSensorTagId };
                    AddCalculatedDataForIjSensorTag(calc7);
                    ijSensorTag.CalculatedDataForProbe7Days = calc7.CalculatedDataForIjSensorTagId;
                }

                if (!ijSensorTag.CalculatedDataForProbe30Days.HasValue)
                {
                    var calc30 = new CalculatedDataForIjSensorTag { IjSensorTagId = ijSensorTag.IjSensorTagId };
                    AddCalculatedDataForIjSensorTag(calc30);
                    ijSensorTag.CalculatedDataForProbe30Days = calc30.CalculatedDataForIjSensorTagId;
                }

                if (!ijSensorTag.CalculatedDataForProbeAll.HasValue)
                {
                    var calcAll = new CalculatedDataForIjSensorTag { IjSensorTagId = ijSensorTag.IjSensorTagId };
                    AddCalculatedDataForIjSensorTag(calcAll);
                    ijSensorTag.CalculatedDataForProbeAll = calcAll.CalculatedDataForIjSensorTagId;
                }

                if (!ijSensorTag.CalculatedDataForProbeAlarm30days.HasValue)
                {
                    var calcAlarm = new CalculatedDataForIjSensorTag { IjSensorTagId = ijSensorTag.IjSensorTagId };
                    AddCalculatedDataForIjSensorTag(calcAlarm);
                    ijSensorTag.CalculatedDataForProbeAlarm30days = calcAlarm.CalculatedDataForIjSensorTagId;
                }

                if (!ijSensorTag.CalculatedDataForProbeShowSetAlarms.HasValue)
                {
                    var calcSetAlarm = new CalculatedDataForIjSensorTag { IjSensorTagId = ijSensorTag.IjSensorTagId };
                    AddCalculatedDataForIjSensorTag(calcSetAlarm);
                    ijSensorTag.CalculatedDataForProbeShowSetAlarms = calcSetAlarm.CalculatedDataForIjSensorTagId;
                }

                if (!ijSensorTag.MyProbeAlarmId1.HasValue)
                {
                    var probeAlarmId1 = new IjSensorTagAlarm { IjSensorTagId = ijSensorTag.IjSensorTagId };
                    eFDbContext2.IjSensorTagAlarms.Add(probeAlarmId1);
                    eFDbContext2.SaveChanges();

                    // Get id
                    probeAlarmId1 = (IjSensorTagAlarm)eFDbContext2.IjSensorTagAlarms.Where(p => p.IjSensorTagId == ijSensorTag.SensorTagId).FirstOrDefault();
                    if (probeAlarmId1 != null)
                        ijSensorTag.MyProbeAlarmId1 = probeAlarmId1.IjSensorTagAlarmId;
                }
                // This one SaveChanges writes all the reference Ids set above onto the tag.
                eFDbContext2.SaveChanges();

                // Let this sensor tag be updated
                eFDbContext2.Entry(ijSensorTag).Reload();
                // The wrapper takes the reloaded entity, which belongs to a context that is
                // disposed at the end of this using block.
                MyIjSensorTag = ijSensorTag;
            }
        }
        
        public override void UpdateToDB()
        {
            UpdateToDBCommon();
        }

        /// <summary>
        /// Re-reads the IjSensorTag object from DB
        /// </summary>
        public void Reload()
        {
            MyIjSensorTag = eFDbContext.IjSensorTags.Find(MyIjSensorTag.IjSensorTagId);
        }

        /// <summary>
        /// Deletes a logger line
        /// </summary>
        /// <param name="msgBrokerStoredConfig"></param>
        /// <param name="loggerLineID"></param>
        public void DeleteLoggerLine(IMsgBrokerStoredConfig msgBrokerStoredConfig, int loggerLineID, int customerId, string userName, Guid? userID)
        {
            // Find returns null for an unknown Id, and Remove then throws before any broker
            // message is sent.
            var line = eFDbContext.IjLoglines.Find(loggerLineID);
            eFDbContext.IjLoglines.Remove(line);
            eFDbContext.SaveChanges();

            //----------------------------------------------------------------------
            // Inform the MWebMain about this (also load change in MwebMain)
            //------------------------------------------------------------------
            var message = new DataAndSensorBrokerMsg() { MySensorTagType = SensorTagType.Ij, TypeOfData = TypeOfDataInBrokerMsg.JustLoggerlinesWasDeleted, SensorTagId = MyIjSensorTag.IjSensorTagId};
            // The deletion is saved, then the tag is marked as DataHasBeenDeleted and saved, and
            // only then is the broker message sent. This way the receiver sees the new state when
            // it reacts.
            MyIjSensorTag.MyProcessingState = SensorTagProcessingState.DataHasBeenDeleted;
            eFDbContext.Modified(MyIjSensorTag);
            eFDbContext.SaveChanges();

            // The message is sent through the configured broker using the TrRawData queue
            // settings. A non-null return is logged as information.
            MsgBrokerSender msgBrokerSender = new MsgBrokerSender(msgBrokerStoredConfig.MySelectedMessageBrokerTech, "TrRawData", msgBrokerStoredConfig.AzureBusQueueNameTr, msgBrokerStoredConfig.AzureBusConnectionString);
            var dataAsByte = ObjectToByteHandler<DataAndSensorBrokerMsg>.ObjectToByteArray(message);
            string status = $"Selected Msg Broker sender forwards sensorTagType = '{message.MySensorTagType}' with sensor tag id = '{message.SensorTagId}'";
            string logString = msgBrokerSender.ForwardReceivedMsg(dataAsByte, status, "RawDataFileHandler", LogSeverity.Information);
            if (logString != null)
                MWebLogger.Log(repository, DateTime.UtcNow, LogSeverity.Information, Helpers.Helper.System, logString);
            //----------------------------------------------------------------------
        }

        /// <summary>
        /// Gets one non-tracked logger line from DB
        /// </summary>
        public ILoggerline GetLoggerLine(int loggerLineId)
        {
            return eFDbContext.IjLoglines.Find(loggerLineId);
        }

        public int GetNbOfLoggerlines(out bool noErrorOcurred)
        {
            noErrorOcurred = true;
            return eFDbContext.IjLoglines.Where(p => p.ProbeId == MyIjSensorTag.SensorTagId).Count();
        }

        public Int32 GetNbOfLoggerlines(DateTime dateTimeFromDate)
        {
           return eFDbContext.IjLoglines.Where(p => p.ProbeId == MyIjSensorTag.SensorTagId && p.ReceivedTime >= dateTimeFromDate).Count();
        }

        public Int32 GetNbOfLoggerlines(int nbOfDays)
        {
            // Refresh this field first
            ILoggerline latestLogLine = GetLatestLoggerLine();
            DateTime dateTime;
            int nbLines = 0;
            if (latestLogLine != null)
            {
                // Counts lines within nbOfDays before the latest stored line. Returns 0 when no
                // latest-line reference is set.
                dateTime = latestLogLine.ReceivedTime.AddDays(-nbOfDays);
                nbLines = eFDbContext.IjLoglines.Where(p => p.ProbeId == MyIjSensorTag.IjSensorTagId && p.ReceivedTime >= dateTime).Count();
            }
            return nbLines;
        }

        public bool DownloadOfAcdFileOptionIsRelevant() { return false; }
        public bool DownloadOfAceFileOptionIsRelevant() { return true; }

        /// <summary>
        /// Sets this sensor tag to be updated with Calc data for next batch 
        /// </summary>

        public void SetSensorTagMissToUpdateCalculatedData(FileTypeForRecalculation fileType, bool modifyFileType)
        {
            // Not yet stored in DB means Missing needs to be updated
            if (MyIjSensorTag != null)
            {
                // The flag is stored immediately. The file type is changed only when
                // modifyFileType is true.
                MyIjSensorTag.MissToUpdateCalculatedData = true;

                if (modifyFileType)
                    MyIjSensorTag.MyfileTypeForRecalculation = fileType;
                UpdateToDB();
            }
        }

        public void SetSensorTagMiss_Not_ToUpdateCalculatedData()
        {
            // Not yet stored in DB means Missing needs to be updated
            if (MyIjSensorTag != null)
            {
                MyIjSensorTag.MissToUpdateCalculatedData = false;
                UpdateToDB();
            }
        }

        protected override void DelCalculatedDataForSensorTag(int calculatedDataForSensorTagId)
        {
            using (var eFDbContext2 = new EFDbContext())
            {
                var irSensorTag = eFDbContext2.CalculatedDataForIjSensorTags.Find(calculatedDataForSensorTagId);
                if (irSensorTag != null)
                {
                    eFDbContext2.CalculatedDataForIjSensorTags.Remove(irSensorTag);
                    eFDbContext2.SaveChanges();
                }
            }
        }

        public void DeleteSensorTag()
        {
            try
            {
                // Log lines are deleted first, then calculated data, then the tag itself, each
                // with its own save. A failure partway leaves the earlier deletions in place, and
                // the error is only logged.
                var sensorLines = eFDbContext.IjLoglines.Where(lcsline => lcsline.ProbeId == MyIjSensorTag.SensorTagId);
                eFDbContext.IjLoglines.RemoveRange(sensorLines);
                eFDbContext.SaveChanges();

                DeleteCalculatedDataEntryInDB();

                eFDbContext.IjSensorTags.Remove(eFDbContext.IjSensorTags.Find(MyIjSensorTag.IjSensorTagId));
                eFDbContext.SaveChanges();
                // After a successful delete the wrapper holds no tag, so IsValid returns false.
                MyIjSensorTag = null;
            }
            catch (Exception ex)
            {
                string logMessage = "Delete a sensor sensor tag went wrong: " + ex.ToString();
                MWebLogger.Log(DateTime.UtcNow, LogSeverity.Error, Helpers.Helper.System, logMessage);
            }
        }

        public void UpdateCertificateObjectAndCreateEvtHistory(ISensorTagCertificate certificateObject, bool alsoUpdateWhenFixedValues)
        {
            // Not yet derived
        }

        /// <summary>
        /// Determine if the ij sensor tag with the same name (but not itself) already exists
        /// </summary>
        /// <returns></returns>
        public ISensorTag GetSensorTagWithSameSerialNb()
        {
            using (var eFDbContext2 = new EFDbContext())
            {
                // Matches on serial number and customer. The tag itself is excluded by comparing
                // Ids, and the first other match is returned.
                var tags = eFDbContext2.IjSensorTags.Where(sen => MyIjSensorTag.SerialNo == sen.SerialNo && sen.CustomerId == MyIjSensorTag.CustomerId);
                foreach (var tag in tags)
                {
                    if (tag.SensorTagId != MyIjSensorTag.SensorTagId)
                        return tag;
                }
                return null;
            }
        }

        /// <summary>
        /// Handles the cases when the upload of loggerlines and maybe sensor tag status
        /// Perform these actions:
        /// .. if the sensor tag serial number exists, then it is traced else it is stored as a new sensorTag
        /// .. If sensor tag is new it is associated with a notDef tag and the newSensorTagObj is stored
        /// .. if the sensor tag with that serial number exists it is updated with content of new sensorTag
        /// .. If requested the customer account for sensortags is handled
        /// </summary>
        public ISensorTag FindOrAddSensor_And_UpdateCertificate(Customer myCustomer, string probeSerialnumber, object sensorTagObj, object certificateObj)
        {
            // Find the sensor and update the stored sensor tag object
            if (probeSerialnumber == null || (probeSerialnumber != null && probeSerialnumber.Length == 0))
                probeSerialnumber = Helpers.Helper.NoName;
            else
                probeSerialnumber = probeSerialnumber.Trim();

            var myProbe = eFDbContext.IjSensorTags.Where(p => p.CustomerId == myCustomer.CustomerId && p.SerialNo == probeSerialnumber).FirstOrDefault();
            if (myProbe == null)
            {
                // Add a new sensor and replace the NotDef tag by an actual one
                AddNewSensorToNotDefTag(out ISensorTag _notUsed, myCustomer, probeSerialnumber, null, sensorTagObj, certificateObj);
                myProbe = (IjSensorTag)_notUsed;
                MyIjSensorTag = myProbe;
            }
            else
            {
                MyIjSensorTag = myProbe;
                // Update the sensor tag with new data in all respects including customer id (the sensor tag may originate from a different account)
                UpdateCertificateAndSensorDataForExistingSensor(sensorTagObj, certificateObj);
            }
            return MyIjSensorTag;
        }

        // In  the future other sensors will have also
        public void UpdateCertificateAndSensorDataForExistingSensor(object newSensorTag, object newCertificate)
        {
        }

        /// <summary>
        /// Store all data one by one in the open range without the AddRange utility
        /// then also handles tagging of the sensor tag.
        /// </summary>
        protected override string StoreAllDataOneByOne(List<ILoggerline> loggerlines, DateTime dateTimeStart)
        {
            string logString = null;
            // Replaces the wrapper's shared eFDbContext field with a fresh context that has
            // auto-detect off, for speed. At the end the original context is put back.
            var previousContext = eFDbContext;
            eFDbContext = new EFDbContext();
            eFDbContext.DisableAutoDetect();
            int counter = 0;

            List<IjLogline> loggerlinesSensorTyped = loggerlines.Cast<IjLogline>().ToList();
            foreach (var logline in loggerlinesSensorTyped)
            {
                counter++;
                // Every 5th line is saved with its own SaveChanges, and then the context is
                // replaced. This keeps the number of tracked entities small. For example, with 12
                // lines, lines 5 and 10 trigger a save and a new context. Lines 1–4 and 6–9 are
                // written by those saves, and lines 11–12 are written by the final SaveChanges.
                if (counter % 5 == 0)
                {
                    logString = AddOrUpdateLogLine(false, logline, true);
                    // The context is disposed right after the 5th line's save. Lines added earlier
                    // without saving were already written by that same SaveChanges, because they
                    // were tracked in the same context.
                    eFDbContext.Dispose();
                    eFDbContext = new EFDbContext();
                    eFDbContext.DisableAutoDetect();
                    if (logString != null)
                        break;
                }
                else
                {
                    logString = AddOrUpdateLogLine(false, (IjLogline)logline, false);
                    if (logString != null)
                        break;
                }
            }

            // Save the remained between last 'every 5 step'
            eFDbContext.SaveChanges();

            if (logString != null)
                MWebLogger.Log(Repository.UniqueInstance, DateTime.UtcNow, LogSeverity.Error, "DatabaseHandler: ", logString);

            eFDbContext.Dispose();
            eFDbContext = previousContext;

            TimeSpan totTime = DateTime.UtcNow - dateTimeStart;
            // This reads element 0, so an empty list throws here, after the contexts have been
            // handled.
            string t = "Data stored using addRangeIsPossible == FALSE, Ij sensor id id = " + loggerlinesSensorTyped[0].ProbeId + ", nb of lines: " + loggerlinesSensorTyped.Count() + ", used time (sec) = " + totTime.TotalSeconds;
            MWebLogger.Log(Repository.UniqueInstance, DateTime.UtcNow, LogSeverity.Information, Helpers.Helper.System, t);

            return logString;
        }

        /// <summary>
        /// Store all in the open range with the AddRange utility
        /// then also handles tagging of the sensor tag.
        /// </summary>
        protected override bool StoreAllDataInRange(List<ILoggerline> loggerlines, DateTime dateTimeStart)
        {
            bool result = true;

            List<IjLogline> loggerlinesSensorTyped = loggerlines.Cast<IjLogline>().ToList();
            try
            {
                using (var eFDbContext = new EFDbContext())
                {
                    // AddRange inserts all lines in one SaveChanges using a short-lived context.
                    // If one row fails, nothing is kept and the method returns false.
                    eFDbContext.IjLoglines.AddRange(loggerlinesSensorTyped);
                    eFDbContext.SaveChanges();
                }

                TimeSpan totTime = DateTime.UtcNow - dateTimeStart;
                // This reads element 0, so an empty list would throw. The exception is caught
                // below and reported as a storage failure.
                var t = "Data stored using addRangeIsPossible == TRUE, Ij sensor id = " + loggerlinesSensorTyped[0].ProbeId + ", nb of lines: " + loggerlinesSensorTyped.Count() + ", used time (sec) = " + totTime.TotalSeconds;
                MWebLogger.Log(Repository.UniqueInstance, DateTime.UtcNow, LogSeverity.Information, Helpers.Helper.System, t);
            }
            catch (Exception exept)
            {
                string logString = "SERIOUS Error: Storing 'Range' failed, nb of data = " + loggerlinesSensorTyped.Count() + ",  Exception: = " + exept;
                MWebLogger.Log(Repository.UniqueInstance, DateTime.UtcNow, LogSeverity.Error, Helpers.Helper.System, logString);
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Add logger lines for a probe - not tagged with customerId
        /// Updates first and latest pointers to logger lines.
        /// Returns null if succeeded
        /// </summary>
        public string StoreLoggerlines(List<ILoggerline> loglines, bool mightContainMilliSeconds, out bool cannotBeProceeded)
        {
            return StoreLoggerlinesCommon(loglines, mightContainMilliSeconds, out cannotBeProceeded);
        }

        /// <summary>
        /// Well, if unique id's than add, else update
        /// </summary>
        /// <param name="loggerline"></param>
        public string  AddOrUpdateLogLine(bool mightContainMilliSeconds, ILoggerline loggerline, bool saveChgs)
        {
            // Looks up an existing line for the same probe and ReceivedTime. That key is what
            // decides between insert and update, so a second upload with equal timestamps
            // overwrites the stored line instead of adding a duplicate.
            string logString = null;
            var addsomething = eFDbContext.IjLoglines.Where(p => p.ReceivedTime == loggerline.ReceivedTime && p.ProbeId == loggerline.ProbeId).FirstOrDefault();

            //---------------------------------------------------------------------
            // Time critical stuff over:  Store data and use retry and exp back up
            //---------------------------------------------------------------------  
            bool succeeded = false;
            int NoOfRetries = 5;
            int i;
            // Tries up to 5 times. Only UpdateException and DbUpdateException lead to another
            // attempt. Any other exception is logged and ends the loop at once, so succeeded stays
            // false and the error string is returned.
            for (i = 0; i < NoOfRetries; i++)
            {
                // Each attempt gets its own TransactionScope. The work is kept only if Complete is
                // reached. If the scope is disposed without Complete, that attempt's transaction
                // is rolled back.
                using (var scope = new TransactionScope())
                {
                    try
                    {
                        // A retry looks the line up again, as another writer may have stored it.
                        if (i > 0)
                            addsomething = eFDbContext.IjLoglines.Where(p => p.ReceivedTime == loggerline.ReceivedTime && p.ProbeId == loggerline.ProbeId).FirstOrDefault();
                        if (addsomething == null)
                        {
                            eFDbContext.IjLoglines.Add((IjLogline)loggerline);
                            // When saveChgs is false the line is only added to the context inside
                            // the scope. The caller's later SaveChanges writes it outside that
                            // transaction.
                            if (saveChgs)
                               eFDbContext.SaveChanges();
                        }
                        else
                        {
                            // Enable Auto Detect Changes
                            eFDbContext.EnableAutoDetect();

                            // Refresh it ....  just to make sure
                            addsomething = eFDbContext.IjLoglines.Where(p => p.ReceivedTime == loggerline.ReceivedTime && p.ProbeId == loggerline.ProbeId).FirstOrDefault();
                            // Set copies the incoming values onto the tracked row. Modified then
                            // marks the row so SaveChanges writes it.
                            addsomething.Set(loggerline);
                            eFDbContext.Modified(addsomething);
                            eFDbContext.SaveChanges();

                            // Disable Auto Detect Changes
                            eFDbContext.DisableAutoDetect();
                        }
                        scope.Complete();
                        succeeded = true;
                        break; // ... out the retry - loop
                    }
                    catch (Exception e)
                    {
                        // The exception type is compared exactly, so subclasses of these two types
                        // count as non-retryable.
                        bool updateException = e.GetType() == typeof(UpdateException) || e.GetType() == typeof(System.Data.Entity.Infrastructure.DbUpdateException);
                        if (!updateException)
                        {
                            // This is a more catastrophic error than just a concurrency problem
                            string logString2 = "SERIOUS ERROR: COULD NOT STORE DATA: " + e.ToString();
                            MWebLogger.Log(Repository.UniqueInstance, DateTime.UtcNow, LogSeverity.Error, Helpers.Helper.System, logString2);
                            break;
                        }
                        else // MUST USE CONTINUE NOT BREAK IN A DIRECT LOOP!
                        {
                            if (addsomething == null)
                                eFDbContext.IjLoglines.Remove((IjLogline)loggerline);
                            continue;
                        }
                    }
                }
            }

            // The value of i here is the number of attempts before the loop ended. For example,
            // success on the third try leaves i = 2 and logs "Retries (2)". A non-retryable
            // failure on the first try leaves i = 0, so nothing is logged on this line.
            if (i > 0)
            {
                // Indication of a faulty DB configuration illustrated by single updates that needed a retry
                string logString2 = "WARNING: Number of needed Retries (" + i + "),  ";
                MWebLogger.Log(Repository.UniqueInstance, DateTime.UtcNow, LogSeverity.Error, Helpers.Helper.System, logString2);
            }

            // Returns null on success. Otherwise it returns the error text, which callers use to
            // stop storing further lines.
            if (!succeeded)
            {
                string s = "SERIOUS ERROR: save operations could not be done in: " + NoOfRetries + " attempts";
                MWebLogger.Log(Repository.UniqueInstance, DateTime.UtcNow, LogSeverity.Error, Helpers.Helper.System, s);
                Console.WriteLine("The operation could not be completed in " + NoOfRetries + " tries.");
                logString = s;
            }

            //-----------------------------------------
            // OK lets move on....
            //-----------------------------------------
            return logString;
        }

        /// <summary>
        /// Gets all loggerlines timely ordered as no tracking used
        /// </summary>
        /// <param name="includeIntensiveMeasurement"></param>
        /// <param name="exceptionWasThrown"></param>
        /// <returns></returns>
        protected override List<ILoggerline> GetAllLogLinesTimelyOrderedAsNoTracking(bool includeIntensiveMeasurement, out bool exceptionWasThrown)
        {
            exceptionWasThrown = false;
            try
            {
                return eFDbContext.IjLoglines
                                  .Where(p => p.ProbeId == MyIjSensorTag.IjSensorTagId)
                                  .OrderBy(p => p.ReceivedTime)
                                  .AsNoTracking()
                                  .ToList().Cast<ILoggerline>()
                                  .ToList();
            }
            catch (Exception ex)
            {
                exceptionWasThrown = true;
                string logMessage = "Warning: Exception when requesting GetAllLogLinesTimelyOrdered using ij sensor tag id: " + MyIjSensorTag.IjSensorTagId + ": " + ex.ToString();
                MWebLogger.Log(DateTime.UtcNow, LogSeverity.Error, Helpers.Helper.System, logMessage);
                return null;
            }
        }

        /// <summary>
        /// Gets all loggerlines timely ordered as no tracking used
        /// </summary>
        /// <param name="firstDateTime"></param>
        /// <param name="lastDateTime"></param>
        /// <param name="exceptionWasThrown"></param>
        /// <returns></returns>
        protected override List<ILoggerline> GetAllLogLinesTimelyOrderedAsNoTracking(bool additionalProbe, DateTime firstDateTime, DateTime lastDateTime, bool includeIntensiveMeasurement, out bool exceptionWasThrown)
        {
            exceptionWasThrown = false;
            try
            {
                return eFDbContext.IjLoglines
                                  .Where(p => p.ProbeId == MyIjSensorTag.IjSensorTagId && p.ReceivedTime >= firstDateTime && p.ReceivedTime <= lastDateTime)
                                  .OrderBy(p => p.ReceivedTime)
                                  .AsNoTracking()
                                  .ToList().Cast<ILoggerline>()
                                  .ToList();
            }
            catch (Exception ex)
            {
                exceptionWasThrown = true;
                string logMessage = "Warning: Exception when requesting GetAllLogLinesTimelyOrdered using sensor tag id : " + MyIjSensorTag.IjSensorTagId + ": " + ex.ToString();
                MWebLogger.Log(Repository.UniqueInstance, DateTime.UtcNow, LogSeverity.Error, Helpers.Helper.System, logMessage);
                return null;
            }
        }

        protected override void SetFirstLoggerlineReference(int loggerlineId)
        {
            MyIjSensorTag.FirstLogLine = loggerlineId;
        }

        protected override void SetLastLoggerlineReference(int loggerlineId)
        {
            MyIjSensorTag.LatestLogLine = loggerlineId;
        }

        /// <summary>
        /// Gets the first loggerline from DB
        /// </summary>
        protected override ILoggerline GetFirstLoggerline(out bool exceptionWasThrown)
        {
            exceptionWasThrown = false;
            try
            {
                // Find first logger line - order by timely
                return eFDbContext.IjLoglines
                                  .Where(p => p.ProbeId == MyIjSensorTag.IjSensorTagId)
                                  .OrderBy(p => p.ReceivedTime).FirstOrDefault();
            }
            catch (Exception ex)
            {
                string logMessage = "Warning: Exception when requesting GetFirstProbelogLine using MyIjSensorTag.IjSensorTagId: " + MyIjSensorTag.IjSensorTagId + ": " + ex.ToString();
                MWebLogger.Log(repository, DateTime.UtcNow, LogSeverity.Error, Helpers.Helper.System, logMessage);
                exceptionWasThrown = true;
                return null;
            }
        }

        /// <summary>
        /// Determines if any data exists in the range - faster than using count()
        /// </summary>
        protected override bool AnyDataInRange(DateTime datetimeStart, DateTime dateTimeEnd)
        {
            // FirstOrDefault stops at the first matching row, unlike Count, which scans every
            // match. Both bounds are inclusive.
            var data = eFDbContext.IjLoglines.Where(p => p.ProbeId == MyIjSensorTag.IjSensorTagId && p.ReceivedTime >= datetimeStart && p.ReceivedTime <= dateTimeEnd).FirstOrDefault();
            if (data != null)
                return true;
            return false;
        }

        /// <summary>
        /// Gets the latest ij loggerline in DB
        /// </summary>     
        protected override ILoggerline GetLastLoggerline(out bool exceptionWasThrown)
        {
            exceptionWasThrown = false;
            try
            {
                // Find last logger line - order by timely
                return eFDbContext.IjLoglines
                                  .Where(p => p.ProbeId == MyIjSensorTag.IjSensorTagId)
                                  .OrderByDescending(p => p.ReceivedTime).FirstOrDefault();
            }
            catch (Exception ex)
            {
                string logMessage = "Warning: Exception when requesting 'GetLastProbelogLine' using MyIjSensorTag.IjSensorTagId: " + MyIjSensorTag.IjSensorTagId  + ": " + ex.ToString();
                MWebLogger.Log(Repository.UniqueInstance, DateTime.UtcNow, LogSeverity.Error, Helpers.Helper.System, logMessage);
                exceptionWasThrown = true;
                return null;
            }
        }
    
        /// <summary>
        /// In this sensor type there is no logger information copied to the sensor tag so...
        /// </summary>
        public void CopyLoggerInformationToSensorTag()
        {
        }

        public override ISensorTagCertificate GetCertificateFromDb(int? id)
        {
            // Not yet derived
            return null;
        }

        /// <summary>
        /// Handle storage of bill information
        /// </summary>
        public void AddBillEvent(string userName, BillEventType billEventType)
        {
            // Get time stamps
            ILoggerline firstLine = GetFirstLoggerLine();
            ILoggerline latestLine = GetLatestLoggerLine();
            DateTime? firstStamp = null;
            DateTime? latestStamp = null;
            if (firstLine != null)
                firstStamp = firstLine.ReceivedTime;
            if (latestLine != null)
                latestStamp = latestLine.ReceivedTime;
            int nbOfLines = GetNumberOfLoggerlines();

            BillEvent billEvent = new BillEvent
            {
                CustomerId = (int)MyIjSensorTag.CustomerId,
                LoginName = userName,
                TimeForEvent = DateTime.UtcNow,
                MyBillEventType = billEventType,
                MyTimeStamp = firstStamp,
                SensorSerialNo = MyIjSensorTag.SerialNo,
                WebApiSensortype = MyIjSensorTag.MySensorTagType,
                MyTimeStamp2 = latestStamp,
                NbOfLoglines = nbOfLines,
                NbOfLinesForPeriod = NbOfLoglinesForPeriod.Period1,
                NbOfLinesTime = DateTime.UtcNow
            };
            eFDbContext.BillEvents.Add(billEvent);
            eFDbContext.SaveChanges();
        }

        public int GetNumberOfLoggerlines()
        {
            return eFDbContext.IjLoglines.Where(p => p.ProbeId == MyIjSensorTag.SensorTagId).Count();
        }

        /// <summary>
        /// No ICL, ICL module or voltage logger refers to a Ij sensor tag, so all three are
        /// null.
        /// </summary>
        public void ProvideReferencesToRemoteUnits(out IclModule iclModule, out Icl icl, out VoltageLogger voltageLogger)
        {
            iclModule = null;
            icl = null;
            voltageLogger = null;
        }

        /// <summary>
        /// No logger module refers to a Ij sensor tag (see ProvideReferencesToRemoteUnits), so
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

                MyIjSensorTag.TagId = toTag.TagId;
                MyIjSensorTag.CustomerId = toCustomer.CustomerId;
                eFDbContext.Modified(MyIjSensorTag);
                eFDbContext.SaveChanges();
            }
        }

        /// <summary>
        /// The customer's Ij sensor tags that still sit under the not-defined tag (the default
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
            return eFDbContext.IjSensorTags.Where(p => p.CustomerId == myCustomerId && p.TagId == notDefTagId).OrderBy(p => p.SerialNo).ToList().Cast<ISensorTag>().ToList();
        }

        /// <summary>
        /// All Ij sensor tags of the customer, ordered by serial number.
        /// </summary>
        public List<ISensorTag> GetAllSensorTags(int myCustomerId)
        {
            return eFDbContext.IjSensorTags.Where(p => p.CustomerId == myCustomerId).OrderBy(p => p.SerialNo).ToList().Cast<ISensorTag>().ToList();
        }

        /// <summary>
        /// Deletes this tag's lines from startTime up to and including endTime in one save, then
        /// marks the tag and tells the data processor in the same way as DeleteLoggerLine does.
        /// </summary>
        public void DeleteLoggerLines(IMsgBrokerStoredConfig msgBrokerStoredConfig, DateTime startTime, DateTime endTime, int customerId, string userName, Guid? userID)
        {
            int sensorTagId = MyIjSensorTag.IjSensorTagId;
            eFDbContext.IjLoglines.RemoveRange(eFDbContext.IjLoglines.Where(p => p.ProbeId == sensorTagId && p.ReceivedTime >= startTime && p.ReceivedTime <= endTime));
            eFDbContext.SaveChanges();

            //----------------------------------------------------------------------
            // Inform the MWebMain about this (also load change in MwebMain)
            //------------------------------------------------------------------
            var message = new DataAndSensorBrokerMsg() { MySensorTagType = SensorTagType.Ij, TypeOfData = TypeOfDataInBrokerMsg.JustLoggerlinesWasDeleted, SensorTagId = MyIjSensorTag.IjSensorTagId};
            // The deletion is saved, then the tag is marked as DataHasBeenDeleted and saved, and
            // only then is the broker message sent. This way the receiver sees the new state when
            // it reacts.
            MyIjSensorTag.MyProcessingState = SensorTagProcessingState.DataHasBeenDeleted;
            eFDbContext.Modified(MyIjSensorTag);
            eFDbContext.SaveChanges();

            // The message is sent through the configured broker using the TrRawData queue
            // settings. A non-null return is logged as information.
            MsgBrokerSender msgBrokerSender = new MsgBrokerSender(msgBrokerStoredConfig.MySelectedMessageBrokerTech, "TrRawData", msgBrokerStoredConfig.AzureBusQueueNameTr, msgBrokerStoredConfig.AzureBusConnectionString);
            var dataAsByte = ObjectToByteHandler<DataAndSensorBrokerMsg>.ObjectToByteArray(message);
            string status = $"Selected Msg Broker sender forwards sensorTagType = '{message.MySensorTagType}' with sensor tag id = '{message.SensorTagId}'";
            string logString = msgBrokerSender.ForwardReceivedMsg(dataAsByte, status, "RawDataFileHandler", LogSeverity.Information);
            if (logString != null)
                MWebLogger.Log(repository, DateTime.UtcNow, LogSeverity.Information, Helpers.Helper.System, logString);
            //----------------------------------------------------------------------
        }

        /// <summary>
        /// Number of this tag's lines from startTime up to and including endTime.
        /// </summary>
        public int NumberOfLoggerLines(DateTime startTime, DateTime endTime)
        {
            int sensorTagId = MyIjSensorTag.IjSensorTagId;
            return eFDbContext.IjLoglines.Count(p => p.ProbeId == sensorTagId && p.ReceivedTime >= startTime && p.ReceivedTime <= endTime);
        }

        /// <summary>
        /// Ij sensors make no intensive measurements, so every line in the range is listed,
        /// oldest first, whatever includeIntensiveMeasurement says.
        /// </summary>
        public List<IntensivInfo> GetAllIntensivInfoFromLoggerlinesTimelyOrderedFromDBAsNoTracking(DateTime firstDateTime, DateTime lastDateTime, bool includeIntensiveMeasurement, out bool exceptionWasThrown)
        {
            exceptionWasThrown = false;
            int sensorTagId = MyIjSensorTag.IjSensorTagId;
            try
            {
                return eFDbContext.IjLoglines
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
                SetAndStoreBitInDetectedSQLErrors(ErrorContants.ErrGetAllIntensivInfoFromLoggerlinesTimelyOrderedFromDB);
                return null;
            }
        }

        /// <summary>
        /// A Ij sensor tag is not connected to a logger module, so this is always false.
        /// </summary>
        public bool DetailsForConnectedLogger(out int loggerId, out ConnectedModuletype connectedModuletype)
        {
            loggerId = 0;
            connectedModuletype = ConnectedModuletype.NotSet;
            return false;
        }

        public ICalculatedData GetCalculatedDataForSensor(int calculatedDataId)
        {
            return eFDbContext.CalculatedDataForIjSensorTags.Find(calculatedDataId);
        }

        /// <summary>
        /// Reads the six calculated-data rows and the alarm row the tag refers to, through a
        /// short-lived context: AddCalculatedDataForSensor clears the key of the row it is given,
        /// which the wrapper's context must not be tracking. A reference that is not set, or that
        /// points at no row, gives null.
        /// </summary>
        private void GetCalculatedDataFromDb(out CalculatedDataForIjSensorTag c0, out CalculatedDataForIjSensorTag c7, out CalculatedDataForIjSensorTag c30, out CalculatedDataForIjSensorTag cAll, out CalculatedDataForIjSensorTag cAlarm, out CalculatedDataForIjSensorTag cSetAlarm, out ISensorAlarm probeAlarm)
        {
            using var eFDbContext = new DatabaseLibrary.Repositories.EFDbContext();
            c0 = MyIjSensorTag.CalculatedDataForProbe0Days.HasValue ? eFDbContext.CalculatedDataForIjSensorTags.Find(MyIjSensorTag.CalculatedDataForProbe0Days.Value) : null;
            c7 = MyIjSensorTag.CalculatedDataForProbe7Days.HasValue ? eFDbContext.CalculatedDataForIjSensorTags.Find(MyIjSensorTag.CalculatedDataForProbe7Days.Value) : null;
            c30 = MyIjSensorTag.CalculatedDataForProbe30Days.HasValue ? eFDbContext.CalculatedDataForIjSensorTags.Find(MyIjSensorTag.CalculatedDataForProbe30Days.Value) : null;
            cAll = MyIjSensorTag.CalculatedDataForProbeAll.HasValue ? eFDbContext.CalculatedDataForIjSensorTags.Find(MyIjSensorTag.CalculatedDataForProbeAll.Value) : null;
            cAlarm = MyIjSensorTag.CalculatedDataForProbeAlarm30days.HasValue ? eFDbContext.CalculatedDataForIjSensorTags.Find(MyIjSensorTag.CalculatedDataForProbeAlarm30days.Value) : null;
            cSetAlarm = MyIjSensorTag.CalculatedDataForProbeShowSetAlarms.HasValue ? eFDbContext.CalculatedDataForIjSensorTags.Find(MyIjSensorTag.CalculatedDataForProbeShowSetAlarms.Value) : null;
            probeAlarm = MyIjSensorTag.MyProbeAlarmId1.HasValue ? eFDbContext.IjSensorTagAlarms.Find(MyIjSensorTag.MyProbeAlarmId1.Value) : null;
        }
    }
}
