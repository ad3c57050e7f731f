/*
 * Wraps one Re sensor tag entity and its Re logger lines behind the sensor-tag interfaces, reading
 * and writing them through an Entity Framework context held in the inherited eFDbContext field. A
 * wrapper is built around a tag found by customer and serial number, by id, or passed in directly,
 * and every later call works on MyReSensorTag, so that tag must be set before most members are
 * used. The tag keeps two id references, FirstLogLine and LatestLogLine; the Update...FromDB
 * methods recompute them by querying the lines, and UpdateToDB hands persistence to the base
 * class, which calls back into the Handle... overrides. Logger lines are stored either in one
 * AddRange batch on a fresh context or one by one through AddOrUpdateLogLine, which adds or
 * updates a line in a transaction with up to five tries. Certificates, calculated data and alarms
 * have no Re counterpart here, so those members return null, do nothing or throw
 * NotImplementedException.
 */
using CommonNetCode.MessageBroker;
using DatabaseLibrary.ModelLibrary;
using DatabaseLibrary.ModelLibrary.Interfaces;
using DatabaseLibrary.Repositories;
using ModelLibrary.DataClasses;
using ModelLibrary.Helpers;
using ModelLibrary.Interfaces;
using ModelLibrary.Models;
using ModelLibrary.SensorTagAndCertificate;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Validation;
using System.Linq;
using ModelLibrary.WebApiCommunication;

namespace ModelLibrary.Wrappers
{
    /// <summary>
    /// Most interface members that concern certificates, alarms or calculated data are kept only to
    /// satisfy the interfaces; the working paths are tag lookup, logger line storage and reading,
    /// first/latest line references, deletion and bill events.
    /// </summary>
    public class ReSensorTagWrapper : SensorTagWrapperCommon, DatabaseLibrary.ModelLibrary.Interfaces.ISensorTagWrapper, DatabaseLibrary.ModelLibrary.Interfaces.ISensorTagAccessAndMaintenance, DatabaseLibrary.ModelLibrary.Interfaces.ISensorTagLoggerlineAccess
    {
        #region members

        /// <summary>
        /// The wrapped tag; null until a constructor or a method such as
        /// FindOrAddSensor_And_UpdateCertificate sets it, and set back to null by DeleteSensorTag.
        /// IsValid only reports whether it is set.
        /// </summary>
        public ReSensorTag MyReSensorTag { get; private set; }

        #endregion

        #region constants
        /// <summary>
        /// This constant must match MWeb user interface
        /// </summary>
        public string MWebConstant { get { return "RE - Ref Electrode"; } }
        #endregion

        #region Constructors

        /// <summary>
        /// Looks the tag up by customer and serial number; a null SerialNo skips the query and no
        /// match leaves MyReSensorTag null, so callers check IsValid rather than expect an
        /// exception.
        /// </summary>
        public ReSensorTagWrapper(IEFDbContext eFDbContext, IRepository repository, int customerId, string SerialNo)
        {
            this.eFDbContext = eFDbContext;
            this.repository = repository;

            if (SerialNo != null)
            {
                // FirstOrDefault keeps the first match when a customer has several tags with the
                // same serial number; GetSensorTagWithSameSerialNb can find the others.
                MyReSensorTag = eFDbContext.ReSensorTags.Where(p => p.CustomerId == customerId && p.SerialNo == SerialNo).FirstOrDefault();
            }
        }

        /// <summary>
        /// Wraps an already loaded tag as given, without a database query, so it may be detached
        /// from this context or not yet stored (id 0).
        /// </summary>
        public ReSensorTagWrapper(IEFDbContext eFDbContext, IRepository repository, ReSensorTag ijSensorTag)
        {
            this.eFDbContext = eFDbContext;
            this.repository = repository;
            MyReSensorTag = ijSensorTag;
        }

        /// <summary>
        /// Unlike the serial-number constructor, an unknown id is treated as an error and throws,
        /// so a wrapper built this way always holds a tag.
        /// </summary>
        public ReSensorTagWrapper(IEFDbContext eFDbContext, IRepository repository, int ijSensorTagId)
        {
            this.eFDbContext = eFDbContext;
            this.repository = repository;
            // Find returns the entity already tracked by the context when there is one and only
            // queries the database otherwise.
            MyReSensorTag = eFDbContext.ReSensorTags.Find(ijSensorTagId);
            if (MyReSensorTag == null)
            {
                throw new Exception("Sensor tag cannot be found: ReSensorTags = '" + ijSensorTagId + "'");
            }
        }

        #endregion

        #region private utils

        /// <summary>
        /// Reads every line of the tag in ascending ReceivedTime order; any database error is
        /// logged as a warning and reported through exceptionWasThrown with a null result, so
        /// callers test the flag before the list.
        /// </summary>
        private System.Collections.Generic.List<ILoggerline> GetAllLogLinesTimelyOrdered(out bool exceptionWasThrown)
        {
            exceptionWasThrown = false;
            try
            {
                // The query is deferred, so the database is first hit at ToList below, which is
                // why that call sits inside the same try block.
                IEnumerable<ReLogline> probeLogLines = eFDbContext.ReLoglines
                   .Where(pll => pll.ProbeId == MyReSensorTag.SensorTagId).OrderBy(pll => pll.ReceivedTime);
                if (probeLogLines != null)
                {
                    return new List<ILoggerline>(probeLogLines.ToList());
                }
                return null;
            }
            catch (Exception e)
            {
                exceptionWasThrown = true;
                string str = "Warning: Exception when requesting GetAllLogLinesTimelyOrdered using  Ij sensor tag Id: " + MyReSensorTag.ReSensorTagId.ToString() + ": " + e.ToString();
                MWebLogger.Log(DateTime.UtcNow, LogSeverity.WARNING,
                    ModelLibrary.Helpers.Helper.System, str);
                return null;
            }
        }

        #endregion

        #region public diverse
        /// <summary>
        /// Reads the lines of the last nbOfDays counted back from the latest stored line, not from
        /// now; with the latest line received at 12:00 and nbOfDays = 2, the window starts at 12:00
        /// two days earlier. Without a latest-line reference nothing is read and null is returned
        /// with exceptionInSql false.
        /// </summary>
        public  List<ILoggerline> GetLoggerlinesTimelyOrderedFromDBAndUpdateMax(int nbOfDays, out bool exceptionInSql)
        {
            List<ILoggerline> dataList = null;
            var llLatest = GetLatestLoggerLine();
            exceptionInSql = false;
            if (llLatest != null)
            {
                // A negative nbOfDays moves the start after the latest line, which leaves the
                // window empty.
                DateTime dateTime = llLatest.ReceivedTime.AddDays(-nbOfDays);
                dataList = GetAllLoggerlinesTimelyOrderedFromDB(dateTime, true, out exceptionInSql); // includeIntensiveMeasurement = true
                if (!exceptionInSql)
                {
                    if (dataList != null)
                    {
                        if (dataList.Count > 0)
                        {
                            // The list is ordered oldest first, so its last element is the newest
                            // line; the stored latest reference is moved to it and saved only when
                            // the read succeeded and returned at least one line.
                            MyReSensorTag.LatestLogLine = dataList[dataList.Count - 1].ProbeLogLineId;
                            UpdateToDB();
                        }
                    }
                }
            }
            return dataList;
        }

        /// <summary>
        /// Returns the newest nbOfLoggerLines lines in ascending time order. With lines at t1..t5
        /// and nbOfLoggerLines = 3, the query yields t5, t4, t3 and the reverse turns them into t3,
        /// t4, t5.
        /// </summary>
        public List<ILoggerline> GetLastestLoggerlinesTimelyOrderedFromDBAsNoTracking(int nbOfLoggerLines, bool includeIntensiveMeasurement, out bool exceptionInSql)
        {
            exceptionInSql = false;
            try
            {
                // AsNoTracking keeps the returned lines out of the context, so changing them later
                // is never saved by a SaveChanges on this context.
                List<ReLogline> loglines = (from q in eFDbContext.ReLoglines
                 .Where(pll => pll.ProbeId == MyReSensorTag.ReSensorTagId).OrderByDescending(q => q.ReceivedTime).Take(nbOfLoggerLines)
                                                    select q).AsNoTracking().ToList();
                loglines.Reverse();
                // The cast to the interface is done after ToList, in memory, because LINQ to
                // Entities only translates casts to primitive or enumeration types.
                return loglines.Cast<ILoggerline>().ToList();
            }
            catch(Exception)
            {
                // The exception is not logged here; only the flag and the null return tell the
                // caller.
                exceptionInSql = true;

            }
            return null;
        }
        #endregion

        public override ISensorTag SensorTag
        {
            get
            {
                return MyReSensorTag;
            }
        }


        /// <summary>
        /// Read-only in practice: the setter discards the value, and the getter is null when no tag
        /// is wrapped.
        /// </summary>
        public int? CustomerId
        {
            get { return MyReSensorTag?.CustomerId; }
            set
            {
                // nothing here
            }
        }

        public bool DoesTheSensorHaveIntensMeas
        {
            get
            {
                return false;
            }
        }


        public override ISensorTagCertificate CertificateObject
        {
            get
            {
                return null;
            }
            set
            {
            }
        }
        /// <summary>
        /// Ensures Ij Sensor tag and Ij certificate consistency
        /// </summary>
        public ISensorTagAndCertificate SensorTagWrapperObjects
        {
            get
            {
                return new ReAndCertificate(MyReSensorTag);
            }
            private set
            {
                MyReSensorTag = (ReSensorTag)value.SensorTag;
            }
        }

        public bool IsValid()
        {
            if (MyReSensorTag != null)
            {
                return true;
            }
            return false;
        }

        public void AddCalculatedDataForSensor(DatabaseLibrary.ModelLibrary.Interfaces.ICalculatedDataWrapper cal)
        {
        }

        /// <summary>
        /// Registers a new tag under the customer's not-defined tag: that tag id is obtained (and
        /// created if missing) first, then a default Re tag is used unless newSensorSetupData1
        /// supplies a ReSensorTag, and serial number, tag id and customer id are always overwritten
        /// before saving.
        /// </summary>
        public void AddNewSensorToNotDefTag(out ISensorTag sensorTag, Customer myCustomer,
            string serialNo, ILoggerModule logger, object newSensorSetupData1, object newSensorSetupData2)
        {
            int newTagid = DatabaseLibrary.ModelLibrary.Wrappers.TagWrapper.GiveMeNotdefTagIdAndCreateIfNotDef(repository, myCustomer);
            MyReSensorTag = ModelLibrary.Models.ReSensorTag.GetDefaultSensorTag();
            if(newSensorSetupData1 != null)
            {
                if (newSensorSetupData1 is ReSensorTag)
                {
                    MyReSensorTag = (ReSensorTag)newSensorSetupData1;
                }
                else
                {
                    // Any other setup object type throws here, after the not-defined tag has
                    // already been obtained but before the new sensor tag is stored.
                    throw new Exception("AddNewSensorToNotDefTag: unkwown newSensorSetupData" + newSensorSetupData1.GetType()?.ToString());
                }
            }
            MyReSensorTag.SerialNo = serialNo;
            MyReSensorTag.TagId = newTagid;
            MyReSensorTag.CustomerId = myCustomer.CustomerId;
            // Stored through the base update path; a tag with id 0 is added there by
            // HandleNewSensorTagOrCertificate, which also reloads it, so sensorTag below carries
            // the database-generated id.
            UpdateToDB();
            sensorTag = MyReSensorTag;
        }

        public System.Collections.Generic.List<ISensorTag> GetAllSensorTags(int myCustomerId)
        {
            throw new NotImplementedException();
        }

        public List<ITimePlot> GetAllTimePlots()
        {
            throw new NotImplementedException();
        }

        public void CreateSensorTag(ILoggerModule logger, Tag tag, string sensorTagSerialNo)
        {
            throw new NotImplementedException();
        }

        public void GetCalculatedDataForIj(out CalculatedDataForIjSensorTag c0, out CalculatedDataForIjSensorTag c7, out CalculatedDataForIjSensorTag c30,
            out CalculatedDataForIjSensorTag cAll, out CalculatedDataForIjSensorTag cAlarm, out CalculatedDataForIjSensorTag cSetAlarm, out ISensorAlarm probeAlarm)
        {
            throw new NotImplementedException();
        }

        public void GetCalculatedDataForSensor(out DatabaseLibrary.ModelLibrary.Interfaces.ICalculatedDataWrapper c0, out DatabaseLibrary.ModelLibrary.Interfaces.ICalculatedDataWrapper c7, out DatabaseLibrary.ModelLibrary.Interfaces.ICalculatedDataWrapper c30, out DatabaseLibrary.ModelLibrary.Interfaces.ICalculatedDataWrapper cAll, out DatabaseLibrary.ModelLibrary.Interfaces.ICalculatedDataWrapper cAlarm, out DatabaseLibrary.ModelLibrary.Interfaces.ICalculatedDataWrapper cSetAlarm, out ISensorAlarm probeAlarm)
        {
            throw new NotImplementedException();
        }

        public void GetCalculatedDataForSensor(out DatabaseLibrary.ModelLibrary.Interfaces.ICalculatedDataWrapper c0, out DatabaseLibrary.ModelLibrary.Interfaces.ICalculatedDataWrapper cAlarm, out DatabaseLibrary.ModelLibrary.Interfaces.ICalculatedDataWrapper cSetAlarm)
        {
            throw new NotImplementedException();
        }

        public ICalculatedData GetCalculatedDataForSensor(int calculatedDataId)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Resolves the stored FirstLogLine id with Find, not by querying the lines, so the result
        /// is only as current as the reference; UpdateFirstLoggerlineFromDB refreshes it. No
        /// reference gives null.
        /// </summary>
        public ILoggerline GetFirstLoggerLine()
        {
            if (MyReSensorTag.FirstLogLine != null)
            {
                ReLogline pl = eFDbContext.ReLoglines.Find(MyReSensorTag.FirstLogLine);
                return pl;
            }
            return null;
        }

        /// <summary>
        /// Same as GetFirstLoggerLine but for the LatestLogLine reference;
        /// GetLoggerlinesTimelyOrderedFromDBAndUpdateMax, GetNbOfLoggerlines(int) and AddBillEvent
        /// all start from this value.
        /// </summary>
        public ILoggerline GetLatestLoggerLine()
        {
            if (MyReSensorTag.LatestLogLine != null)
            {
                ReLogline pl = eFDbContext.ReLoglines.Find(MyReSensorTag.LatestLogLine);
                return pl;
            }
            return null;
        }

        public ISensorAlarm GetProbeAlarmId1()
        {
            return null;
        }

        public void StoreProbeAlarmId1(ISensorAlarm pa)
        {
        }

        /// <summary>
        /// Recomputes the first-line reference by querying the earliest line of the tag and saves
        /// it; when the tag has no lines the reference is cleared and still saved.
        /// </summary>
        public ILoggerline UpdateFirstLoggerlineFromDB(out bool exceptionInSql)
        {
            ReLogline loggerline = (ReLogline)GetFirstLoggerline( out exceptionInSql);
            if (exceptionInSql == false)
            {
                if (loggerline != null)
                {
                    MyReSensorTag.FirstLogLine = loggerline.ProbeLogLineId;
                }
                else
                {
                    MyReSensorTag.FirstLogLine = null;
                }
                UpdateToDB();
            }
            else
            {
                // On a database error the stored reference is left unchanged and an error bit is
                // recorded in the base class instead; the returned line is then null.
                SetAndStoreBitInDetectedSQLErrors(ErrorContants.ErrUpdateFirstLoggerlineFromDB);
            }
            return loggerline;
        }

        /// <summary>
        /// Mirror of UpdateFirstLoggerlineFromDB for the newest line, ordered by ReceivedTime
        /// descending.
        /// </summary>
        public ILoggerline UpdateLastLoggerLineFromDB(out bool exceptionInSql)
        {
            ReLogline loggerline = (ReLogline)GetLastLoggerline(out exceptionInSql);
            if (exceptionInSql == false)
            {
                if (loggerline != null)
                {
                    MyReSensorTag.LatestLogLine = loggerline.ProbeLogLineId;
                }
                else
                {
                    MyReSensorTag.LatestLogLine = null;
                }
                UpdateToDB();
            }
            else
            {
                SetAndStoreBitInDetectedSQLErrors(ErrorContants.ErrUpdateLastLoggerLineFromDB);
            }
            return loggerline;
        }

        /// <summary>
        /// Saves the wrapped tag's values by copying them onto the instance that the context
        /// returns for the same id and marking that instance modified, so MyReSensorTag itself need
        /// not be attached to this context.
        /// </summary>
        protected override void HandleSensorTagDataUpdate()
        {
             int reId = MyReSensorTag.ReSensorTagId;
            ReSensorTag reSensorTagInDb = eFDbContext.ReSensorTags.Find(reId);
            if (reSensorTagInDb != null)
            {
                reSensorTagInDb.Set(MyReSensorTag, false, false);
                eFDbContext.Modified(reSensorTagInDb);
                eFDbContext.SaveChanges();
            }
            else
            {
                // A tag that is not in the database is logged as a warning and nothing is saved;
                // no exception reaches the caller.
                string	str = "ERROR: A Re sensor tag cannot be fetched from DB: '" + MyReSensorTag.ReSensorTagId + "', sn = '" + MyReSensorTag.SerialNo + "'";
                MWebLogger.Log(repository, DateTime.UtcNow, LogSeverity.WARNING, Helper.System, str);
            }
        }

        protected override void HandleCertificateDataUpdate()
        {
            // Not necessary
            Console.WriteLine("HandleCertificateDataUpdate");
        }

        /// <summary>
        /// An id of 0 marks a tag that has never been stored: it is added, saved and reloaded so
        /// database-generated values such as the id appear on the object. A stored tag is replaced
        /// by the context's instance and refreshed from the database.
        /// </summary>
        protected override void HandleNewSensorTagOrCertificate(out bool probeIsNew, out bool certificateIsNew)
        {
            // Ij Sensor tag and Ij certificate must both be added or stored together. Ij certificate is stored when Ij sensor tag is stored, due to he references.
            // So only Ij Sensor tag needs to be considered here
            probeIsNew = false;
            certificateIsNew = false;
            try
            {
                if (MyReSensorTag.ReSensorTagId == 0)
                {
                    probeIsNew = true;
                    eFDbContext.ReSensorTags.Add(MyReSensorTag);
                    eFDbContext.SaveChanges();
                    // Reload overwrites the entity's properties with the database row, so the
                    // reference fields read later match what was written.
                    eFDbContext.Reload(MyReSensorTag);
                }
                else
                {
                    MyReSensorTag = eFDbContext.ReSensorTags.Find(MyReSensorTag.ReSensorTagId);
                    // Reload discards any unsaved values on the tracked instance and takes the
                    // database row instead.
                    eFDbContext.Reload(MyReSensorTag);
                }
            }
            catch (DbEntityValidationException ex)
            {
                // The validation messages of all failing entities are joined with "; ", so errors
                // "A" and "B" become "A; B" appended to the original message; the rethrown
                // exception keeps the original EntityValidationErrors.
                var errorMessages = ex.EntityValidationErrors.SelectMany(x => x.ValidationErrors).Select(x => x.ErrorMessage);
                string fullErrorMessage = string.Join("; ", errorMessages);
                throw new DbEntityValidationException(ex.Message + "SensorTag: The validation errors are: " + fullErrorMessage, ex.EntityValidationErrors);
            }
        }

        /* Handle CalculatedDataReference
         */
        protected override void HandleCalculatedDataReference()
        {
            // Not in Re Sensor tag - calculated data in its own table used by graph
        }
        #region CORE UPDATE TO DB
        public override void UpdateToDB()
        {
            UpdateToDBCommon();
        }

        /// <summary>
        /// Find may return the instance the context already tracks without a database round trip,
        /// so this does not necessarily refresh values that were changed directly in the database.
        /// </summary>
        public void Reload()
        {
            MyReSensorTag = eFDbContext.ReSensorTags.Find(MyReSensorTag.ReSensorTagId);
        }

        /// <summary>
        /// Used by WebPortalHandling
        /// </summary>
        /// <param name="msgBrokerStoredConfig">Msg broker setups</param>
        /// <param name="loggerLineID">The em chromiter logger line id</param>
        /// <param name="customerId">the customer id</param>
        /// <param name="userID">userID the login name of the user for event table</param>
        public void DeleteLoggerLine(IMsgBrokerStoredConfig msgBrokerStoredConfig, int loggerLineID, int customerId, string userName, Guid? userID)
        {
            // delete emc loggerline from my sensor tag from messageBroker. Use Message bus so that it will be relevant also in IoT hub scenario etc.
            ReLogline emcLoggerLine = eFDbContext.ReLoglines.Find(loggerLineID);
            eFDbContext.ReLoglines.Remove(emcLoggerLine);
            eFDbContext.SaveChanges();
            // message to IoTHub - e.g. Azure -  that means: - send message with ,
            //               0 -  SensorTagType, 1 - typeOfData, 2)- sensorTag id, 3) computerName, 4) computerNumber (nbOfFilesThatHaveBeenReceived)
            DataAndSensorBrokerMsg msgCont = new DataAndSensorBrokerMsg { MySensorTagType = MyReSensorTag.MySensorTagType, TypeOfData = TypeOfDataInBrokerMsg.SensorTagInformation, SensorTagId = MyReSensorTag.ReSensorTagId};
            // The raw data is dataAgregated in data acc file, and current data in the sensor tag must therefore be updated, not here, but in the remote server
            MyReSensorTag.MyProcessingState = SensorTagProcessingState.RawDataAgregated;
            // This second save commits the processing state before the broker message is sent, so
            // the receiver reads the tag already in its new state.
            eFDbContext.Modified(MyReSensorTag);
            eFDbContext.SaveChanges();
            // store msg in Message Broker for MWeb Assurance ("TrRawData")
            // Tread carefully: It is possible to use a specified MessageBroker configuration, but a configuration that is not stored
            var msgBrokerSender = new MsgBrokerSender(msgBrokerStoredConfig.MySelectedMessageBrokerTech, "TrRawData", msgBrokerStoredConfig.AzureBusQueueNameTr, msgBrokerStoredConfig.AzureBusConnectionString);
            var msgContObjectToForward = ObjectToByteHandler<DataAndSensorBrokerMsg>.ObjectToByteArray(msgCont);
            string msgStr = string.Format("Selected Msg Broker sender forwards sensorTagType = '{0}' with sensor tag id = '{1}'", msgCont.MySensorTagType, msgCont.SensorTagId);
            string errorMsg = msgBrokerSender.ForwardReceivedMsg(msgContObjectToForward, msgStr, "RawDataFileHandler", LogSeverity.INFORMATION);
            // A non-null return from ForwardReceivedMsg is an error text; it is only logged, at
            // INFORMATION severity, and the already saved deletion stays in place.
            if (errorMsg != null)
            {
                MWebLogger.Log(repository, DateTime.UtcNow, LogSeverity.INFORMATION, Helper.System, errorMsg);
            }
        }

        public ILoggerline GetLoggerLine(int loggerLineId)
        {
            return eFDbContext.ReLoglines.Find(loggerLineId);
        }

        public List<IntensivInfo> GetAllIntensivInfoFromLoggerlinesTimelyOrderedFromDBAsNoTracking(DateTime firstDateTime, DateTime lastDateTime, bool includeIntensiveMeasurement, out bool exceptionWasThrown)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// noErrorOcurred is always set to true; a database error surfaces as an exception instead.
        /// </summary>
        public int GetNbOfLoggerlines(out bool noErrorOcurred)
        {
            noErrorOcurred = true;
            return eFDbContext.ReLoglines.Where(p => p.ProbeId == MyReSensorTag.SensorTagId).Count();
        }

        public int GetNbOfLoggerlines(DateTime dateTimeFromDate)
        {
            // Counts lines received at or after dateTimeFromDate; the bound is inclusive.
            return eFDbContext.ReLoglines.Where(p => (p.ProbeId == MyReSensorTag.SensorTagId && p.ReceivedTime >= dateTimeFromDate)).Count();
        }

        /// <summary>
        /// Both ends of the range are inclusive; FirstOrDefault stops at one matching row, so no
        /// full count is made.
        /// </summary>
        protected override bool AnyDataInRange(DateTime datetimeStart, DateTime dateTimeEnd)
        {
            var ijLoggerline = eFDbContext.ReLoglines.Where(p => (p.ProbeId == MyReSensorTag.SensorTagId &&
            p.ReceivedTime >= datetimeStart && p.ReceivedTime <= dateTimeEnd)).FirstOrDefault();
            if (ijLoggerline != null)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Counts the lines of the last nbOfDays measured back from the latest line's ReceivedTime;
        /// returns 0 when the tag has no latest-line reference, without querying the lines.
        /// </summary>
        public int GetNbOfLoggerlines(int nbOfDays)
        {
            DateTime dateTimeFromDate;
            int nbOfLoggerLines = 0;
            var llLatest = GetLatestLoggerLine();
            if (llLatest != null)
            {
                dateTimeFromDate = llLatest.ReceivedTime.AddDays(-nbOfDays);
                nbOfLoggerLines = eFDbContext.ReLoglines.Where(p => (p.ProbeId == MyReSensorTag.ReSensorTagId && p.ReceivedTime >= dateTimeFromDate)).Count();
            }
            return nbOfLoggerLines;
        }

        public bool DownloadOfAcdFileOptionIsRelevant()
        {
            // calculate diffmax med
            return false;
        }

        public bool DownloadOfAceFileOptionIsRelevant()
        {
            // MWEB Channel diff
            return true;
        }

        public bool DetailsForConnectedLogger(out int loggerId, out ConnectedModuletype connectedModuletype)
        {
            throw new NotImplementedException ();
        }

        /// <summary>
        /// Flags the tag for a later recalculation and saves it; the file type is only replaced
        /// when modifyFileType is true. Without a wrapped tag nothing happens.
        /// </summary>
        public void SetSensorTagMissToUpdateCalculatedData(FileTypeForRecalculation fileType, bool modifyFileType)
        {
            if (MyReSensorTag != null)
            {
                MyReSensorTag.MissToUpdateCalculatedData = true;
                if (modifyFileType)
                {
                    MyReSensorTag.MyfileTypeForRecalculation = fileType;
                }
                UpdateToDB();
            }
        }

        /// <summary>
        /// Clears the recalculation flag and saves; the stored file type is left as it is.
        /// </summary>
        public void SetSensorTagMiss_Not_ToUpdateCalculatedData()
        {
            if (MyReSensorTag != null)
            {
                MyReSensorTag.MissToUpdateCalculatedData = false;
                UpdateToDB();
            }
        }

        /// <summary>
        /// Delete calculated Data for Sensor tags of type probe
        /// </summary>
        /// <param name="calculatedDataForSensorTagId">Calculated data id</param>
        protected override void DelCalculatedDataForSensorTag(int calculatedDataForSensorTagId)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Deletes all lines of the tag and saves, then the calculated data entry through the base
        /// class, then the tag itself with a second save, and finally clears MyReSensorTag.
        /// </summary>
        public void DeleteSensorTag()
        {
            try
            {
                var lcs = eFDbContext.ReLoglines.Where(lcsline => lcsline.ProbeId == MyReSensorTag.SensorTagId);
                eFDbContext.ReLoglines.RemoveRange(lcs);
                // Each SaveChanges commits on its own, so a failure after this point leaves the
                // lines deleted while the tag remains.
                eFDbContext.SaveChanges();
                DeleteCalculatedDataEntryInDB();
                eFDbContext.ReSensorTags.Remove(eFDbContext.ReSensorTags.Find(MyReSensorTag.ReSensorTagId));
                eFDbContext.SaveChanges();
                MyReSensorTag = null;
            }
            catch (Exception e)
            {
                // Any exception is logged as a warning and swallowed; MyReSensorTag is then left
                // set, so IsValid still returns true.
                string str = "Delete a sensor sensor tag went wrong: " + e.ToString();
                MWebLogger.Log(DateTime.UtcNow, LogSeverity.WARNING, Helper.System, str);
            }
        }

        public void UpdateCertificateObjectAndCreateEvtHistory(ISensorTagCertificate certificateObject, bool alsoUpdateWhenFixedValues)
        {
        }

        /// <summary>
        /// Returns another tag of the same customer with the same serial number, or null; with
        /// several such tags the first one the query returns is used, in no defined order.
        /// </summary>
        public ISensorTag GetSensorTagWithSameSerialNb()
        {
            foreach (ReSensorTag x in eFDbContext.ReSensorTags.Where(sen => MyReSensorTag.SerialNo == sen.SerialNo && sen.CustomerId == MyReSensorTag.CustomerId))
            {
                if (x.SensorTagId != MyReSensorTag.SensorTagId)
                {
                    return x;
                }
            }
            return null;
        }

        /// <summary>
        /// Finds the customer's tag by normalised serial number or creates it under the not-defined
        /// tag, and makes it the wrapped tag either way. Null or empty serials become
        /// Helper.NoName; others are trimmed, so "  AB12 " becomes "AB12" and a whitespace-only
        /// serial becomes the empty string.
        /// </summary>
        public ISensorTag FindOrAddSensor_And_UpdateCertificate(Customer myCustomer, string probeSerialnumber, object sensorTagObj, object certificateObj)
        {
            if (probeSerialnumber == null)
            {
                probeSerialnumber = Helper.NoName;
            }
            else if (probeSerialnumber.Length == 0)
            {
                probeSerialnumber = Helper.NoName;
            }
            else
            {
                probeSerialnumber = probeSerialnumber.Trim();
            }

            ReSensorTag sensor = eFDbContext.ReSensorTags.Where(p => p.CustomerId == myCustomer.CustomerId &&
            p.SerialNo == probeSerialnumber).FirstOrDefault();
            if (sensor == null)
            {
                // reference needed to be able to connect to customer
                ISensorTag st;
                // sensorTagObj is passed as newSensorSetupData1, so it must be null or a
                // ReSensorTag, otherwise AddNewSensorToNotDefTag throws.
                AddNewSensorToNotDefTag(out st, myCustomer, probeSerialnumber, null, sensorTagObj, certificateObj);
                sensor = (ReSensorTag)st;
                MyReSensorTag = sensor;
            }
            else
            {
                MyReSensorTag = sensor;
                // For a tag that already exists this call changes nothing, as the method body is
                // empty here.
                UpdateCertificateAndSensorDataForExistingSensor(sensorTagObj, certificateObj);
            }
            return MyReSensorTag;
        }

        public void UpdateCertificateAndSensorDataForExistingSensor(object newSensorTag, object newCertificate)
        {
        }

        /// <summary>
        /// Used when the lines cannot be stored with AddRange. Each line is stored on its own
        /// context that does not detect changes. Every fifth line is saved and the context is
        /// replaced, so the tracked set never grows past five entities. With 12 lines, saves happen
        /// at lines 5 and 10, and lines 11 and 12 are saved by the final SaveChanges. The shared
        /// eFDbContext field is replaced for the loop and put back on return.
        /// </summary>
        protected override string StoreAllDataOneByOne(List<ILoggerline> loggerlines, DateTime dateTimeStart)
        {
            // Swapping the eFDbContext field matters because AddOrUpdateLogLine reads that field,
            // so every line in the loop goes through the temporary context, and the caller's
            // context is restored at the end.
            string retVal = null;
            var previousContext = eFDbContext;
            eFDbContext = new EFDbContext();
            eFDbContext.DisableAutoDetect();
            int count = 0;
            // The cast requires every line to be a ReLogline; another type throws before any line
            // is stored.
            var lls = loggerlines.Cast<ReLogline>().ToList();
            foreach (ReLogline ll in lls)
            {
                count++;
                if (count % 5 == 0)
                {
                    // Only every fifth call asks AddOrUpdateLogLine to save immediately; the other
                    // lines stay as pending adds in the context until such a save or the final
                    // SaveChanges.
                    retVal = AddOrUpdateLogLine(false, ll, true); // no msec bug has been reported
                    // A new context is created for performance reasons at certain intervals, here each 5'th
                    eFDbContext.Dispose();
                    eFDbContext = new EFDbContext();
                    eFDbContext.DisableAutoDetect();
                    if (retVal == null)
                    {
                        continue;
                    }
                    // A failed line stops the loop; lines after it are not attempted, and retVal
                    // carries the error text back to the caller.
                    break;  // exit the loop and stop repository operation
                }
                else
                {
                    retVal = AddOrUpdateLogLine(false, ll, false); // no msec  - no changes to save
                    if(retVal != null)
                    {
                        break;  // exit the loop and stop repository operation
                    }
                }
            }
            // This final save writes the lines added since the last fifth-line save; after a break
            // at a fifth line the context is a fresh, empty one, so there is nothing left to
            // write.
            eFDbContext.SaveChanges();
            // One more time to catch changes. Now it doesn't hurt because no Exception may be triggered in a good case scenario
            // Don't do this when an error has occured because it will  just fail.
            if (retVal != null)
            {
                MWebLogger.Log(Repository.UniqueInstance, DateTime.UtcNow, LogSeverity.WARNING, "DatabaseHandler: ", retVal);
            }
            eFDbContext.Dispose();
            eFDbContext = previousContext;
            var timeUsed = DateTime.UtcNow - dateTimeStart;
            // lls[0] is read for the log text, so the method expects at least one line.
            string str = "Data stored using addRangeIsPossible == FALSE, Re sensor id id = " + lls[0].ProbeId + ", nb of lines: " + lls.Count().ToString() + ", used time (sec) = " + timeUsed.TotalSeconds;
            MWebLogger.Log(Repository.UniqueInstance, DateTime.UtcNow, LogSeverity.INFORMATION, Helper.System, str);
            return retVal;
        }

        /// <summary>
        /// Tries to store all lines in one AddRange and a single SaveChanges on a separate
        /// short-lived context, so a failure writes nothing and leaves the shared context
        /// untouched; false tells the base class the batch did not go through.
        /// </summary>
        protected override bool StoreAllDataInRange(System.Collections.Generic.List<ILoggerline> loggerlines, System.DateTime dateTimeStart)
        {
            bool retVal = true;
            var lls = loggerlines.Cast<ReLogline>().ToList();
            try
            {
                using (EFDbContext eFDbContextAddRange = new EFDbContext())
                {
                    eFDbContextAddRange.ReLoglines.AddRange(lls);
                    eFDbContextAddRange.SaveChanges();
                }
                var timeUsed = DateTime.UtcNow - dateTimeStart;
                // lls[0] is only read after a successful save, so this log line assumes a
                // non-empty list.
                string str = "Data stored using addRangeIsPossible == TRUE, Re sensor id = " + lls[0].ProbeId + ", nb of lines: " + lls.Count().ToString() + ", used time (sec) = " + timeUsed.TotalSeconds;
                MWebLogger.Log(Repository.UniqueInstance, DateTime.UtcNow, LogSeverity.INFORMATION, Helper.System, str);
            }
            catch (Exception e)
            {
                string tmp = "SERIOUS Error: Storing 'Range' failed, nb of data = " + lls.Count().ToString() + ",  Exception: = " + e;
                MWebLogger.Log(Repository.UniqueInstance, DateTime.UtcNow, LogSeverity.WARNING, Helper.System, tmp);
                retVal = false;
            }
            return retVal;
        }

        public string StoreLoggerlines(System.Collections.Generic.List<ILoggerline> loglines, bool mightContainMilliSeconds, out bool cannotBeProceeded)
        {
            return StoreLoggerlinesCommon(loglines, mightContainMilliSeconds, out cannotBeProceeded);
        }

        /// <summary>
        /// Adds the line when no line with the same ProbeId and ReceivedTime exists, or updates
        /// that line otherwise, inside a transaction scope with up to five tries. Returns null on
        /// success or an error text on failure.
        /// </summary>
        public string AddOrUpdateLogLine(bool mightContainMilliSeconds, ILoggerline loggerline, bool saveChgs)
        {
            string logStr = null;
            //probeId + receivedTime
            ReLogline llOld = eFDbContext.ReLoglines.Where(p => p.ReceivedTime == loggerline.ReceivedTime &&
             p.ProbeId == loggerline.ProbeId).FirstOrDefault();

            bool isSucceeded = false;
            int allowedTries = 5;
            int numberOfTries = allowedTries;

            // After a successful break, numberOfTries holds the index of the try that worked:
            // success on the first try leaves 0 and logs no retry warning, success on the third
            // leaves 2. If all five tries fail it ends at 5.
            for (numberOfTries = 0; numberOfTries < allowedTries; numberOfTries++)
            {
                using (var transactionAdd = new System.Transactions.TransactionScope())
                {
                    try
                    {
                        // A retry looks the line up again, as another writer may have stored it.
                        if (numberOfTries > 0)
                            llOld = eFDbContext.ReLoglines.Where(p => p.ReceivedTime == loggerline.ReceivedTime && p.ProbeId == loggerline.ProbeId).FirstOrDefault();
                        // A new line is only saved here when saveChgs is true; otherwise it stays
                        // pending in the context and the caller's later SaveChanges writes it.
                        if (llOld == null)
                        {
                            eFDbContext.ReLoglines.Add((ReLogline)loggerline);
                            if (saveChgs)
                            {
                                eFDbContext.SaveChanges();
                            }
                        }
                        else
                        {
                            // Update Logger line
                            eFDbContext.EnableAutoDetect();
                            // The update path turns automatic change detection on and queries the
                            // line again, so the values copied by Set are noticed and saved;
                            // detection is turned off again for callers such as
                            // StoreAllDataOneByOne.
                            llOld = eFDbContext.ReLoglines.Where(p => p.ReceivedTime == loggerline.ReceivedTime &&
                             p.ProbeId == loggerline.ProbeId).FirstOrDefault();
                            llOld.Set(loggerline);
                            eFDbContext.Modified(llOld);
                            eFDbContext.SaveChanges();
                            eFDbContext.DisableAutoDetect();
                        }
                        // Complete commits the transaction scope; leaving the using block without
                        // it, as after an exception, rolls the work back.
                        transactionAdd.Complete();
                        isSucceeded = true;
                        break;
                    }
                    catch(Exception e)
                    {
                        // Only UpdateException and DbUpdateException, compared by exact type, lead
                        // to a retry; any other exception is logged and ends the loop with
                        // isSucceeded false.
                        if (e.GetType() != typeof(System.Data.Entity.Core.UpdateException) && e.GetType() != typeof(System.Data.Entity.Infrastructure.DbUpdateException))
                        {
                            string tempS = "SERIOUS ERROR: COULD NOT STORE DATA: " + e.ToString();
                            MWebLogger.Log(Repository.UniqueInstance, DateTime.UtcNow, LogSeverity.WARNING, Helper.System, tempS);
                            break;
                        }
                        // A line that was being added is removed from the context before the next
                        // try, so the failed add is not sent again, and the next try looks up the
                        // existing line afresh.
                        if (llOld == null)
                            eFDbContext.ReLoglines.Remove((ReLogline)loggerline);
                        continue;
                    }
                }
            }
            if (numberOfTries > 0)
            {
                string str = "WARNING: Number of needed Retries (" + numberOfTries.ToString() + "),  ";
                MWebLogger.Log(Repository.UniqueInstance, DateTime.UtcNow, LogSeverity.WARNING, Helper.System, str);
            }
            // The error text returned here is also what stops StoreAllDataOneByOne.
            if (!isSucceeded)
            {
                // log users when repository operations fail
                string str = "SERIOUS ERROR: save operations could not be done in: " + allowedTries + " attempts";
                MWebLogger.Log(Repository.UniqueInstance, DateTime.UtcNow, LogSeverity.WARNING, Helper.System, str);
                Console.WriteLine("The operation could not be completed in " + allowedTries.ToString() + " tries.");
                logStr = str;
            }
            return logStr;
        }

        /// <summary>
        /// Returns all lines of the tag oldest first, detached from the context; a database error
        /// is logged and reported through the flag with a null result.
        /// </summary>
        protected override List<ILoggerline> GetAllLogLinesTimelyOrderedAsNoTracking(bool includeIntensiveMeasurement, out bool exceptionWasThrown)
        {
            exceptionWasThrown = false;
            try
            {
                return (from q in eFDbContext.ReLoglines
                 .Where(pll => pll.ProbeId == MyReSensorTag.ReSensorTagId).OrderBy(q => q.ReceivedTime)
                        select q).AsNoTracking().ToList().Cast<ILoggerline>().ToList();
            }
            catch (Exception e)
            {
                exceptionWasThrown = true;
                string str = "Warning: Exception when requesting GetAllLogLinesTimelyOrdered using Re sensor tag id: " + MyReSensorTag.ReSensorTagId.ToString() + ": " + e.ToString();
                MWebLogger.Log(DateTime.UtcNow, LogSeverity.WARNING, Helper.System, str);
                return null;
            }
        }

        /// <summary>
        /// Same as the overload above but limited to ReceivedTime between firstDateTime and
        /// lastDateTime, both bounds inclusive.
        /// </summary>
        protected override List<ILoggerline> GetAllLogLinesTimelyOrderedAsNoTracking(bool additionalProbe, DateTime firstDateTime, DateTime lastDateTime, bool includeIntensiveMeasurement, out bool exceptionWasThrown)
        {
            exceptionWasThrown = false;
            try
            {
                return (from q in eFDbContext.ReLoglines
                 .Where(pll => pll.ProbeId == MyReSensorTag.ReSensorTagId && pll.ReceivedTime >= firstDateTime && pll.ReceivedTime <= lastDateTime).OrderBy(q => q.ReceivedTime)
                        select q).AsNoTracking().ToList().Cast<ILoggerline>().ToList();
            }
            catch (Exception e)
            {
                exceptionWasThrown = true;
                string str = "Warning: Exception when requesting GetAllLogLinesTimelyOrdered using sensor tag id : " + MyReSensorTag.ReSensorTagId.ToString() + ": " + e.ToString();
                MWebLogger.Log(Repository.UniqueInstance, DateTime.UtcNow, LogSeverity.WARNING, Helper.System, str);
                return null;
            }
        }

        /// <summary>
        /// Only sets the reference in memory; it reaches the database with the next UpdateToDB.
        /// </summary>
        protected override void SetFirstLoggerlineReference(int loggerlineId)
        {
            MyReSensorTag.FirstLogLine = loggerlineId;
        }

        /// <summary>
        /// Same as SetFirstLoggerlineReference, for the latest-line reference.
        /// </summary>
        protected override void SetLastLoggerlineReference(int loggerlineId)
        {
            MyReSensorTag.LatestLogLine = loggerlineId;
        }

        /// <summary>
        /// Queries the earliest line by ReceivedTime instead of trusting the stored FirstLogLine
        /// reference; UpdateFirstLoggerlineFromDB uses this to rebuild that reference.
        /// </summary>
        protected override ILoggerline GetFirstLoggerline(out bool exceptionWasThrown)
        {
            exceptionWasThrown = false;
            try
            {
                return eFDbContext.ReLoglines.Where(p => p.ProbeId == MyReSensorTag.ReSensorTagId).OrderBy(p => p.ReceivedTime).FirstOrDefault();
            }
            catch (Exception e)
            {
                string str = "Warning: Exception when requesting GetFirstProbelogLine using MyReSensorTag.ReSensorTagId: " + MyReSensorTag.ReSensorTagId + ": " + e.ToString();
                MWebLogger.Log(repository, DateTime.UtcNow, LogSeverity.WARNING, Helper.System, str);
                exceptionWasThrown = true;
                return null;
            }
        }

        /// <summary>
        /// Queries the newest line by ReceivedTime; UpdateLastLoggerLineFromDB uses it to rebuild
        /// the LatestLogLine reference.
        /// </summary>
        protected override ILoggerline GetLastLoggerline(out bool exceptionWasThrown)
        {
            exceptionWasThrown = false;
            try
            {
                return eFDbContext.ReLoglines.Where(p => p.ProbeId == MyReSensorTag.ReSensorTagId).OrderByDescending(p => p.ReceivedTime).FirstOrDefault();
            }
            catch (Exception e)
            {
                string str = "Warning: Exception when requesting 'GetLastProbelogLine' using MyIjSensorTag.ReSensorTagId: " + MyReSensorTag.ReSensorTagId + ": " + e.ToString();
                MWebLogger.Log(Repository.UniqueInstance, DateTime.UtcNow, LogSeverity.WARNING, Helper.System, str);
                exceptionWasThrown = true;
                return null;
            }
        }

        public void CopyLoggerInformationToSensorTag()
        {
        }

        public override ISensorTagCertificate GetCertificateFromDb(int? id)
        {
            return null;
        }

        public void ProvideReferencesToRemoteUnits(out IclModule iclModule, out Icl icl, out VoltageLogger voltageLogger)
        {
            throw new NotImplementedException();
        }

        public void MoveSensor(Customer toCustomer)
        {
            throw new NotImplementedException();
        }
        #endregion //  #region CORE UPDATE TO DB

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
        /// Records a bill event with the tag's serial number, type, first and latest line times and
        /// total line count, and saves it at once. The times come from the stored first/latest
        /// references and stay null when a reference is not set.
        /// </summary>
        public void AddBillEvent(string userName, BillEventType billEventType)
        {
            var fllogLine = GetFirstLoggerLine();
            var latestLogLine = GetLatestLoggerLine();
            DateTime? tsCSV;
            DateTime? tsLatestData;
            tsCSV = null;
            tsLatestData = null;
            if (fllogLine != null)
            {
                tsCSV = fllogLine.ReceivedTime; // first logger line time stamp
            }

            if (latestLogLine != null)
            {
                tsLatestData = latestLogLine.ReceivedTime;
            }
            // The count covers all lines of the tag, which matches the NbOfLoglinesForPeriod.Total
            // marker set below.
            int nbOfLoglines = GetNumberOfLoggerlines();
            // The cast of CustomerId to int throws when the tag has no customer id, so a customer
            // must be set before a bill event is added.
            BillEvent projectEvent = new BillEvent()
            {
                CustomerId = (int)MyReSensorTag.CustomerId,
                LoginName = userName,
                TimeForEvent = DateTime.UtcNow,
                MyBillEventType = billEventType,
                MyTimeStamp = tsCSV,
                SensorSerialNo = MyReSensorTag.SerialNo,
                WebApiSensortype = MyReSensorTag.MySensorTagType,
                MyTimeStamp2 = tsLatestData,
                NbOfLoglines = nbOfLoglines,
                NbOfLinesForPeriod = NbOfLoglinesForPeriod.Total,
                NbOfLinesTime = DateTime.UtcNow
            };
            eFDbContext.BillEvents.Add(projectEvent);
            eFDbContext.SaveChanges();
        }

        /// <summary>
        /// Counts every stored line of the tag, with no time limit.
        /// </summary>
        public int GetNumberOfLoggerlines()
        {
            return eFDbContext.ReLoglines.Where(p => p.ProbeId == MyReSensorTag.SensorTagId).Count();
        }

        /// <summary>
        /// The customer's Re sensor tags that still sit under the not-defined tag (the default
        /// tag of the default pipeline), ordered by serial number; empty when that tag does not
        /// exist.
        /// </summary>
        public List<ISensorTag> GetAllSensorsFromNotDefTag(int myCustomerId)
        {
            // The not-defined tag is looked up with Helper.DeFaultPipelineTag passed as both the
            // pipeline name and the tag name.
            Tag notDefTag = repository.GetTag(myCustomerId, Helper.DeFaultPipelineTag, Helper.DeFaultPipelineTag);
            if (notDefTag == null)
            {
                return new List<ISensorTag>();
            }
            int notDefTagId = notDefTag.TagId;
            // ToList runs before the cast to ISensorTag because LINQ to Entities cannot translate
            // a cast to an interface; the returned tags are tracked by the context.
            return eFDbContext.ReSensorTags.Where(p => p.CustomerId == myCustomerId && p.TagId == notDefTagId).OrderBy(p => p.SerialNo).ToList().Cast<ISensorTag>().ToList();
        }
    }
}
