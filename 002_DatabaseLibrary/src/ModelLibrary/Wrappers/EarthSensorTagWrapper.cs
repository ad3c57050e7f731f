using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Transactions;
using CommonNetCode.MessageBroker;
using DatabaseLibrary.ModelLibrary.Interfaces;
using DatabaseLibrary.ModelLibrary.Wrappers;
using DatabaseLibrary.Repositories;
using ModelLibrary.DataClasses;
using ModelLibrary.Helpers;
using ModelLibrary.Interfaces;
using ModelLibrary.Models;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.Validation;
using DatabaseLibrary.ModelLibrary;

namespace ModelLibrary.Wrappers
{
    // Handles all database operations for an earth resistance sensor
    public partial class EarthSensorTagWrapper : SensorTagWrapperCommon, ISensorTagWrapper, ISensorTagAccessAndMaintenance, ISensorTagLoggerlineAccess
    {
        // public fields -----------------
        public ErSensorTag MyErSensorTag { get; private set; }
        /// <summary>
        /// Fixed label for this sensor type; the same text is returned on every read.
        /// </summary>
        public string MWebConstant { get { return "ER - Earth Resistance"; } } 

        #region Constructors

        /// <summary>
        /// Loads the customer's tag with this serial number. A null SerialNo skips the lookup, and
        /// a lookup with no match also leaves MyErSensorTag null, so IsValid then returns false. If
        /// several rows match, FirstOrDefault keeps whichever the database returns first.
        /// </summary>
        public EarthSensorTagWrapper(IEFDbContext eFDbContext, IRepository repository, int customerId, string SerialNo)
        {
            this.eFDbContext = eFDbContext;
            this.repository = repository;

            if (SerialNo == null)
            {
                return;
            }

            MyErSensorTag = eFDbContext.ErSensorTags.Where(p => p.CustomerId == customerId && p.SerialNo == SerialNo).FirstOrDefault();
        }
        
        /// <summary>
        /// Takes the given tag object as it is, without any database access, so it may be detached
        /// from this context or even null.
        /// </summary>
        public EarthSensorTagWrapper(IEFDbContext eFDbContext, IRepository repository, ErSensorTag ijSensorTag)
        {
            this.eFDbContext = eFDbContext;
            this.repository = repository;
            MyErSensorTag = ijSensorTag;
        }

        /// <summary>
        /// Looks the tag up by primary key with Find, which returns the instance the context
        /// already tracks if there is one. Unlike the serial-number constructor, an unknown id
        /// throws here instead of leaving MyErSensorTag null.
        /// </summary>
        public EarthSensorTagWrapper(IEFDbContext eFDbContext, IRepository repository, int ijSensorTagId)
        {
            this.eFDbContext = eFDbContext;
            this.repository = repository;

            MyErSensorTag = eFDbContext.ErSensorTags.Find(ijSensorTagId);
            if (MyErSensorTag == null)
            {
                // Must not happen
                throw new Exception("Sensor tag cannot be found: ReSensorTags = '" + ijSensorTagId.ToString() + "'");
            }
        }

        #endregion

        #region Properties
        /// <summary>
        /// Hands the wrapped entity to the base class, which works only through this interface.
        /// </summary>
        public override ISensorTag SensorTag { get { return MyErSensorTag; } }

        /// <summary>
        /// Reads null when no tag is loaded; the setter discards any value, so the customer can
        /// only be changed on MyErSensorTag itself.
        /// </summary>
        public int? CustomerId { get => MyErSensorTag?.CustomerId; set { } }

        /// <summary>
        /// Earth resistance sensors are reported as having no intensive measurements.
        /// </summary>
        public bool DoesTheSensorHaveIntensMeas => false;

        /// <summary>
        /// This sensor type has no certificate: reads give null and writes are ignored.
        /// </summary>
        public override ISensorTagCertificate CertificateObject { get => null; set { } }

        /// <summary>
        /// Each read builds a new EarthAndCertificate around the current tag. The private setter
        /// pulls SensorTag out of the given object and casts it, which throws InvalidCastException
        /// for anything other than an ErSensorTag.
        /// </summary>
        public ISensorTagAndCertificate SensorTagWrapperObjects { get => new SensorTagAndCertificate.EarthAndCertificate(MyErSensorTag); private set { MyErSensorTag = (ErSensorTag)value.SensorTag; } }

        #endregion

        #region public methods

        /// <summary>
        /// True once a tag has been loaded or assigned; false after a failed or skipped
        /// serial-number lookup and after a successful DeleteSensorTag.
        /// </summary>
        public bool IsValid()
        {
            if (MyErSensorTag != null)
            {
                return true;
            }

            return false;
        }

        public void AddCalculatedDataForSensor(ICalculatedDataWrapper cal)
        {
            // Not supported
        }


        /// <summary>
        /// Creates and saves a new tag under the customer's not-defined tag. It starts from the
        /// default tag, or from newSensorSetupData1 when that is an ErSensorTag; any other non-null
        /// type throws. Serial number, tag id and customer id are overwritten afterwards, so those
        /// fields of a setup object are never kept. logger and newSensorSetupData2 are not read.
        /// The saved tag becomes MyErSensorTag and is also returned through sensorTag.
        /// </summary>
        public void AddNewSensorToNotDefTag(out ISensorTag sensorTag, Customer myCustomer, string serialNo, ILoggerModule logger, object newSensorSetupData1, object newSensorSetupData2)
        {
            // Resolved first so that the not-defined tag exists, and has an id, before the sensor
            // is attached to it.
            int NotdefTagId = TagWrapper.GiveMeNotdefTagIdAndCreateIfNotDef(repository, myCustomer);

            MyErSensorTag = ErSensorTag.GetDefaultSensorTag();

            if (newSensorSetupData1 != null)
            {
                if (newSensorSetupData1 is ErSensorTag)
                {
                    MyErSensorTag = (ErSensorTag)newSensorSetupData1;
                }
                else
                {
                    throw new Exception("AddNewSensorToNotDefTag: unkwown newSensorSetupData" + newSensorSetupData1.GetType().ToString());
                }
            }

            MyErSensorTag.SerialNo = serialNo;
            MyErSensorTag.TagId = NotdefTagId;
            MyErSensorTag.CustomerId = myCustomer.CustomerId;

            // Persisted through the base class's common update path before the tag is handed out.
            UpdateToDB();
            sensorTag = MyErSensorTag;
        }


        /// <summary>
        /// Tracked query of every line whose ProbeId equals the tag's SensorTagId, oldest
        /// ReceivedTime first. Query errors are logged, flagged through exceptionWasThrown and give
        /// a null result.
        /// </summary>
        private List<ILoggerline> GetAllLogLinesTimelyOrdered(out bool exceptionWasThrown)
        {
            exceptionWasThrown = false;

            try
            {
                IEnumerable<ErLogline> logLinesObj = eFDbContext.ErLoglines.Where(pll => pll.ProbeId == MyErSensorTag.SensorTagId).OrderBy(pll => pll.ReceivedTime);

                if (logLinesObj != null)
                {
                    return new List<ILoggerline>(logLinesObj.ToList());
                }
                return null;
            }
            catch (Exception e)
            {
                exceptionWasThrown = true;
                string s = "Warning: Exception when requesting GetAllLogLinesTimelyOrdered using  Er sensor tag Id: " + MyErSensorTag.ErSensorTagId + ": " + e.ToString();
                MWebLogger.Log(DateTime.UtcNow, LogSeverity.Error, Helper.System, s);
                return null;
            }
        }

        /// <summary>
        /// Returns the base-class query result starting nbOfDays before the stored latest line. For
        /// example, a latest line received at noon on day 30 with nbOfDays 7 starts the window at
        /// noon on day 23. Without a stored latest reference, nothing is queried and null is
        /// returned.
        /// </summary>
        public List<ILoggerline> GetLoggerlinesTimelyOrderedFromDBAndUpdateMax(int nbOfDays, out bool exceptionInSql)
        {
            List<ILoggerline> list= null;

            ILoggerline latestLogldLogLine = GetLatestLoggerLine();
            exceptionInSql = false;
            if (latestLogldLogLine != null)
            {
                list = GetAllLoggerlinesTimelyOrderedFromDB(latestLogldLogLine.ReceivedTime.AddDays(-nbOfDays), true, out exceptionInSql);

                // Only a successful, non-empty result moves LatestLogLine to the id of its last
                // element and saves the tag; on an error or an empty list the old reference stays.
                if (!exceptionInSql && list != null && list.Count > 0)
                {
                    MyErSensorTag.LatestLogLine = list[list.Count - 1].ProbeLogLineId;
                    UpdateToDB();
                }
            }
            return list;
        }

        /// <summary>
        /// Takes the nbOfLoggerLines newest lines by ReceivedTime without change tracking, then
        /// reverses them so the result runs from oldest to newest. For example, lines t1 to t5 with
        /// 3 requested come back as t3, t4, t5. Any exception sets exceptionInSql and gives null,
        /// without a log entry.
        /// </summary>
        public List<ILoggerline> GetLastestLoggerlinesTimelyOrderedFromDBAsNoTracking(int nbOfLoggerLines, bool includeIntensiveMeasurement, out bool exceptionInSql)
        {
            exceptionInSql = false;

            try
            {
                List<ErLogline> list = eFDbContext.ErLoglines.AsNoTracking().Where(pll => pll.ProbeId == MyErSensorTag.ErSensorTagId).OrderByDescending(q => q.ReceivedTime).Take(nbOfLoggerLines).ToList();

                // Now reverse the list:
                list.Reverse();

                return list.Cast<ILoggerline>().ToList();
            }
            catch (Exception)
            {
                //An exception occurred
                exceptionInSql = true;
            }
            return null;
        }

        /// <summary>
        /// Throws NotImplementedException, as do the following members for listing tags, time
        /// plots, tag creation and the calculated-data getters.
        /// </summary>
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
            throw new NotImplementedException();
        }

        private void GetCalculatedDataFromDb(out CalculatedDataForIjSensorTag c0, out CalculatedDataForIjSensorTag c7, out CalculatedDataForIjSensorTag c30, out CalculatedDataForIjSensorTag cAll, out CalculatedDataForIjSensorTag cAlarm, out CalculatedDataForIjSensorTag cSetAlarm, out ISensorAlarm probeAlarm)
        {
            throw new NotImplementedException();
        }

        public void GetCalculatedDataForIj(out CalculatedDataForIjSensorTag c0, out CalculatedDataForIjSensorTag c7, out CalculatedDataForIjSensorTag c30, out CalculatedDataForIjSensorTag cAll, out CalculatedDataForIjSensorTag cAlarm, out CalculatedDataForIjSensorTag cSetAlarm, out ISensorAlarm probeAlarm)
        {
            throw new NotImplementedException();
        }

        public void GetCalculatedDataForSensor(out ICalculatedDataWrapper c0, out ICalculatedDataWrapper c7, out ICalculatedDataWrapper c30, out ICalculatedDataWrapper cAll, out ICalculatedDataWrapper cAlarm, out ICalculatedDataWrapper cSetAlarm, out ISensorAlarm probeAlarm)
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
        /// Resolves the stored FirstLogLine id with Find. It returns null when no reference is
        /// stored, and also when the referenced line no longer exists.
        /// </summary>
        public ILoggerline GetFirstLoggerLine()
        {
            if (MyErSensorTag.FirstLogLine != null)
            {
                return eFDbContext.ErLoglines.Find(MyErSensorTag.FirstLogLine);
            }
            return null;
        }

        /// <summary>
        /// Resolves the stored LatestLogLine id the same way.
        /// GetLoggerlinesTimelyOrderedFromDBAndUpdateMax, GetNbOfLoggerlines(int) and AddBillEvent
        /// use it as their end anchor.
        /// </summary>
        public ILoggerline GetLatestLoggerLine()
        {
            if (MyErSensorTag.LatestLogLine != null)
            {
                return eFDbContext.ErLoglines.Find(MyErSensorTag.LatestLogLine);
            }
            return null;
        }

        /// <summary>
        /// No alarm is kept for this type: this always returns null, and StoreProbeAlarmId1
        /// discards its argument.
        /// </summary>
        public ISensorAlarm GetProbeAlarmId1()
        {
            return null;
        }

        public void StoreProbeAlarmId1(ISensorAlarm pa)
        {
            //dummy
        }

        /// <summary>
        /// Re-derives FirstLogLine from the table instead of the stored reference. The earliest
        /// line by ReceivedTime is fetched, and its id, or null when the tag has no lines, is
        /// stored and saved. On a query error the reference stays as it was, the
        /// ErrUpdateFirstLoggerlineFromDB bit is recorded, and null is returned.
        /// </summary>
        public ILoggerline UpdateFirstLoggerlineFromDB(out bool exceptionInSql)
        {
            ILoggerline lineObj = GetFirstLoggerline(out exceptionInSql);

            if (!exceptionInSql)
            {
                if (lineObj != null)
                {
                    MyErSensorTag.FirstLogLine = lineObj.ProbeLogLineId;
                }
                else
                {
                    MyErSensorTag.FirstLogLine = null;
                }
                UpdateToDB();
            }
            else
            {
                SetAndStoreBitInDetectedSQLErrors(ErrorContants.ErrUpdateFirstLoggerlineFromDB);
            }
            return lineObj;
        }

        /// <summary>
        /// Mirror of UpdateFirstLoggerlineFromDB for LatestLogLine. It uses the newest line by
        /// ReceivedTime, and on error it records ErrUpdateLastLoggerLineFromDB.
        /// </summary>
        public ILoggerline UpdateLastLoggerLineFromDB(out bool exceptionInSql)
        {
            ILoggerline lineObj = GetLastLoggerline(out exceptionInSql);

            if (!exceptionInSql)
            {
                if (lineObj != null)
                {
                    MyErSensorTag.LatestLogLine = lineObj.ProbeLogLineId;
                }
                else
                {
                    MyErSensorTag.LatestLogLine = null;
                }
                UpdateToDB();
            }
            else
            {
                SetAndStoreBitInDetectedSQLErrors(ErrorContants.ErrUpdateLastLoggerLineFromDB);
            }
            return lineObj;
        }

        /// <summary>
        /// Copies the wrapper's tag onto the row the context holds for the same id, via
        /// ErSensorTag.Set, then saves. If Find returns the tracked instance, that can be
        /// MyErSensorTag itself. When the row is gone, nothing is saved and an error is logged.
        /// </summary>
        protected override void HandleSensorTagDataUpdate()
        {
            int sensorTagId = MyErSensorTag.ErSensorTagId;
            var item = eFDbContext.ErSensorTags.Find(sensorTagId);

            if (item != null)
            {
                item.Set(MyErSensorTag, false, false);
                eFDbContext.SaveChanges();
            }
            else
            {
                string s = "ERROR: A ER sensor tag cannot be fetched from DB: '" + MyErSensorTag.ErSensorTagId.ToString() +
                   "', sn = '" + MyErSensorTag.SerialNo + "'";
                MWebLogger.Log(repository, DateTime.UtcNow, LogSeverity.Error, Helper.System, s);
            }
        }

        /// <summary>
        /// Only writes a trace line to the console; nothing is stored.
        /// </summary>
        protected override void HandleCertificateDataUpdate()
        {
            // not supported
            Console.WriteLine("HandleCertificateDataUpdate");
        }

        /// <summary>
        /// A tag whose ErSensorTagId is still 0 has never been saved: it is added, saved and
        /// reloaded so that values the database generated, such as the id, appear on MyErSensorTag,
        /// and probeIsNew is set. An existing tag is swapped for the context's instance with that
        /// id and reloaded through the context. certificateIsNew always stays false because this
        /// type has no certificates.
        /// </summary>
        protected override void HandleNewSensorTagOrCertificate(out bool probeIsNew, out bool certificateIsNew)
        {
            // It must not happen except the fw is updated with handling of MyErSensorTag at UpdateCertificateObject
            probeIsNew = false;
            certificateIsNew = false;

            try
            {
                if (MyErSensorTag.ErSensorTagId == 0)
                {
                    probeIsNew = true;
                    eFDbContext.ErSensorTags.Add(MyErSensorTag);
                    eFDbContext.SaveChanges();
                    eFDbContext.Reload(MyErSensorTag);
                }
                else
                {
                    MyErSensorTag = eFDbContext.ErSensorTags.Find(MyErSensorTag.ErSensorTagId);
                    eFDbContext.Reload(MyErSensorTag);
                }
            }
            catch (DbEntityValidationException e)
            {
                // Validation failures are rethrown with every property error message joined by ";
                // " after the original message, keeping the entity error list. Other exceptions
                // pass through unchanged.
                var errorMessages = e.EntityValidationErrors.SelectMany(x => x.ValidationErrors).Select(x => x.ErrorMessage);

                // Join the list to a single string.
                var fullErrorMessage = string.Join("; ", errorMessages);

                // Combine the original exception message with the new one.
                throw new DbEntityValidationException(e.Message + "SensorTag: The validation errors are: " + fullErrorMessage, e.EntityValidationErrors);
            }

        }

        private void AddCalculatedDataForIjSensorTag(CalculatedDataForIjSensorTag cal)
        {
            throw new NotImplementedException();
        }

        protected override void HandleCalculatedDataReference()
        {
            // Not supported
        }

        /// <summary>
        /// Single save point for the tag. AddNewSensorToNotDefTag, the Update...FromDB methods and
        /// the recalculation flag setters all persist through it.
        /// </summary>
        public override void UpdateToDB()
        {
            UpdateToDBCommon();
        }

        /// <summary>
        /// Re-fetches the tag with Find. When the context already tracks the row, Find returns that
        /// instance without re-reading its values from the database. The result is null if the row
        /// was deleted.
        /// </summary>
        public void Reload()
        {
            MyErSensorTag = eFDbContext.ErSensorTags.Find(MyErSensorTag.ErSensorTagId);
        }

        /// <summary>
        /// Removes one line by id, marks the tag as Updating and queues a RawDataUpdate message
        /// naming this tag. customerId, userName and userID are not read. An unknown id makes Find
        /// return null, and Remove then throws before anything is saved.
        /// </summary>
        public void DeleteLoggerLine(IMsgBrokerStoredConfig msgBrokerStoredConfig, int loggerLineID, int customerId, string userName, Guid? userID)
        {
            ErLogline dataObj = eFDbContext.ErLoglines.Find(loggerLineID);
            eFDbContext.ErLoglines.Remove(dataObj);
            eFDbContext.SaveChanges();

            // update raw data
            SensorTagType myEnumSensorTagType = SensorTagType.EarthResistance;
            DataAndSensorBrokerMsg dataAndSensorBrokerMsg = new DataAndSensorBrokerMsg()
            {
                MySensorTagType = myEnumSensorTagType,
                TypeOfData = TypeOfDataInBrokerMsg.RawDataUpdate,
                SensorTagId = MyErSensorTag.ErSensorTagId
            };

            // The Updating state is saved before the message is built and sent, so a failure while
            // sending still leaves the tag stored as Updating.
            MyErSensorTag.MyProcessingState = SensorTagProcessingState.Updating;
            eFDbContext.Modified(MyErSensorTag);
            eFDbContext.SaveChanges();

            // A new sender is built on every call from the stored broker settings, with the fixed
            // sender name "TrRawData".
            MsgBrokerSender msgBrokerSender = new MsgBrokerSender(msgBrokerStoredConfig.MySelectedMessageBrokerTech, "TrRawData", msgBrokerStoredConfig.AzureBusQueueNameTr, msgBrokerStoredConfig.AzureBusConnectionString);

            byte[] mybyteArray = ObjectToByteHandler<DataAndSensorBrokerMsg>.ObjectToByteArray(dataAndSensorBrokerMsg);

            string objectDescriptionForErrorMessageIfItOccurs = "Selected Msg Broker sender forwards sensorTagType = '" + dataAndSensorBrokerMsg.MySensorTagType.ToString() + "' with sensor tag id = '" + dataAndSensorBrokerMsg.SensorTagId + "'";
            // A non-null return text is written to the log at Info level; null leads to no log
            // entry.
            string msgWasForwarded = msgBrokerSender.ForwardReceivedMsg(mybyteArray, objectDescriptionForErrorMessageIfItOccurs, "RawDataFileHandler", LogSeverity.Info);
            if (msgWasForwarded != null)
            {
                MWebLogger.Log(repository, DateTime.UtcNow, LogSeverity.Info, Helper.System, msgWasForwarded);
            }
        }

        /// <summary>
        /// Plain lookup by primary key. The line is not checked against this tag, and null comes
        /// back when no line has that id.
        /// </summary>
        public ILoggerline GetLoggerLine(int loggerLineId)
        {
            return eFDbContext.ErLoglines.Find(loggerLineId);
        }


        public List<IntensivInfo> GetAllIntensivInfoFromLoggerlinesTimelyOrderedFromDBAsNoTracking(DateTime firstDateTime,DateTime lastDateTime, bool includeIntensiveMeasurement, out bool exceptionWasThrown)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Counts lines whose ProbeId equals SensorTagId. noErrorOcurred is always true, because a
        /// query exception is not caught here and propagates to the caller.
        /// </summary>
        public int GetNbOfLoggerlines(out bool noErrorOcurred)
        {
            noErrorOcurred = true;
            return eFDbContext.ErLoglines.Where(p => p.ProbeId ==  MyErSensorTag.SensorTagId).Count();
        }

        /// <summary>
        /// Counts this tag's lines from dateTimeFromDate on, that moment included, with no upper
        /// bound.
        /// </summary>
        public int GetNbOfLoggerlines(DateTime dateTimeFromDate)
        {
            return eFDbContext.ErLoglines.Where(p => p.ProbeId == MyErSensorTag.SensorTagId && p.ReceivedTime >= dateTimeFromDate).Count();
        }

        /// <summary>
        /// Counts lines from nbOfDays before the stored latest line onward, matched on
        /// ErSensorTagId. For example, a latest line at noon on day 30 with nbOfDays 2 counts every
        /// line from noon on day 28, including any after the latest reference. The result is 0 when
        /// no latest line is stored.
        /// </summary>
        public int GetNbOfLoggerlines(int nbOfDays)
        {
            DateTime dateTimeFromDate;
            int nb = 0;

            ILoggerline loglineObj = GetLatestLoggerLine();
            if (loglineObj != null)
            {
                dateTimeFromDate = loglineObj.ReceivedTime.AddDays(-nbOfDays);
                nb = eFDbContext.ErLoglines.Where(p => p.ProbeId == MyErSensorTag.ErSensorTagId && p.ReceivedTime >= dateTimeFromDate).Count();
            }
            return nb;
        }

        /// <summary>
        /// Fixed answers for this type: the Acd download option is never offered, while the Ace
        /// option below always is.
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
        /// Flags the tag for recalculation and saves it; the file type is replaced only when
        /// modifyFileType is true. Without a loaded tag it does nothing.
        /// </summary>
        public void SetSensorTagMissToUpdateCalculatedData(FileTypeForRecalculation fileType, bool modifyFileType)
        {
            if (MyErSensorTag != null)
            {
                MyErSensorTag.MissToUpdateCalculatedData = true;
                if (modifyFileType)
                {
                    MyErSensorTag.MyfileTypeForRecalculation = fileType;
                }
                UpdateToDB();
            }

        }

        /// <summary>
        /// Clears the recalculation flag and saves; without a loaded tag it does nothing.
        /// </summary>
        public void SetSensorTagMiss_Not_ToUpdateCalculatedData()
        {
            if (MyErSensorTag != null)
            {
                MyErSensorTag.MissToUpdateCalculatedData = false;
                UpdateToDB();
            }
        }

        protected override void DelCalculatedDataForSensorTag(int calculatedDataForSensorTagId)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Deletes in three separate saves: first every line whose ProbeId equals SensorTagId, then
        /// the calculated-data entry through the base class, then the tag row. After that
        /// MyErSensorTag is null. Any exception is logged and swallowed, and deletions already
        /// saved stay in effect while MyErSensorTag keeps its value.
        /// </summary>
        public void DeleteSensorTag()
        {
            try
            {
                IQueryable<ErLogline> logLines = eFDbContext.ErLoglines.Where(lcsline => lcsline.ProbeId == MyErSensorTag.SensorTagId);
                eFDbContext.ErLoglines.RemoveRange(logLines);
                eFDbContext.SaveChanges();

                DeleteCalculatedDataEntryInDB();

                // Delete the total incl the sensor itself
                eFDbContext.ErSensorTags.Remove(eFDbContext.ErSensorTags.Find(MyErSensorTag.ErSensorTagId));
                eFDbContext.SaveChanges();
                MyErSensorTag = null;
            }
            catch (Exception e)
            {
                string s = "Delete a sensor sensor tag went wrong: " + e.ToString();
                MWebLogger.Log(DateTime.UtcNow, LogSeverity.Error, Helper.System, s);
            }
        }


        public void UpdateCertificateObjectAndCreateEvtHistory(ISensorTagCertificate certificateObject, bool alsoUpdateWhenFixedValues)
        {
            // Not supported
        }


        /// <summary>
        /// Finds another tag of the same customer with the same serial number by streaming the
        /// matching rows and skipping the one whose SensorTagId equals this tag's. It returns the
        /// first such row or null, and the enumerator is disposed on either exit.
        /// </summary>
        public ISensorTag GetSensorTagWithSameSerialNb()
        {
            using (IEnumerator<ErSensorTag> objEnum = eFDbContext.ErSensorTags.Where(sen => this.MyErSensorTag.SerialNo == sen.SerialNo && sen.CustomerId == this.MyErSensorTag.CustomerId).GetEnumerator())
            {
                while (objEnum.MoveNext())
                {
                    // We need to return another sensor tag than our has
                    if (objEnum.Current.SensorTagId != this.MyErSensorTag.SensorTagId)
                    {
                        return objEnum.Current;
                    }
                }
            }
            // Don't find another sensor.
            return null;
        }

        /// <summary>
        /// Normalizes the serial number: null or empty becomes Helper.NoName, and anything else is
        /// trimmed, so "  " ends up as an empty string rather than NoName. The customer's tag with
        /// that serial number is then looked up. An unknown serial number creates a new tag under
        /// the not-defined tag with sensorTagObj as its setup data, so sensorTagObj must be null or
        /// an ErSensorTag. A known one becomes MyErSensorTag, and the update hook is called, which
        /// does nothing for this type.
        /// </summary>
        public ISensorTag FindOrAddSensor_And_UpdateCertificate(Customer myCustomer, string probeSerialnumber, object sensorTagObj, object certificateObj)
        {
            if ((probeSerialnumber == null) || (probeSerialnumber != null && probeSerialnumber.Length == 0))
            {
                probeSerialnumber = Helper.NoName;
            }
            else
            {
                probeSerialnumber = probeSerialnumber.Trim();
            }

            // Probe serial no is added to the other identifiers, since KeyLoggers can have more probes.
            ErSensorTag ErSensorTag = eFDbContext.ErSensorTags.Where(p =>
                    p.CustomerId == myCustomer.CustomerId && p.SerialNo == probeSerialnumber
                    ).FirstOrDefault();

            if (ErSensorTag == null)
            {
                // New we have to add both sensor tag and certificate
                AddNewSensorToNotDefTag(out ISensorTag sensorTag, myCustomer, probeSerialnumber, null, sensorTagObj, certificateObj);
                // The cast holds because AddNewSensorToNotDefTag only ever hands out the
                // ErSensorTag it saved.
                ErSensorTag = (ErSensorTag)sensorTag;
                MyErSensorTag = ErSensorTag;
            }
            else
            {
                // We have an existing sensor. We can't update some of the fields, since that are predefined values.
                MyErSensorTag = ErSensorTag;

                // Update certificate and sensor data for existing senor:
                UpdateCertificateAndSensorDataForExistingSensor(sensorTagObj, certificateObj);
            }
            return MyErSensorTag;
        }


        public void UpdateCertificateAndSensorDataForExistingSensor(object newSensorTag, object newCertificate)
        {
            // Not supported
        }

        protected override string StoreAllDataOneByOne(List<ILoggerline> loggerlines, DateTime dateTimeStart)
        {
            string result = null;

            // Create a new dbContext for each 5 lines; the previous one is put back at the end
            var previousContext = eFDbContext;
            eFDbContext = new EFDbContext();
            eFDbContext.DisableAutoDetect();
            int index = 0;

            // Every element must be an ErLogline, or the Cast throws while the temporary context
            // is still in place.
            foreach (ErLogline element in loggerlines.Cast<ErLogline>().ToList())
            {
                index = index + 1;
                // Do save after every 5th record inserted

                if (index % 5 == 0)
                {
                    result = AddOrUpdateLogLine(false, element, true);
                    eFDbContext.Dispose();
                    eFDbContext = new EFDbContext();
                    eFDbContext.DisableAutoDetect();

                    if (result != null)
                    {
                        break;
                    }
                }
                else
                {
                    result = AddOrUpdateLogLine(false, element, false);
                    if (result != null)
                    {
                        break;
                    }
                }
            }
            // Save the last once more in order to get the last records stored
            eFDbContext.SaveChanges();

            if (result != null)
            {
                MWebLogger.Log(Repository.UniqueInstance, DateTime.UtcNow, LogSeverity.Error, "DatabaseHandler: ", result);
            }

            // The temporary context is disposed before the one saved at the start is restored.
            eFDbContext.Dispose();
            eFDbContext = previousContext;

            // The elapsed time counts from dateTimeStart, which the caller supplies, so it can
            // include work done before this method.
            TimeSpan usedTime = DateTime.UtcNow - dateTimeStart;
            string s = "Data stored using addRangeIsPossible == FALSE, Er sensor id id = " + loggerlines[0].ProbeId.ToString() + ", nb of lines: " + loggerlines.Count().ToString() + ", used time (sec) = " + usedTime.TotalSeconds.ToString();
            MWebLogger.Log(Repository.UniqueInstance, DateTime.UtcNow, LogSeverity.Info, Helper.System, s);

            return result;
        }

        /// <summary>
        /// Inserts all lines with one AddRange and one SaveChanges in a context declared locally,
        /// which shadows the wrapper's eFDbContext and leaves it untouched. SaveChanges writes the
        /// batch in one transaction, so a failure stores none of it; the exception is logged and
        /// false is returned. The Cast runs before the try, so a non-ErLogline element throws to
        /// the caller instead.
        /// </summary>
        protected override bool StoreAllDataInRange(List<ILoggerline> loggerlines, DateTime dateTimeStart)
        {
            bool success = true;
            List<ErLogline> list = loggerlines.Cast<ErLogline>().ToList();

            try
            {
                // Create a new
                using (EFDbContext eFDbContext = new EFDbContext())
                {
                    eFDbContext.ErLoglines.AddRange(list);
                    eFDbContext.SaveChanges();
                }
                // Compure the used time
                TimeSpan usedTime = DateTime.UtcNow - dateTimeStart;

                // Make a logger note
                string s20 = "Data stored using addRangeIsPossible == TRUE, Re sensor id = " + list[0].ProbeId.ToString() + ", nb of lines: " + list.Count().ToString() + ", used time (sec) = " + usedTime.TotalSeconds.ToString();
                MWebLogger.Log(Repository.UniqueInstance, DateTime.UtcNow, LogSeverity.Info, Helper.System, s20);

            }
            catch (Exception e)
            {
                string s2 = "SERIOUS Error: Storing 'Range' failed, nb of data = " + list.Count().ToString() + ",  Exception: = " + e?.ToString();
                MWebLogger.Log(repository, DateTime.UtcNow, LogSeverity.Error, Helper.System, s2);
                success = false;
            }
            return success;
        }

        /// <summary>
        /// Entry point for a batch. The base class's common routine does the work and reports
        /// through cannotBeProceeded.
        /// </summary>
        public string StoreLoggerlines(List<ILoggerline> loglines, bool mightContainMilliSeconds, out bool cannotBeProceeded)
        {
            return StoreLoggerlinesCommon(loglines, mightContainMilliSeconds, out cannotBeProceeded);
        }

        /// <summary>
        /// Inserts the line, or overwrites the stored one that has the same ReceivedTime and
        /// ProbeId, so that pair acts as the line's identity. Each attempt runs in its own
        /// TransactionScope, and at most five attempts are made. Returns null on success and an
        /// error text otherwise. With saveChgs false a new line is only added to the context, so
        /// success means queued rather than written.
        /// </summary>
        public string AddOrUpdateLogLine(bool mightContainMilliSeconds, ILoggerline loggerline, bool saveChgs)
        {
            string result = null; // no error

            ErLogline storedLogObj = eFDbContext.ErLoglines.Where(p => p.ReceivedTime == loggerline.ReceivedTime && p.ProbeId == loggerline.ProbeId).FirstOrDefault();

            bool successOfTransaction = false;
            int TotalTries = 5; // will retry database operation 5 times 
            int tries; // no of used tries.
            for (tries = 0; tries < TotalTries; tries++)
            {
                using (TransactionScope scope = new TransactionScope())
                {
                    try
                    {
                        // A retry looks the line up again, as another writer may have stored it.
                        if (tries > 0)
                            storedLogObj = eFDbContext.ErLoglines.Where(p => p.ReceivedTime == loggerline.ReceivedTime && p.ProbeId == loggerline.ProbeId).FirstOrDefault();
                        // Insert path: it is written now only when saveChgs is true; otherwise a
                        // later SaveChanges by the caller writes it.
                        if (storedLogObj == null)
                        {
                            eFDbContext.ErLoglines.Add((ErLogline)loggerline);
                            if (saveChgs)
                            {
                                eFDbContext.SaveChanges();
                            }
                        }
                        else
                        {
                            // The following commands are necessary because elements can be changed in int FW after being added.
                            eFDbContext.EnableAutoDetect();
                            // Change detection is switched on only for this update and off again
                            // afterwards, matching the state StoreAllDataOneByOne sets up. The
                            // stored line is read once more inside the transaction before the new
                            // values are copied onto it.
                            storedLogObj = eFDbContext.ErLoglines.Where(p => p.ReceivedTime == loggerline.ReceivedTime && p.ProbeId == loggerline.ProbeId).FirstOrDefault();
                            storedLogObj.Set(loggerline);
                            eFDbContext.Modified(storedLogObj);
                            eFDbContext.SaveChanges();
                            eFDbContext.DisableAutoDetect();
                        }
                        scope.Complete();
                        successOfTransaction = true;
                        break;
                    }
                    catch (Exception e)
                    {
                        // This is an exact type comparison, so subclasses such as
                        // DbUpdateConcurrencyException, which derives from DbUpdateException,
                        // count as unknown errors and stop the retries.
                        if (e.GetType() != typeof(System.Data.Entity.Core.UpdateException) && e.GetType() != typeof(DbUpdateException))
                        {
                            // Some thing goes wrong which we don't know anything about. Let's see what we can do.
                            var s1 = "SERIOUS ERROR: COULD NOT STORE DATA: " + e.ToString();
                            MWebLogger.Log(Repository.UniqueInstance, DateTime.UtcNow, LogSeverity.Error, Helper.System, s1);
                            // Leaves with successOfTransaction still false, so the failure text
                            // below is returned.
                            break; // will cause an wrong return
                        }

                        // A failed insert is taken out of the context again, so the next attempt,
                        // or the next save on this context, does not try to write it a second
                        // time.
                        if (storedLogObj == null)
                            eFDbContext.ErLoglines.Remove((ErLogline)loggerline);
                        // Continue with the next try
                    }
                }
            }
            // tries is the number of failed attempts before success, or the attempt at which an
            // unknown error stopped the loop. For example, success on the first attempt gives 0
            // and no entry, success on the third gives 2, and five retryable failures give 5.
            if (tries > 0)
            {
                // Log this as it might imply a problem which must be solved
                var s2 = "WARNING: Number of needed Retries (" + tries.ToString() + "),  ";
                MWebLogger.Log(Repository.UniqueInstance, DateTime.UtcNow, LogSeverity.Error, Helper.System, s2);
            }

            // Reached after five retryable failures or one unknown error; the same text is logged,
            // printed and returned.
            if (!successOfTransaction)
            {
                string s2 = "SERIOUS ERROR: save operations could not be done in: " + TotalTries.ToString() + " attempts";
                MWebLogger.Log(Repository.UniqueInstance, DateTime.UtcNow, LogSeverity.Error, Helper.System, s2);
                Console.WriteLine("The operation could not be completed in " + TotalTries.ToString() + " tries.");
                result = s2;
            }

            return result;
        }


        /// <summary>
        /// All lines of the tag, oldest first, read without tracking so the returned objects are
        /// detached from the context. includeIntensiveMeasurement is not read, and errors are
        /// logged, flagged and give null.
        /// </summary>
        protected override List<ILoggerline> GetAllLogLinesTimelyOrderedAsNoTracking(bool includeIntensiveMeasurement, out bool exceptionWasThrown)
        {
            exceptionWasThrown = false;

            try
            {
                return eFDbContext.ErLoglines.
                    AsNoTracking().Where(p => p.ProbeId == MyErSensorTag.ErSensorTagId).
                    OrderBy(p => p.ReceivedTime).ToList().Cast<ILoggerline>().ToList();
            }
            catch (Exception e)
            {
                exceptionWasThrown = true;
                string s = "Warning: Exception when requesting GetAllLogLinesTimelyOrdered using Er sensor tag id: " + MyErSensorTag.ErSensorTagId + ": " + e.ToString();
                MWebLogger.Log(DateTime.UtcNow, LogSeverity.Error, Helper.System, s);
                return null;
            }
        }


        /// <summary>
        /// Same as above, but limited to ReceivedTime between firstDateTime and lastDateTime with
        /// both ends included. additionalProbe is not read either.
        /// </summary>
        protected override List<ILoggerline> GetAllLogLinesTimelyOrderedAsNoTracking(bool additionalProbe, DateTime firstDateTime, DateTime lastDateTime, bool includeIntensiveMeasurement, out bool exceptionWasThrown)
        {
            exceptionWasThrown = false;

            try
            {
                return eFDbContext.ErLoglines.AsNoTracking().Where(p => p.ProbeId == MyErSensorTag.ErSensorTagId && p.ReceivedTime >= firstDateTime && p.ReceivedTime <= lastDateTime).OrderBy(p => p.ReceivedTime).ToList().Cast<ILoggerline>().ToList();
            }
            catch (Exception e)
            {
                exceptionWasThrown = true;
                string s = "Warning: Exception when requesting GetAllLogLinesTimelyOrdered using sensor tag id : " + MyErSensorTag.ErSensorTagId + ": " + e.ToString();
                MWebLogger.Log(Repository.UniqueInstance, DateTime.UtcNow, LogSeverity.Error, Helper.System, s);
                return null;
            }
        }


        /// <summary>
        /// Only sets the reference on the entity; the value reaches the database on a later
        /// UpdateToDB.
        /// </summary>
        protected override void SetFirstLoggerlineReference(int loggerlineId)
        {
            MyErSensorTag.FirstLogLine = loggerlineId;
        }

        /// <summary>
        /// Same as SetFirstLoggerlineReference for the latest line; it does not save either.
        /// </summary>
        protected override void SetLastLoggerlineReference(int loggerlineId)
        {
            MyErSensorTag.LatestLogLine = loggerlineId;
        }

        /// <summary>
        /// Earliest line of the tag by ReceivedTime, read straight from the table without using the
        /// stored FirstLogLine. It is null when the tag has no lines or when the query fails; a
        /// failure is also logged and flagged.
        /// </summary>
        protected override ILoggerline GetFirstLoggerline(out bool exceptionWasThrown)
        {
            exceptionWasThrown = false;

            try
            {
                return eFDbContext.ErLoglines
                 .Where(p => p.ProbeId == MyErSensorTag.ErSensorTagId)
                 .OrderBy(p => p.ReceivedTime)
                   .FirstOrDefault();
            }
            catch (Exception e)
            {
                string s = "Warning: Exception when requesting GetFirstProbelogLine using MyErSensorTag.ReSensorTagId: " + MyErSensorTag.ErSensorTagId + ": " + e.ToString();
                MWebLogger.Log(repository, DateTime.UtcNow, LogSeverity.Error, Helper.System, s);
                exceptionWasThrown = true;
                return null;
            }
        }

        /// <summary>
        /// Newest line of the tag by ReceivedTime, with the same null, logging and flag rules as
        /// GetFirstLoggerline.
        /// </summary>
        protected override ILoggerline GetLastLoggerline(out bool exceptionWasThrown)
        {
            exceptionWasThrown = false;

            try
            {
                return eFDbContext.ErLoglines
                 .Where(p => p.ProbeId == MyErSensorTag.ErSensorTagId)
                 .OrderByDescending(p => p.ReceivedTime)
                 .FirstOrDefault();
            }
            catch (Exception e)
            {
                string s = "Warning: Exception when requesting 'GetLastProbelogLine' using MyErSensorTag.ReSensorTagId: " + MyErSensorTag.ErSensorTagId + ": " + e.ToString();
                MWebLogger.Log(Repository.UniqueInstance, DateTime.UtcNow, LogSeverity.Error, Helper.System, s);
                exceptionWasThrown = true;
                return null;
            }
        }

        public void CopyLoggerInformationToSensorTag()
        {
        }


        /// <summary>
        /// No certificates are stored for this type, so null is returned whatever id is given.
        /// </summary>
        public override ISensorTagCertificate GetCertificateFromDb(int? id)
        {
            return null;

        }


        /// <summary>
        /// Throws NotImplementedException, as do MoveSensor and RemoveReferences below.
        /// </summary>
        public void ProvideReferencesToRemoteUnits(out IclModule iclModule, out Icl icl, out VoltageLogger voltageLogger)
        {
            throw new NotImplementedException();
        }

        public void MoveSensor(Customer toCustomer)
        {
            throw new NotImplementedException();
        }

        public void RemoveReferences()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// True when at least one of the tag's lines has a ReceivedTime inside the range, both ends
        /// included; FirstOrDefault fetches at most one row.
        /// </summary>
        protected override bool AnyDataInRange(DateTime datetimeStart, DateTime dateTimeEnd)
        {

            ErLogline ldcsObj = eFDbContext.ErLoglines.Where(p => p.ProbeId == MyErSensorTag.ErSensorTagId &&
                p.ReceivedTime >= datetimeStart && p.ReceivedTime <= dateTimeEnd).FirstOrDefault();

            if (ldcsObj == null)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Adds and saves a bill event for the tag that spans the received times of the stored
        /// first and latest lines, each null when no reference is stored, together with the total
        /// line count. MyErSensorTag.CustomerId must be set, because the cast to int throws on
        /// null.
        /// </summary>
        public void AddBillEvent(string userName, BillEventType billEventType)
        {
            ILoggerline loggerlineDatetimeStart = GetFirstLoggerLine();
            ILoggerline loggerlineDatetimeEnd = GetLatestLoggerLine();

            DateTime? dateTimeStart = null;
            DateTime? dateTimeEnd = null;

            if (loggerlineDatetimeStart != null)
            {
                dateTimeStart = loggerlineDatetimeStart.ReceivedTime;
            }

            if (loggerlineDatetimeEnd != null)
            {
                dateTimeEnd = loggerlineDatetimeEnd.ReceivedTime;
            }

            // Counted over every line of the tag, not only the span between the first and latest
            // references.
            int nbOfLoggerlines = GetNumberOfLoggerlines();

            // No changes: Add a new Bill event for the current date:
            BillEvent billEvent = new BillEvent()
            {
                CustomerId = (int)MyErSensorTag.CustomerId,
                LoginName = userName,
                TimeForEvent = DateTime.UtcNow,
                MyBillEventType = billEventType,
                MyTimeStamp = dateTimeStart,
                SensorSerialNo = MyErSensorTag.SerialNo,
                WebApiSensortype = MyErSensorTag.MySensorTagType,
                MyTimeStamp2 = dateTimeEnd,
                NbOfLoglines = nbOfLoggerlines,
                NbOfLinesForPeriod = NbOfLoglinesForPeriod.NbOfLoglinesWasDefiend,
                NbOfLinesTime = DateTime.UtcNow
            };
            eFDbContext.BillEvents.Add(billEvent);
            eFDbContext.SaveChanges();
        }

        /// <summary>
        /// Counts lines whose ProbeId equals SensorTagId, like the one-argument GetNbOfLoggerlines
        /// but without the error flag.
        /// </summary>
        public int GetNumberOfLoggerlines()
        {
            return eFDbContext.ErLoglines.Where(p => p.ProbeId == MyErSensorTag.SensorTagId).Count();
        }

        #endregion


        /// <summary>
        /// The customer's earth resistance sensor tags that still sit under the not-defined tag (the default
        /// tag of the default pipeline), ordered by serial number; empty when that tag does not
        /// exist.
        /// </summary>
        public List<ISensorTag> GetAllSensorsFromNotDefTag(int myCustomerId)
        {
            // Helper.DeFaultPipelineTag is passed for both of the lookup's text arguments.
            Tag notDefTag = repository.GetTag(myCustomerId, Helper.DeFaultPipelineTag, Helper.DeFaultPipelineTag);
            if (notDefTag == null)
            {
                return new List<ISensorTag>();
            }
            int notDefTagId = notDefTag.TagId;
            // Filtering and ordering run in the database, and the cast to ISensorTag happens in
            // memory after ToList.
            return eFDbContext.ErSensorTags.Where(p => p.CustomerId == myCustomerId && p.TagId == notDefTagId).OrderBy(p => p.SerialNo).ToList().Cast<ISensorTag>().ToList();
        }

        /// <summary>
        /// Deletes this tag's lines from startTime up to and including endTime in one save, then
        /// marks the tag and tells the data processor in the same way as DeleteLoggerLine does.
        /// </summary>
        public void DeleteLoggerLines(IMsgBrokerStoredConfig msgBrokerStoredConfig, DateTime startTime, DateTime endTime, int customerId, string userName, Guid? userID)
        {
            int sensorTagId = MyErSensorTag.ErSensorTagId;
            // RemoveRange loads the matching lines and marks each one deleted. An empty range
            // still saves and sends the message below, and customerId, userName and userID are not
            // read.
            eFDbContext.ErLoglines.RemoveRange(eFDbContext.ErLoglines.Where(p => p.ProbeId == sensorTagId && p.ReceivedTime >= startTime && p.ReceivedTime <= endTime));
            eFDbContext.SaveChanges();

            // update raw data
            SensorTagType myEnumSensorTagType = SensorTagType.EarthResistance;
            DataAndSensorBrokerMsg dataAndSensorBrokerMsg = new DataAndSensorBrokerMsg()
            {
                MySensorTagType = myEnumSensorTagType,
                TypeOfData = TypeOfDataInBrokerMsg.RawDataUpdate,
                SensorTagId = MyErSensorTag.ErSensorTagId
            };

            // Saved before the message is sent, as in DeleteLoggerLine, so the tag is stored as
            // Updating even if sending fails.
            MyErSensorTag.MyProcessingState = SensorTagProcessingState.Updating;
            eFDbContext.Modified(MyErSensorTag);
            eFDbContext.SaveChanges();

            MsgBrokerSender msgBrokerSender = new MsgBrokerSender(msgBrokerStoredConfig.MySelectedMessageBrokerTech, "TrRawData", msgBrokerStoredConfig.AzureBusQueueNameTr, msgBrokerStoredConfig.AzureBusConnectionString);

            byte[] mybyteArray = ObjectToByteHandler<DataAndSensorBrokerMsg>.ObjectToByteArray(dataAndSensorBrokerMsg);

            string objectDescriptionForErrorMessageIfItOccurs = "Selected Msg Broker sender forwards sensorTagType = '" + dataAndSensorBrokerMsg.MySensorTagType.ToString() + "' with sensor tag id = '" + dataAndSensorBrokerMsg.SensorTagId + "'";
            string msgWasForwarded = msgBrokerSender.ForwardReceivedMsg(mybyteArray, objectDescriptionForErrorMessageIfItOccurs, "RawDataFileHandler", LogSeverity.Info);
            if (msgWasForwarded != null)
            {
                MWebLogger.Log(repository, DateTime.UtcNow, LogSeverity.Info, Helper.System, msgWasForwarded);
            }
        }

        /// <summary>
        /// Number of this tag's lines from startTime up to and including endTime.
        /// </summary>
        public int NumberOfLoggerLines(DateTime startTime, DateTime endTime)
        {
            int sensorTagId = MyErSensorTag.ErSensorTagId;
            // The count runs in the database with both ends included, so equal startTime and
            // endTime count only lines received at exactly that moment.
            return eFDbContext.ErLoglines.Count(p => p.ProbeId == sensorTagId && p.ReceivedTime >= startTime && p.ReceivedTime <= endTime);
        }
    }
}
