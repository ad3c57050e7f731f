/*
 * Wraps one ScSensorTag entity together with an IEFDbContext and an IRepository, and gives callers
 * lookup, creation under the customer's not-defined tag, logger-line queries and counts, storage,
 * deletion and billing for that sensor. The wrapped tag lives in MyScSensorTag and the data
 * methods dereference it, so a tag must be loaded first by a constructor, AddNewSensorToNotDefTag
 * or FindOrAddSensor_And_UpdateCertificate; IsValid reports whether one is present. Changes to the
 * tag are written through UpdateToDB, which hands over to the base class's UpdateToDBCommon, while
 * the protected overrides here supply the Sc-specific steps the base class declares. The tag
 * caches the ids of its first and latest logger lines: GetFirstLoggerLine and GetLatestLoggerLine
 * read that cache, and UpdateFirstLoggerlineFromDB and UpdateLastLoggerLineFromDB rebuild it from
 * ScLoglines. Logger lines belong to a tag through ProbeId and are ordered by ReceivedTime.
 */
using DatabaseLibrary.ModelLibrary;
using DatabaseLibrary.ModelLibrary.Interfaces;
using DatabaseLibrary.ModelLibrary.Wrappers;
using DatabaseLibrary.Repositories;
using Newtonsoft.Json.Linq;
using ModelLibrary.Helpers;
using ModelLibrary.Interfaces;
using ModelLibrary.Models;
using System;
using System.Collections.Generic;
using System.Data.Entity.Core;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.Validation;
using System.Linq;
using CommonNetCode.MessageBroker;
using ModelLibrary.DataClasses;
using ModelLibrary.ModelHelpers;
using Newtonsoft.Json;
using ModelLibrary.DataClasses.DTOs;
using System.Transactions;
using ModelLibrary.SensorTagAndCertificate;
using System.Data.Entity;

namespace ModelLibrary.Wrappers
{
    /// <summary>
    /// Sc implementation of the sensor-tag wrapper interfaces; each instance serves exactly one tag
    /// and shares the caller's context, so the tracked entities it reads and writes are the ones
    /// that context holds.
    /// </summary>
    public class ScSensorTagWrapper : SensorTagWrapperCommon, ISensorTagWrapper, ISensorTagAccessAndMaintenance, ISensorTagLoggerlineAccess
    {
        // A TagWrapper object can either be constructed by 
        // 1.Finding the tag according to the serialNo. This method will not create a new Tag if the supplied serialNo not was not found for the customer
        // 2. Providing an already fetched tag 


        #region field(s), Properties
        public ScSensorTag MyScSensorTag { get; private set; }

        /// <summary>
        /// Fixed display label for this sensor type; it does not depend on the wrapped tag.
        /// </summary>
        public string MWebConstant
        {
            get { return "SC - Safety Component"; }
        }

        #endregion

        #region constructors

        /// <summary>
        /// Looks the tag up by customer and serial number together, so the same serial under
        /// another customer is never picked up; MyScSensorTag stays null when nothing matches.
        /// </summary>
        public ScSensorTagWrapper(IEFDbContext eFDbContext, IRepository repository, int customerId, string SerialNo)
            : base()
        {
            this.eFDbContext = eFDbContext;
            this.repository = repository;
            // A null serial skips the query entirely and leaves the wrapper without a tag, which
            // IsValid then reports as false.
            if (SerialNo == null)
                return;


            // The serial must match exactly (no trimming here, unlike
            // FindOrAddSensor_And_UpdateCertificate); if several rows match, FirstOrDefault
            // returns one of them.
            MyScSensorTag = eFDbContext.ScSensorTags.Where(p => p.CustomerId == customerId
                && p.SerialNo == SerialNo).FirstOrDefault();
        }

        /// <summary>
        /// Wraps the given entity as it is, without any database lookup, so it may be unsaved
        /// (ScSensorTagId 0) or null.
        /// </summary>
        public ScSensorTagWrapper(IEFDbContext eFDbContext, IRepository repository, ScSensorTag ijSensorTag)
            : base()
        {
            this.eFDbContext = eFDbContext;
            this.repository = repository;
            MyScSensorTag = ijSensorTag;
        }


        /// <summary>
        /// Loads by primary key and, unlike the serial-number constructor, throws when no tag
        /// exists, so a constructed wrapper always holds a tag.
        /// </summary>
        public ScSensorTagWrapper(IEFDbContext eFDbContext, IRepository repository, int ijSensorTagId)
        {
            this.eFDbContext = eFDbContext;
            this.repository = repository;
            MyScSensorTag = eFDbContext.ScSensorTags.Find(ijSensorTagId);
            if (MyScSensorTag == null)
                throw new Exception("Sensor tag cannot be found: ReSensorTags = '" + ijSensorTagId.ToString() + "'");
        }


        #endregion


        #region Abstract and Virtual Members

        public override ISensorTag SensorTag
        {
            get { return MyScSensorTag; }
        }

        /// <summary>
        /// The getter yields null when no tag is loaded; the setter discards any value, so the
        /// customer can only be changed on the entity itself.
        /// </summary>
        public int? CustomerId
        {
            get { return MyScSensorTag?.CustomerId; }
            set { }
        }

        public bool DoesTheSensorHaveIntensMeas
        {
            get { return false; }
        }

        /// <summary>
        /// This sensor type carries no certificate: reads give null and assignments are ignored.
        /// </summary>
        public override ISensorTagCertificate CertificateObject
        {
            get { return null; }
            set { }
        }

        /// <summary>
        /// Each read builds a new ScAndCertificate around the current tag, so two reads give
        /// different objects; the private setter casts value.SensorTag to ScSensorTag and throws
        /// InvalidCastException for any other tag type.
        /// </summary>
        public ISensorTagAndCertificate SensorTagWrapperObjects
        {
            get
            {
                return new ScAndCertificate(MyScSensorTag);
            }
            private set
            {
                MyScSensorTag = (ScSensorTag)value.SensorTag;
            }
        }

        #endregion
        #region public Member functions

        /// <summary>
        /// Only checks that a tag object is held; an unsaved tag with ScSensorTagId 0 also counts
        /// as valid.
        /// </summary>
        public bool IsValid()
        {
            if (MyScSensorTag != null)
                return true;
            else
                return false;
        }

        public void AddCalculatedDataForSensor(ICalculatedDataWrapper cal)
        {
        }


        /// <summary>
        /// Builds and saves a new tag under the customer's not-defined tag and returns it through
        /// sensorTag; the wrapper keeps the same instance in MyScSensorTag.
        /// </summary>
        public void AddNewSensorToNotDefTag(out ISensorTag sensorTag, Customer myCustomer, string serialNo, ILoggerModule logger
            , object newSensorSetupData1, object newSensorSetupData2)
        {
            // Runs first, so the not-defined tag exists (and may have just been created) even if
            // the setup object below is rejected.
            int tagId = TagWrapper.GiveMeNotdefTagIdAndCreateIfNotDef(repository, myCustomer);

            MyScSensorTag = ScSensorTag.GetDefaultSensorTag();

            // A supplied ScSensorTag replaces the default template; any other non-null type throws
            // before the tag is saved, leaving MyScSensorTag as the default template.
            if (newSensorSetupData1 != null)
            {
                if (newSensorSetupData1 is ScSensorTag)
                {
                    MyScSensorTag = (ScSensorTag)newSensorSetupData1;
                }
                else
                {
                    throw new Exception("AddNewSensorToNotDefTag: unkwown newSensorSetupData" + newSensorSetupData1.GetType()?.ToString());
                }
            }



            // These three assignments overwrite whatever the supplied object carried, so the
            // caller's serial number and customer always win and the tag always lands under the
            // not-defined tag.
            MyScSensorTag.SerialNo = serialNo;
            MyScSensorTag.TagId = tagId;
            MyScSensorTag.CustomerId = myCustomer.CustomerId;
            // The new tag still has ScSensorTagId 0, which HandleNewSensorTagOrCertificate treats
            // as never saved; UpdateToDB hands over to the base class's UpdateToDBCommon.
            UpdateToDB();

            sensorTag = MyScSensorTag;

        }

        #endregion
        #region internal Member functions

        /// <summary>
        /// Returns every logger line of the tag in ascending ReceivedTime as tracked entities; on a
        /// database error it logs, sets exceptionWasThrown and returns null instead of throwing.
        /// The filter uses SensorTagId.
        /// </summary>
        private List<ILoggerline> GetAllLogLinesTimelyOrdered(out bool exceptionWasThrown)
        {
            exceptionWasThrown = false;
            try
            {
                // The query is deferred and only runs at ToList, which sits inside the try, so
                // database errors are caught here.
                var tempLog = eFDbContext.ScLoglines
                    .Where(pll => pll.ProbeId == MyScSensorTag.SensorTagId).OrderBy(pll => pll.ReceivedTime);
                if (tempLog != null)
                    return new List<ILoggerline>(tempLog.ToList());
                else
                    return null;
            }
            catch (Exception ex)
            {
                exceptionWasThrown = true;
                string logStr = "Warning: Exception when requesting GetAllLogLinesTimelyOrdered using  Sc sensor tag Id: " +
                    MyScSensorTag.ScSensorTagId.ToString() + ": " + ex.ToString();
                MWebLogger.Log(DateTime.UtcNow, LogSeverity.Error, Helper.System, logStr);
                return null;
            }
        }


        /// <summary>
        /// Fetches the lines of the last nbOfDays counted back from the cached latest line, not
        /// from now: with the latest line at time T and nbOfDays 7 the window starts at T minus 7
        /// days. Returns null when the tag has no cached latest line.
        /// </summary>
        public List<ILoggerline> GetLoggerlinesTimelyOrderedFromDBAndUpdateMax(int nbOfDays, out bool exceptionInSql)
        {
            List<ILoggerline> retVal = null;
            // find the latest line in DB
            var latestLogLine = GetLatestLoggerLine();
            // Set after GetLatestLoggerLine, so the path without a cached latest line reports no
            // SQL error and still returns null.
            exceptionInSql = false;
            // if the end point can be established
            if (latestLogLine != null)
            {
                // get the points that has to be fetched from DB
                retVal = GetAllLoggerlinesTimelyOrderedFromDB(latestLogLine.ReceivedTime.AddDays(-nbOfDays), true, out exceptionInSql);
                // store the latest loggerLineId
                if (!exceptionInSql && retVal != null && retVal.Count > 0)
                {
                    // The list is in ascending time, so its last element is the newest line; its
                    // id becomes the new cached latest line and is saved at once.
                    MyScSensorTag.LatestLogLine = retVal[retVal.Count - 1].ProbeLogLineId;
                    UpdateToDB();
                }
            }
            return retVal;
        }


        /// <summary>
        /// Returns the newest nbOfLoggerLines lines in ascending order, untracked, so edits to them
        /// are not saved; on a database error it sets exceptionInSql and returns null without
        /// logging.
        /// </summary>
        public List<ILoggerline> GetLastestLoggerlinesTimelyOrderedFromDBAsNoTracking(int nbOfLoggerLines, bool includeIntensiveMeasurement, out bool exceptionInSql)
        {

            exceptionInSql = false;
            try
            {
                var loggerlines = eFDbContext.ScLoglines
                    .Where(pll => pll.ProbeId == MyScSensorTag.ScSensorTagId)
                    .OrderByDescending(q => q.ReceivedTime)
                    .Take(nbOfLoggerLines)
                    .AsNoTracking()
                    .ToList();
                // The query yields newest first; reversing restores ascending order. For lines at
                // t1..t5 and nbOfLoggerLines 2 the query gives t5, t4 and the result is t4, t5.
                loggerlines.Reverse();
                return loggerlines.Cast<ILoggerline>().ToList();
            }
            catch (Exception) { exceptionInSql = true; }
            return null;

        }
        #endregion


        #region DB repo functions

        public List<ISensorTag> GetAllSensorTags(int myCustomerId)
        {
            throw new NotImplementedException();
        }

        public List<ITimePlot> GetAllTimePlots()
        {
            throw new NotImplementedException();
        }

        public void CreateSensorTag(ILoggerModule logger, Tag tag, string sensorTagSerialNo)
        {
        }

        private void GetCalculatedDataFromDb(out CalculatedDataForIjSensorTag c0, out CalculatedDataForIjSensorTag c7, out CalculatedDataForIjSensorTag c30,
            out CalculatedDataForIjSensorTag cAll, out CalculatedDataForIjSensorTag cAlarm, out CalculatedDataForIjSensorTag cSetAlarm, out ISensorAlarm probeAlarm)
        {
            throw new NotImplementedException();
        }

        public void GetCalculatedDataForIj(out CalculatedDataForIjSensorTag c0, out CalculatedDataForIjSensorTag c7, out CalculatedDataForIjSensorTag c30,
            out CalculatedDataForIjSensorTag cAll, out CalculatedDataForIjSensorTag cAlarm, out CalculatedDataForIjSensorTag cSetAlarm, out ISensorAlarm probeAlarm)
        {
            throw new NotImplementedException();
        }



        public void GetCalculatedDataForSensor(out ICalculatedDataWrapper c0, out ICalculatedDataWrapper c7, out ICalculatedDataWrapper c30,
            out ICalculatedDataWrapper cAll, out ICalculatedDataWrapper cAlarm, out ICalculatedDataWrapper cSetAlarm, out ISensorAlarm probeAlarm)
        {
            throw new NotImplementedException();
        }


        public void GetCalculatedDataForSensor(out ICalculatedDataWrapper c0, out ICalculatedDataWrapper cAlarm, out ICalculatedDataWrapper cSetAlarm)
        {
            throw new NotImplementedException();
        }

        public ICalculatedData GetCalculatedDataForSensor(int calculatedDataId)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Reads only the cached FirstLogLine id, so it returns null when the cache is empty even
        /// if lines exist; UpdateFirstLoggerlineFromDB refreshes that cache.
        /// </summary>
        public ILoggerline GetFirstLoggerLine()
        {
            if (MyScSensorTag.FirstLogLine.HasValue)
                return eFDbContext.ScLoglines.Find(MyScSensorTag.FirstLogLine);
            return null;
        }

        /// <summary>
        /// Reads only the cached LatestLogLine id; it can lag behind newly stored lines until
        /// UpdateLastLoggerLineFromDB or GetLoggerlinesTimelyOrderedFromDBAndUpdateMax updates it.
        /// </summary>
        public ILoggerline GetLatestLoggerLine()
        {
            if (MyScSensorTag.LatestLogLine.HasValue)
                return eFDbContext.ScLoglines.Find(MyScSensorTag.LatestLogLine);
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
        /// Queries the earliest line by ReceivedTime, writes its id into FirstLogLine (or null when
        /// the tag has no lines) and saves; on a query error the cache is left as is and the base
        /// class records the error bit.
        /// </summary>
        public ILoggerline UpdateFirstLoggerlineFromDB(out bool exceptionInSql)
        {
            // The cast holds because GetFirstLoggerline reads from ScLoglines; a null result casts
            // to null without error.
            var ll = (ScLogline)GetFirstLoggerline(out exceptionInSql);
            if (!exceptionInSql)
            {
                if (ll != null)
                {
                    MyScSensorTag.FirstLogLine = ll.ProbeLogLineId;
                }
                else
                {
                    MyScSensorTag.FirstLogLine = null;
                }
                UpdateToDB();
            }
            else
            {
                SetAndStoreBitInDetectedSQLErrors(ModelLibrary.Interfaces.ErrorContants.ErrUpdateFirstLoggerlineFromDB);
            }
            return ll;
        }

        /// <summary>
        /// Same flow as UpdateFirstLoggerlineFromDB for the newest line: the cache is set to its
        /// id, or cleared when no lines exist, and saved only when the query succeeded.
        /// </summary>
        public ILoggerline UpdateLastLoggerLineFromDB(out bool exceptionInSql)
        {
            var ll = (ScLogline)GetLastLoggerline(out exceptionInSql);
            if (!exceptionInSql)
            {
                if (ll != null)
                    MyScSensorTag.LatestLogLine = ll.ProbeLogLineId;
                else
                    MyScSensorTag.LatestLogLine = null;
                UpdateToDB();
            }
            else
            {
                SetAndStoreBitInDetectedSQLErrors(ModelLibrary.Interfaces.ErrorContants.ErrUpdateLastLoggerLineFromDB);
            }
            return ll;

        }

        #endregion



        #region To DB

        /// <summary>
        /// Fetches the stored row by key, copies the wrapper's values onto it with Set, marks it
        /// modified and saves. When the row is missing, the error is logged and nothing is written,
        /// so the in-memory changes stay unsaved.
        /// </summary>
        protected override void HandleSensorTagDataUpdate()
        {
            // copy the data to the tag in DB
            var sensorTagFromDb = eFDbContext.ScSensorTags.Find(MyScSensorTag.ScSensorTagId);
            if (sensorTagFromDb != null)
            {
                sensorTagFromDb.Set(MyScSensorTag, false, false);
                eFDbContext.Modified(sensorTagFromDb);
                eFDbContext.SaveChanges();
            }
            else
            {
                string logStr = "ERROR: A SC sensor tag cannot be fetched from DB: '" + MyScSensorTag.ScSensorTagId.ToString() +
                    "', sn = '" + MyScSensorTag.SerialNo + "'";
                MWebLogger.Log(repository, DateTime.UtcNow, LogSeverity.Error, Helper.System, logStr);
            }
        }

        #region Sensortag Certificate handling

        /// <summary>
        /// Sc tags have no certificate, so this only writes a trace line to the console and stores
        /// nothing.
        /// </summary>
        protected override void HandleCertificateDataUpdate()
        {
            Console.WriteLine("HandleCertificateDataUpdate");
        }
        #endregion


        /// <summary>
        /// Decides whether the tag must be inserted. certificateIsNew is always reported false, as
        /// this type has no certificate.
        /// </summary>
        protected override void HandleNewSensorTagOrCertificate(out bool probeIsNew, out bool certificateIsNew)
        {
            probeIsNew = false;
            certificateIsNew = false;

            // the sensortag object must not be saved if it already has been before 
            try
            {
                // ScSensorTagId 0 marks a tag that has never been saved; it is added, saved and
                // reloaded so the generated key and any database defaults appear on the entity.
                if (MyScSensorTag.ScSensorTagId == 0)
                {
                    probeIsNew = true;
                    eFDbContext.ScSensorTags.Add(MyScSensorTag);
                    eFDbContext.SaveChanges();
                    eFDbContext.Reload(MyScSensorTag);
                }
                else
                {
                    // For a saved tag the wrapper switches to the context's instance with that key
                    // and reloads it, so afterwards MyScSensorTag holds the values stored in the
                    // database.
                    MyScSensorTag = eFDbContext.ScSensorTags.Find(MyScSensorTag.ScSensorTagId);
                    eFDbContext.Reload(MyScSensorTag);
                }
            }
            catch (DbEntityValidationException ex)
            {
                // Flattens every validation message of every failing entity into one string; two
                // messages A and B become "A; B", appended after the original exception message.
                var errorMessages = ex.EntityValidationErrors
                    .SelectMany(x => x.ValidationErrors)
                    .Select(x => x.ErrorMessage);

                var fullErrorMessage = string.Join("; ", errorMessages);
                var exceptionMessage = string.Concat(ex.Message, "SensorTag: The validation errors are: ", fullErrorMessage);
                throw new DbEntityValidationException(exceptionMessage, ex.EntityValidationErrors);
            }
        }



        private void AddCalculatedDataForIjSensorTag(CalculatedDataForIjSensorTag cal)
        {
            throw new NotImplementedException();
        }
        protected override void HandleCalculatedDataReference()
        {
        }

        /// <summary>
        /// Kept as the public entry point so every save of this wrapper goes through the base
        /// class's common update sequence.
        /// </summary>
        public override void UpdateToDB()
        {
            UpdateToDBCommon();
        }

        /// <summary>
        /// Re-resolves the tag by key through the context; unlike HandleNewSensorTagOrCertificate
        /// it does not call eFDbContext.Reload. Requires a loaded tag.
        /// </summary>
        public void Reload()
        {
            MyScSensorTag = eFDbContext.ScSensorTags.Find(MyScSensorTag.ScSensorTagId);
        }


        /// <summary>
        /// Deletes one logger line, marks the tag TRIGGERED and asks the message broker to process
        /// the tag's latest data again. customerId, userName and userID do not affect what is
        /// deleted.
        /// </summary>
        public void DeleteLoggerLine(IMsgBrokerStoredConfig msgBrokerStoredConfig, int loggerLineID, int customerId, string userName, Guid? userID)
        {

            // find the loggerline
            var loggerline = eFDbContext.ScLoglines.Find(loggerLineID);
            // delete the logger line in the DB
            eFDbContext.ScLoglines.Remove(loggerline);
            // The deletion is committed before the tag state changes and before the broker message
            // is sent, so whoever handles the message already sees the line gone.
            eFDbContext.SaveChanges();

            // initiate re-upload
            DataAndSensorBrokerMsg dataAndSensorBrokerMsg = new DataAndSensorBrokerMsg
            {
                MySensorTagType = SensorTagType.SC,
                TypeOfData = TypeOfDataInBrokerMsg.LatestWinData,
                SensorTagId = MyScSensorTag.ScSensorTagId
            };
            // The processing state is saved before the message is sent, so the tag is already
            // marked TRIGGERED when the message arrives.
            MyScSensorTag.MyProcessingState = SensorTagProcessingState.TRIGGERED;
            eFDbContext.Modified(MyScSensorTag);
            eFDbContext.SaveChanges();

            // A new sender is built on every call from the stored broker configuration; the queue
            // name comes from AzureBusQueueNameTr.
            MsgBrokerSender sender = new MsgBrokerSender(msgBrokerStoredConfig.MySelectedMessageBrokerTech, "TrRawData", msgBrokerStoredConfig.AzureBusQueueNameTr, msgBrokerStoredConfig.AzureBusConnectionString);
            // The message travels as a byte array produced by ObjectToByteHandler, so the receiver
            // must deserialize it as DataAndSensorBrokerMsg.
            byte[] msg = ObjectToByteHandler<DataAndSensorBrokerMsg>.ObjectToByteArray(dataAndSensorBrokerMsg);
            string messageTxt = string.Format("Selected Msg Broker sender forwards sensorTagType = '{0}' with sensor tag id = '{1}'", dataAndSensorBrokerMsg.MySensorTagType, dataAndSensorBrokerMsg.SensorTagId);
            string messagebokerErrMessage = sender.ForwardReceivedMsg(msg, messageTxt, "RawDataFileHandler", LogSeverity.Information);

            // A non-null return from ForwardReceivedMsg describes a failed send; it is only
            // logged, at Information severity, and the method still returns normally.
            if (messagebokerErrMessage != null)
                MWebLogger.Log(repository, DateTime.UtcNow, LogSeverity.Information, Helper.System, messagebokerErrMessage);
        }

        /// <summary>
        /// Looks the line up by its key only; it does not check that the line belongs to this tag.
        /// </summary>
        public ILoggerline GetLoggerLine(int loggerLineId)
        {
            return eFDbContext.ScLoglines.Find(loggerLineId);
        }


        public List<IntensivInfo> GetAllIntensivInfoFromLoggerlinesTimelyOrderedFromDBAsNoTracking(DateTime firstDateTime, DateTime lastDateTime, bool includeIntensiveMeasurement, out bool exceptionWasThrown)
        {
            throw new NotImplementedException();
        }



        #endregion

        #region logging functions

        /// <summary>
        /// Get the number of loggerlines that exits since first logline.
        /// </summary>
        /// <param name="noErrorOcurred">true if no problems were encountered when getting the loggerlines, false if error orcu</param>
        /// <returns>The number</returns>
        public int GetNbOfLoggerlines( out bool noErrorOcurred)
        {
            // The flag is always set true; a database error propagates as an exception instead of
            // clearing it. The count runs in the database against SensorTagId.
            noErrorOcurred = true;
            int count = eFDbContext.ScLoglines.Where(p => p.ProbeId == MyScSensorTag.SensorTagId).Count();
            return count;
        }

        /// <summary>
        /// Get the number of loggerlines that exits since dateTimeFromDate
        /// </summary>
        /// <param name="dateTimeFromDate">The DateTime on or after which loggerlines are counted</param>
        /// <returns>The number</returns>
        public int GetNbOfLoggerlines(DateTime dateTimeFromDate)
        {
            // The lower bound is inclusive, so a line received exactly at dateTimeFromDate is
            // counted.
            return eFDbContext.ScLoglines
                .Where(p => p.ProbeId == MyScSensorTag.SensorTagId && p.ReceivedTime >= dateTimeFromDate).Count();
        }

        /// <summary>
        /// Get the number of loggerlines that exits since fromDate
        /// </summary>
        /// <param name="nbOfDays">The number of days before the latest loggerline</param>
        /// <returns>The number</returns>
        public int GetNbOfLoggerlines(int nbOfDays)
        {
            // Returns 0 when no latest line is cached. Otherwise the window is anchored on that
            // line: with the latest line at T and nbOfDays 3, lines with ReceivedTime at or after
            // T minus 3 days are counted.
            int count = 0;
            DateTime dateTime;
            ILoggerline lastLogLine = GetLatestLoggerLine();
            if (lastLogLine != null)
            {
                dateTime = lastLogLine.ReceivedTime.AddDays(-nbOfDays);
                count = eFDbContext.ScLoglines
                    .Where(p => p.ProbeId == MyScSensorTag.ScSensorTagId && p.ReceivedTime >= dateTime).Count();
            }
            return count;
        }

        #endregion
        #region technology functions

        /// <summary>
        /// The ACD file is not downloadable for SC sensors
        /// </summary>
        /// <returns>false</returns>
        public bool DownloadOfAcdFileOptionIsRelevant()
        {
            return false;
        }
        /// <summary>
        /// The ACE file is downloadable for all SC sensors
        /// </summary>
        /// <returns>true</returns>
        public bool DownloadOfAceFileOptionIsRelevant()
        {
            return true;
        }

        /// <summary>
        /// Sc tags report no connected logger: the method returns false and the out values are
        /// placeholders, so callers must check the return value before using them.
        /// </summary>
        public bool DetailsForConnectedLogger(out int loggerId, out ConnectedModuletype connectedModuletype)
        {
            loggerId = 0;
            connectedModuletype = ConnectedModuletype.ICL;
            return false;
        }
        #endregion

        #region Calculations on sensor level

        /// <summary>
        /// Flags the tag for recalculation and saves at once; fileType is only stored when
        /// modifyFileType is true, and nothing happens when no tag is loaded.
        /// </summary>
        public void SetSensorTagMissToUpdateCalculatedData(FileTypeForRecalculation fileType, bool modifyFileType)
        {
            if (MyScSensorTag != null)
            {
                MyScSensorTag.MissToUpdateCalculatedData = true;
                if (modifyFileType)
                    MyScSensorTag.MyfileTypeForRecalculation = fileType;
                UpdateToDB();
            }
        }
        /// <summary>
        /// Clears the recalculation flag and saves; the stored file type is left untouched.
        /// </summary>
        public void SetSensorTagMiss_Not_ToUpdateCalculatedData()
        {
            if (MyScSensorTag != null)
            {
                MyScSensorTag.MissToUpdateCalculatedData = false;
                UpdateToDB();
            }
        }
        #endregion

        #region delete functions


        protected override void DelCalculatedDataForSensorTag(int calculatedDataForSensorTagId)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Deletes in dependency order: logger lines first, then calculated data through the base
        /// class, then the tag itself. Each step commits on its own, so if a later step throws,
        /// earlier deletions stay in the database and MyScSensorTag is still held.
        /// </summary>
        public void DeleteSensorTag()
        {
            try
            {
                // loggerlines
                IQueryable<ScLogline> listScLogline = eFDbContext.ScLoglines.Where(lcsline => lcsline.ProbeId == MyScSensorTag.SensorTagId);
                eFDbContext.ScLoglines.RemoveRange(listScLogline);
                eFDbContext.SaveChanges();
                // calculated data
                DeleteCalculatedDataEntryInDB();
                // sensorTag
                eFDbContext.ScSensorTags.Remove(eFDbContext.ScSensorTags.Find(MyScSensorTag.ScSensorTagId));
                eFDbContext.SaveChanges();
                // Cleared only after every step succeeded, so afterwards IsValid reports false and
                // the data methods must not be used.
                MyScSensorTag = null;
            }
            catch (Exception ex)
            {
                string logStr = "Delete a sensor sensor tag went wrong: " + ex.ToString();
                MWebLogger.Log(DateTime.UtcNow, LogSeverity.Error, Helper.System, logStr);
            }
        }
        #endregion

        #region certificateHandling

        public void UpdateCertificateObjectAndCreateEvtHistory(ISensorTagCertificate certificateObject, bool alsoUpdateWhenFixedValues)
        {
        }

        /// <summary>
        /// Returns another tag of the same customer with the same serial number, skipping the
        /// wrapped tag itself by comparing SensorTagId; null when there is none.
        /// </summary>
        public ISensorTag GetSensorTagWithSameSerialNb()
        {

            foreach (var sensorTag in eFDbContext.ScSensorTags.Where(sen => MyScSensorTag.SerialNo == sen.SerialNo && sen.CustomerId == MyScSensorTag.CustomerId))
            {
                if (sensorTag.SensorTagId != MyScSensorTag.SensorTagId)
                {
                    return sensorTag;
                }
            }
            return null;
        }

        #endregion

        /// <summary>
        /// Finds the customer's tag by serial number, or creates it under the not-defined tag, and
        /// makes it the wrapped tag.
        /// </summary>
        public ISensorTag FindOrAddSensor_And_UpdateCertificate(Customer myCustomer, string probeSerialnumber, object sensorTagObj, object certificateObj)
        {
            // A null or empty serial becomes Helper.NoName; any other value is trimmed, so "  123
            // " is looked up as "123" and a serial of only spaces becomes an empty string rather
            // than Helper.NoName.
            if (probeSerialnumber == null || (probeSerialnumber != null && probeSerialnumber.Length == 0))
            {
                probeSerialnumber = Helper.NoName;
            }
            else
            {
                probeSerialnumber = probeSerialnumber.Trim();
            }

            // find existing sensor tag
            var sensorTag = eFDbContext.ScSensorTags.Where(p => p.CustomerId == myCustomer.CustomerId && p.SerialNo == probeSerialnumber).FirstOrDefault();
            if (sensorTag == null)
            {
                // if no sensorTag was found, a new one is created
                ISensorTag playSensorTag;
                // sensorTagObj goes in as the setup object, so it must be a ScSensorTag or null,
                // or AddNewSensorToNotDefTag throws; the logger is passed as null.
                AddNewSensorToNotDefTag(out playSensorTag, myCustomer, probeSerialnumber, null, sensorTagObj, certificateObj);
                sensorTag = (ScSensorTag)playSensorTag;
                MyScSensorTag = sensorTag;
            }
            else
            {
                // the sensortag already exits, update the sensortag and the certificate
                MyScSensorTag = sensorTag;
                // The found tag is wrapped before the update so the update works on it.
                UpdateCertificateAndSensorDataForExistingSensor(sensorTagObj, certificateObj);

            }
            return MyScSensorTag;

        }

        public void UpdateCertificateAndSensorDataForExistingSensor(object newSensorTag, object newCertificate)
        {

        }
        /// <summary>
        /// store the loggerlines one by one, 
        /// </summary>
        /// <param name="loggerlines">List of loggerlines</param>
        /// <param name="dateTimeStart">datetime used for storing</param>
        /// <returns>An error message is not null, if ok it is null</returns>
        protected override string StoreAllDataOneByOne(List<ILoggerline> loggerlines, DateTime dateTimeStart)
        {
            // Stores the lines through a private context with automatic change detection off; the
            // wrapper's own context is restored at the end.
            string errMessage = null;
            var previousContext = eFDbContext;
            // The field is replaced, so AddOrUpdateLogLine, which uses the field, works on this
            // new context during the loop.
            eFDbContext = new EFDbContext();
            eFDbContext.DisableAutoDetect();
            int counter = 0;
            // Every element must be an ScLogline, otherwise Cast throws. The summary below reads
            // loglines[0], so the list must not be empty.
            List<Models.ScLogline> loglines = loggerlines.Cast<ScLogline>().ToList();
            foreach (Models.ScLogline logline in loglines)
            {
                counter++;
                if (counter % 5 == 0)
                {
                    // SaveChanges for each 5 objects
                    errMessage = AddOrUpdateLogLine(false, logline, true);
                    // New instance of DbContext
                    eFDbContext.Dispose();
                    eFDbContext = new EFDbContext();
                    eFDbContext.DisableAutoDetect();
                    if (errMessage != null)
                        break;
                    // The fresh context has nothing pending, so the next lines start a new batch
                    // of up to four unsaved adds.
                    continue;
                }
                errMessage = AddOrUpdateLogLine(false, logline, false);
                if (errMessage != null)
                    break;
            }

            // Saves the lines added since the last multiple of five; it also runs after a break,
            // so lines added before an error are still written.
            eFDbContext.SaveChanges();
            // Dispose context when finished
            if (errMessage != null)
                MWebLogger.Log(Repository.UniqueInstance, DateTime.UtcNow, LogSeverity.Error, "DatabaseHandler: ", errMessage);
            eFDbContext.Dispose();
            // Restores the wrapper's own context so later calls do not use the disposed one.
            eFDbContext = previousContext;
            TimeSpan timeSpan = DateTime.UtcNow - dateTimeStart;
            string msg = String.Format("Data stored using addRangeIsPossible == FALSE, Sc sensor id id = {0}, nb of lines: {1}, used time (sec) = {2}"
                , loglines[0].ProbeId, loglines.Count().ToString(), timeSpan.TotalSeconds.ToString());
            MWebLogger.Log(Repository.UniqueInstance, DateTime.UtcNow, LogSeverity.Information, Helper.System, msg);
            return errMessage;
        }

        /// <summary>
        /// store the loggerlines in one range, 
        /// </summary>
        /// <param name="loggerlines">List of loggerlines</param>
        /// <param name="dateTimeStart">datetime used for storing</param>
        /// <returns>true if ok, false if storing failed</returns>
        protected override bool StoreAllDataInRange(List<ILoggerline> loggerlines, DateTime dateTimeStart)
        {
            // Writes all lines with one AddRange and one SaveChanges on a separate context; on
            // failure it logs the exception and returns false instead of throwing.
            bool ok = true;
            List<Models.ScLogline> loglines = loggerlines.Cast<ScLogline>().ToList();
            try
            {
                // This local context hides the field, so the wrapper's own context and its tracked
                // entities are untouched.
                using (EFDbContext eFDbContext = new EFDbContext())
                {
                    eFDbContext.ScLoglines.AddRange(loglines);
                    eFDbContext.SaveChanges();
                }
                TimeSpan timeSpan = DateTime.UtcNow - dateTimeStart;
                // loglines[0] is read only after a successful save; an empty list makes it throw
                // inside the try, so the method then logs and returns false.
                string msg = String.Format("Data stored using addRangeIsPossible == TRUE, Re sensor id = {0}, nb of lines: {1}, used time (sec) = {2}"
                    , loglines[0].ProbeId, loglines.Count().ToString(), timeSpan.TotalSeconds.ToString());
                MWebLogger.Log(Repository.UniqueInstance, DateTime.UtcNow, LogSeverity.Information, Helper.System, msg);
            }
            catch (Exception ex)
            {
                string msg = "SERIOUS Error: Storing 'Range' failed, nb of data = " + loglines.Count().ToString() + ",  Exception: = " + ex?.ToString();
                MWebLogger.Log(Repository.UniqueInstance, DateTime.UtcNow, LogSeverity.Error, Helper.System, msg);

                ok = false;
            }
            return ok;
        }

        public string StoreLoggerlines(List<ILoggerline> loglines, bool mightContainMilliSeconds, out bool cannotBeProceeded)
        {
            // All checks and the choice of storage path are left to the base class's
            // StoreLoggerlinesCommon.
            return StoreLoggerlinesCommon(loglines, mightContainMilliSeconds, out cannotBeProceeded);

        }


        /// <summary>
        /// Add or update the loggerline of the SC sensorTag
        /// This method tries 5 times before an error is returned
        /// this function checks if the value exists before adding it. This is done to avoid UK-constraint errors, 
        /// when the algorithm concurrently detects an arriving loggerline which should be added if it has not been
        /// added by the other arriving loggerlines
        /// </summary>
        /// <param name="loggerline"></param>
        /// <param name="saveChgs"></param>
        /// <returns></returns>
        public string AddOrUpdateLogLine(bool mightContainMilliSeconds, ILoggerline loggerline, bool saveChgs)
        {

            // A line is identified by ReceivedTime and ProbeId. Each attempt looks that pair up
            // and either adds the line or copies it onto the stored row, inside a
            // TransactionScope. Update exceptions trigger another attempt, up to maxTimes; any
            // other exception ends the loop at once.
            string errMessage = null;
            ScLogline sockLogline = null;
            bool succes = false;
            int maxTimes = 5;
            int i = 0;
            for (; i < maxTimes; i++)
            {
                // The lookup is repeated on every attempt, so a row inserted by a concurrent
                // writer after a failed add is found and updated on the next attempt.
                sockLogline = eFDbContext.ScLoglines.Where(p => p.ReceivedTime == loggerline.ReceivedTime && p.ProbeId == loggerline.ProbeId).FirstOrDefault();

                // Without scope.Complete the scope rolls back whatever this attempt wrote when it
                // is disposed.
                using (var scope = new TransactionScope())
                {
                    try
                    {

                        if (sockLogline == null)
                        {
                            eFDbContext.ScLoglines.Add((ScLogline)loggerline);
                            // With saveChgs false the add only sits in the context and is written
                            // by a later SaveChanges, as StoreAllDataOneByOne relies on.
                            if (saveChgs)
                                eFDbContext.SaveChanges();
                        }
                        else
                        {
                            // Change detection is switched on so the values copied by Set are
                            // picked up, then switched off again after the save for the batched
                            // adds.
                            eFDbContext.EnableAutoDetect();
                            // Queried again after enabling detection so the row being changed is
                            // the context's tracked instance.
                            sockLogline = eFDbContext.ScLoglines.Where(p => p.ReceivedTime == loggerline.ReceivedTime && p.ProbeId == loggerline.ProbeId).FirstOrDefault();
                            sockLogline.Set(loggerline);
                            eFDbContext.Modified(sockLogline);
                            eFDbContext.SaveChanges();
                            eFDbContext.DisableAutoDetect();
                        }
                        scope.Complete();
                        succes = true;
                        break;
                    }
                    catch (Exception ex)
                    {
                        // Only these two exact types lead to a retry; a subclass of either falls
                        // into the branch below and ends the loop.
                        if ((ex.GetType() == typeof(UpdateException)) || ex.GetType() == typeof(DbUpdateException))
                        {
                            // A failed add is detached from the context so the next attempt or a
                            // later SaveChanges does not try to insert the same entity again.
                            if (sockLogline == null)
                                eFDbContext.ScLoglines.Remove((ScLogline)loggerline);
                        }
                        else
                        {
                            // This message is later replaced by the attempts message below, since
                            // succes is still false.
                            errMessage = "SERIOUS ERROR: COULD NOT STORE DATA: " + ex.ToString();
                            MWebLogger.Log(Repository.UniqueInstance, DateTime.UtcNow, LogSeverity.Error, Helper.System, errMessage);
                            break;
                        }

                    }
                }


            }

            // i counts failed attempts before the break: success on the first attempt leaves i at
            // 0 and logs nothing, success on the third gives i = 2, and five failures give i = 5.
            if (i > 0)
            {
                string logStr = "WARNING: Number of needed Retries (" + i.ToString() + "),  ";
                MWebLogger.Log(Repository.UniqueInstance, DateTime.UtcNow, LogSeverity.Error, Helper.System, logStr);
            }
            // Any earlier error text is replaced here, so callers always see the attempts message
            // when the line was not stored.
            if (!succes)
            {
                string logStr = "SERIOUS ERROR: save operations could not be done in: " + maxTimes.ToString() + " attempts";
                MWebLogger.Log(Repository.UniqueInstance, DateTime.UtcNow, LogSeverity.Error, Helper.System, logStr);
                Console.WriteLine("The operation could not be completed in " + maxTimes.ToString() + " tries.");
                errMessage = logStr;
            }

            return errMessage;
        }

        #region Handling of singel loggerline objects

        /// <summary>
        /// Gets all log lines associated with the sensor tag time ordered after received time
        /// The loggerlines will not be tracked by entity Framework. I.e. modifictions to the loggerlines will not be reflected in Db.
        /// </summary>
        /// <param name="includeIntensiveMeasurement">A flag function if detailed data also shall be included.</param>
        /// <param name="exceptionWasThrown">A flag that informs if any exception occured</param>
        /// <returns>A list containing all loggerlines sorted by loggerline of the sensortag</returns>
        protected override List<ILoggerline> GetAllLogLinesTimelyOrderedAsNoTracking(bool includeIntensiveMeasurement, out bool exceptionWasThrown)
        {
            // Filters by ScSensorTagId and returns an empty list, not null, when the tag has no
            // lines; null only comes back after an exception.
            exceptionWasThrown = false;
            try
            {
                return eFDbContext.ScLoglines
                    .Where(pll => pll.ProbeId == MyScSensorTag.ScSensorTagId)
                    .OrderBy(q => q.ReceivedTime)
                    .AsNoTracking()
                    .ToList<ILoggerline>();


            }
            catch (Exception ex)
            {
                exceptionWasThrown = true;
                string logStr = "Warning: Exception when requesting GetAllLogLinesTimelyOrdered using Sc sensor tag id: " +
                    MyScSensorTag.ScSensorTagId.ToString() + ": " + ex.ToString();
                MWebLogger.Log(DateTime.UtcNow, LogSeverity.Error, Helper.System, logStr);
                return null;
            }

        }

        /// <summary>
        /// Gets all log lines associated with the sensor tag time ordered after received time in the period 
        /// Loggerline.ReceivedTime >= firstDateTime && Loggerline.ReceivedTime<= lastDateTime.
        /// The loggerlines will not be tracked by entity Framework. I.e. modifictions to the loggerlines will not be reflected in Db.
        /// </summary>
        /// <param name="firstDateTime">A DateTime on or after which loggerlines will be selected</param>
        /// <param name="lastDateTime">A DateTime on or before which loggerlines will be selected</param>
        /// <param name="includeIntensiveMeasurement">A flag function if detailed data also shall be included.</param>
        /// <param name="exceptionWasThrown">A flag that informs if any exception occured</param>
        /// <returns>A list containing all loggerlines sorted by loggerline of the sensortag</returns>
        protected override List<ILoggerline> GetAllLogLinesTimelyOrderedAsNoTracking(bool additionalProbe, DateTime firstDateTime, DateTime lastDateTime, bool includeIntensiveMeasurement, out bool exceptionWasThrown)
        {
            // Both bounds are inclusive, and additionalProbe does not change the query.
            exceptionWasThrown = false;
            try
            {
                return eFDbContext.ScLoglines
                    .Where(pll => pll.ProbeId == MyScSensorTag.ScSensorTagId && pll.ReceivedTime >= firstDateTime && pll.ReceivedTime <= lastDateTime)
                    .OrderBy(q => q.ReceivedTime)
                    .AsNoTracking()
                    .ToList<ILoggerline>();
            }
            catch (Exception ex)
            {
                exceptionWasThrown = true;
                string logStr = "Warning: Exception when requesting GetAllLogLinesTimelyOrdered using sensor tag id : " +
                    MyScSensorTag.ScSensorTagId.ToString() + ": " + ex.ToString();
                MWebLogger.Log(Repository.UniqueInstance, DateTime.UtcNow, LogSeverity.Error, Helper.System, logStr);
                return null;
            }


        }

        /// <summary>
        /// Only sets the cached id in memory; it reaches the database with the next UpdateToDB.
        /// </summary>
        protected override void SetFirstLoggerlineReference(int loggerlineId)
        {
            MyScSensorTag.FirstLogLine = loggerlineId;
        }

        /// <summary>
        /// Like SetFirstLoggerlineReference, the value is not saved until UpdateToDB runs.
        /// </summary>
        protected override void SetLastLoggerlineReference(int loggerlineId)
        {
            MyScSensorTag.LatestLogLine = loggerlineId;
        }


        /// <summary>
        /// Get the first loggerline since begining of time
        /// </summary>
        /// <param name="exceptionWasThrown">A bool informing if a SQL exception was thrown.</param>
        /// <returns>The logger line</returns>
        protected override ILoggerline GetFirstLoggerline(out bool exceptionWasThrown)
        {

            // Queries the table directly and ignores the cached FirstLogLine id; an empty table
            // gives null with exceptionWasThrown false, which callers use to tell "no lines" from
            // "query failed".
            exceptionWasThrown = false;
            try
            {
                return eFDbContext.ScLoglines
                    .Where(p => p.ProbeId == MyScSensorTag.ScSensorTagId)
                    .OrderBy(p => p.ReceivedTime)
                    .FirstOrDefault();

            }
            catch (Exception ex)
            {
                string logStr = "Warning: Exception when requesting GetFirstProbelogLine using MyScSensorTag.ReSensorTagId: " +
                    MyScSensorTag.ScSensorTagId.ToString() + ": " + ex.ToString();
                MWebLogger.Log(repository, DateTime.UtcNow, LogSeverity.Error, Helper.System, logStr);
                exceptionWasThrown = true;
                return null;
            }
        }

        /// <summary>
        /// Get the last loggerline since begining of time
        /// </summary>
        /// <param name="exceptionWasThrown">A bool informing if a SQL exception was thrown.</param>
        /// <returns>The logger line</returns>
        protected override ILoggerline GetLastLoggerline(out bool exceptionWasThrown)
        {
            // Same as GetFirstLoggerline with descending order; if several lines share the newest
            // ReceivedTime, any one of them may be returned.
            exceptionWasThrown = false;
            try
            {
                return eFDbContext.ScLoglines
                    .Where(p => p.ProbeId == MyScSensorTag.ScSensorTagId)
                    .OrderByDescending(p => p.ReceivedTime)
                    .FirstOrDefault();

            }
            catch (Exception ex)
            {
                string logStr = "Warning: Exception when requesting 'GetLastProbelogLine' using MyScSensorTag.ReSensorTagId: " +
                    MyScSensorTag.ScSensorTagId.ToString() + ": " + ex.ToString();
                MWebLogger.Log(Repository.UniqueInstance, DateTime.UtcNow, LogSeverity.Error, Helper.System, logStr);
                exceptionWasThrown = true;
                return null;
            }
        }

        /// <summary>
        /// Check if any loggerlines eixsts in the period defined by the arguments.
        /// </summary>
        /// <param name="datetimeStart"></param>
        /// <param name="dateTimeEnd"></param>
        /// <returns></returns>
        protected override bool AnyDataInRange(DateTime datetimeStart, DateTime dateTimeEnd)
        {
            // Both bounds are inclusive; a single matching row is enough to return true.
            if (eFDbContext.ScLoglines
                .Where(p => p.ProbeId == MyScSensorTag.ScSensorTagId && p.ReceivedTime >= datetimeStart && p.ReceivedTime <= dateTimeEnd)
                .FirstOrDefault() != null)
                return true;
            return false;
        }
        #endregion

        #region copyacdToSeTag3W

        public void CopyLoggerInformationToSensorTag()
        {
        }
        #endregion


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

        public void AddBillEvent(string userName, BillEventType billEventType)
        {
            // Uses the cached first and latest line ids, so the bill's time span reflects the
            // cache, while the line count below is queried live.
            ILoggerline firstLogger = GetFirstLoggerLine();
            ILoggerline latestLogger = GetLatestLoggerLine();
            DateTime? firstReceivedTime = null;
            DateTime? latestReceivedTime = null;
            if (firstLogger != null)
                firstReceivedTime = firstLogger.ReceivedTime;
            if (latestLogger != null)
                latestReceivedTime = latestLogger.ReceivedTime;

            // Counts all lines of the tag in the database at the time of billing.
            int nbOfLoggerLines = GetNumberOfLoggerlines();
            // CustomerId.Value requires the tag to have a customer, otherwise it throws before
            // anything is saved.
            BillEvent billEvent = new BillEvent
            {
                CustomerId = MyScSensorTag.CustomerId.Value,
                LoginName = userName,
                TimeForEvent = DateTime.UtcNow,
                MyBillEventType = billEventType,
                MyTimeStamp = firstReceivedTime,
                SensorSerialNo = MyScSensorTag.SerialNo,
                WebApiSensortype = MyScSensorTag.MySensorTagType,
                MyTimeStamp2 = latestReceivedTime,
                NbOfLoglines = nbOfLoggerLines,
                NbOfLinesForPeriod = NbOfLoglinesForPeriod.NbOfRecords,
                NbOfLinesTime = DateTime.UtcNow
            };
            eFDbContext.BillEvents.Add(billEvent);

            // The bill event is saved immediately together with any other pending changes in the
            // shared context.
            eFDbContext.SaveChanges();
        }

        public int GetNumberOfLoggerlines()
        {

            // Counts against SensorTagId in the database; no lines gives 0.
            return eFDbContext.ScLoglines.Where(p => p.ProbeId == MyScSensorTag.SensorTagId).Count();
        }

        /// <summary>
        /// The customer's Sc sensor tags that still sit under the not-defined tag (the default
        /// tag of the default pipeline), ordered by serial number; empty when that tag does not
        /// exist.
        /// </summary>
        public List<ISensorTag> GetAllSensorsFromNotDefTag(int myCustomerId)
        {
            // The same default pipeline tag name is passed for both name arguments.
            Tag notDefTag = repository.GetTag(myCustomerId, Helper.DeFaultPipelineTag, Helper.DeFaultPipelineTag);
            if (notDefTag == null)
            {
                return new List<ISensorTag>();
            }
            int notDefTagId = notDefTag.TagId;
            // The query is run by ToList before the cast, and results are ordered by serial
            // number.
            return eFDbContext.ScSensorTags.Where(p => p.CustomerId == myCustomerId && p.TagId == notDefTagId).OrderBy(p => p.SerialNo).ToList().Cast<ISensorTag>().ToList();
        }
    }
}
