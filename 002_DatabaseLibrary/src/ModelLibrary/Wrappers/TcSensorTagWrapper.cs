/*
 * Wraps one Tc sensor tag entity, held in MyTcSensorTag, together with its Tc loglines,
 * implementing the sensor tag access, maintenance and loggerline interfaces on top of
 * SensorTagWrapperCommon. Constructors load the tag by customer and serial number or by id, or
 * take it as given. Most later members read MyTcSensorTag and query TcLoglines by the tag's id, so
 * a tag must be set before they run. Loglines are written either all at once (StoreAllDataInRange)
 * or one by one through AddOrUpdateLogLine, which retries inside transactions. Deleting lines
 * marks the tag and sends a broker message so its data is processed again. Certificates,
 * calculated data, alarms, time plots and remote units are not kept for this tag type, so those
 * members return null or empty, or do nothing.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Core;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.Validation;
using System.Linq;
using System.Net.Http;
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
using Newtonsoft.Json;
using Newtonsoft.Json.Bson;
using Newtonsoft.Json.Linq;
using ModelLibrary;
using ModelLibrary.SensorTagAndCertificate;


namespace ModelLibrary.Wrappers
{
    /// <summary>
    /// The eFDbContext and repository fields used throughout are set by each constructor.
    /// StoreAllDataOneByOne swaps eFDbContext for fresh contexts while it runs and puts the
    /// previous one back at its end, so AddOrUpdateLogLine, which uses the field, works on
    /// whichever context is current.
    /// </summary>
    public class TcSensorTagWrapper : SensorTagWrapperCommon, ISensorTagWrapper, ISensorTagAccessAndMaintenance,
        ISensorTagLoggerlineAccess
    {

        /// <summary>
        /// Null when the serial-number constructor gets a null serial or finds no match, and after
        /// DeleteSensorTag succeeds; IsValid reports exactly this case.
        /// </summary>
        public TcSensorTag MyTcSensorTag { get; private set; }

        public string MWebConstant => "TC - Transmitter Check";

        /// <summary>
        /// Unlike the id constructor, this one never throws on a missing tag. A null SerialNo skips
        /// the lookup entirely, and no match leaves MyTcSensorTag null, so callers should check
        /// IsValid.
        /// </summary>
        public TcSensorTagWrapper(IEFDbContext eFDbContext, IRepository repository, int customerId, string SerialNo)
        {
            this.eFDbContext = eFDbContext;
            this.repository = repository;
            if (SerialNo != null)
            {
                // The match is exact on both customer and serial number. FirstOrDefault gives null
                // when no row matches, and the first row in database order when several do.
                MyTcSensorTag =
                    eFDbContext.TcSensorTags.Where(p => p.CustomerId == customerId && p.SerialNo == SerialNo)
                    .FirstOrDefault();
            }
        }

        /// <summary>
        /// The given object is used as is, including one not yet stored. An id of 0 is what
        /// HandleNewSensorTagOrCertificate treats as a new tag to insert.
        /// </summary>
        public TcSensorTagWrapper(IEFDbContext eFDbContext, IRepository repository, TcSensorTag gaSensorTag)
        {
            this.eFDbContext = eFDbContext;
            this.repository = repository;
            MyTcSensorTag = gaSensorTag;
        }

        /// <summary>
        /// Tc sensor tags keep no calculated data, so there is nothing to delete for any id.
        /// </summary>
        protected override void DelCalculatedDataForSensorTag(int calculatedDataForSensorTagId)
        {
        }

        /// <summary>
        /// Find looks the tag up by primary key. The exception below guarantees that an object
        /// built by this constructor starts with a non-null MyTcSensorTag.
        /// </summary>
        public TcSensorTagWrapper(IEFDbContext eFDbContext, IRepository repository, int tcSensorTagId)
        {
            this.eFDbContext = eFDbContext;
            this.repository = repository;
            MyTcSensorTag = eFDbContext.TcSensorTags.Find(tcSensorTagId);
            if (MyTcSensorTag == null)
            {
                throw new System.Exception(
                    $"Sensor tag cannot be found: tcSensorTagId = '{tcSensorTagId}'");
            }
        }


        public override ISensorTag SensorTag => MyTcSensorTag;

        /// <summary>
        /// The setter discards its value. The customer can only change through MyTcSensorTag
        /// itself, as MoveSensor does.
        /// </summary>
        public int? CustomerId
        {
            get { return MyTcSensorTag?.CustomerId; }
            set { }
        }

        public bool DoesTheSensorHaveIntensMeas
        {
            get { return false; }
        }

        public ISensorTagAndCertificate SensorTagWrapperObjects
        {
            // Each read builds a new TcAndCertificate around the current tag, so no earlier result
            // sees a later change of MyTcSensorTag.
            get { return new TcAndCertificate(MyTcSensorTag); }
            // The cast throws InvalidCastException when the given object holds a sensor tag of
            // another type.
            private set { MyTcSensorTag = (TcSensorTag)value.SensorTag; }
        }

        /// <summary>
        /// No certificate is kept for Tc tags: reading gives null and assigning discards the value.
        /// </summary>
        public override ISensorTagCertificate CertificateObject { get { return null;}

            set
            {
                
            }
        }

        // Methods
        public bool IsValid()
        {
            if (MyTcSensorTag != null)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The not-defined tag id is fetched first, so that lookup has already run even when a
        /// wrong setup type throws below. logger and newSensorSetupData2 are not used;
        /// FindOrAddSensor_And_UpdateCertificate passes its certificate object as the second one.
        /// </summary>
        public void AddNewSensorToNotDefTag(out ISensorTag sensorTag, Customer myCustomer, string serialNo, ILoggerModule logger,
            object newSensorSetupData1, object newSensorSetupData2)
        {
            int tagId = TagWrapper.GiveMeNotdefTagIdAndCreateIfNotDef(repository, myCustomer);
            // Starts from the default tag so that a null newSensorSetupData1 still yields a
            // complete tag.
            MyTcSensorTag = TcSensorTag.GetDefaultSensorTag();
            if (newSensorSetupData1 != null)
            {
                if (newSensorSetupData1 is TcSensorTag)
                {
                    // The caller's own object becomes the tag, so the serial number, tag id and
                    // customer set below overwrite its fields as well.
                    MyTcSensorTag = (TcSensorTag) newSensorSetupData1;
                }
                else
                {
                    throw new System.Exception(
                        $"AddNewSensorToNotDefTag: unkwown newSensorSetupData{newSensorSetupData1.GetType()?.ToString()}");
                }
            }

            // Serial, tag and customer are set whichever object was chosen, so these three values
            // from the arguments win over any in the setup data.
            MyTcSensorTag.SerialNo = serialNo;
            MyTcSensorTag.TagId = tagId;
            MyTcSensorTag.CustomerId = myCustomer.CustomerId;
            UpdateToDB();
            sensorTag = MyTcSensorTag;

        }

        /// <summary>
        /// Changes only the in-memory pointer; it reaches the database with the next UpdateToDB.
        /// </summary>
        protected override void SetFirstLoggerlineReference(int loggerlineId)
        {
            MyTcSensorTag.FirstLogLine = loggerlineId;
        }

        /// <summary>
        /// As with the first pointer, only memory changes until the next save.
        /// </summary>
        protected override void SetLastLoggerlineReference(int loggerlineId)
        {
            MyTcSensorTag.LatestLogLine = loggerlineId;
        }

        /// <summary>
        /// All saving goes through the base class's UpdateToDBCommon. The protected overrides below
        /// supply the Tc-specific steps to it.
        /// </summary>
        public override void UpdateToDB()
        {
            UpdateToDBCommon();
        }

        /// <summary>
        /// Reads from TcLoglines and filters on SensorTagId; additionalProbe
        /// and includeIntensiveMeasurement are not used. On failure the exception flag is set and
        /// null is returned.
        /// </summary>
        protected override List<ILoggerline> GetAllLogLinesTimelyOrderedAsNoTracking(bool additionalProbe,
            DateTime firstDateTime, DateTime lastDateTime, bool includeIntensiveMeasurement,
            out bool exceptionWasThrown)
        {
            exceptionWasThrown = false;
            //additionalProbe  = not used
            try
            {
                // Both ends of the range are inclusive, so a line received exactly at lastDateTime
                // is returned. AsNoTracking means later changes to these objects are not written
                // by SaveChanges. Sorting is done in the database, and the first ToList runs the
                // query before the cast to the interface.
                return eFDbContext.TcLoglines
                    .Where(pll => pll.ProbeId == MyTcSensorTag.SensorTagId &&
                                  pll.ReceivedTime >= firstDateTime &&
                                  pll.ReceivedTime <= lastDateTime).AsNoTracking()
                    .OrderBy(q => q.ReceivedTime).ToList().Cast<ILoggerline>()
                    .ToList();
            }
            catch (Exception e1)
            {
                exceptionWasThrown = true;
                string text = $"Warning: Exception when requesting GetAllLogLinesTimelyOrdered using sensor tag id : " +
                              $"{MyTcSensorTag.TcSensorTagId}: " + e1.ToString();
                // The exception is logged and swallowed. Null is returned in this case, so callers
                // have to read exceptionWasThrown to tell a failure apart from a normal result.
                MWebLogger.Log(DatabaseLibrary.Repositories.Repository.UniqueInstance,DateTime.UtcNow, LogSeverity.Warning, Helper.System,text);
            }
            return null;
        }

        /// <summary>
        /// Every line of the tag, with no time limit. includeIntensiveMeasurement has no effect
        /// here.
        /// </summary>
        protected override List<ILoggerline> GetAllLogLinesTimelyOrderedAsNoTracking(
            bool includeIntensiveMeasurement, out bool exceptionWasThrown)
        {
            exceptionWasThrown = false;
            try
            {
                // As in the range overload, the lines are untracked and come oldest first.
                return eFDbContext.TcLoglines
                    .Where(pll => pll.ProbeId == MyTcSensorTag.TcSensorTagId).AsNoTracking()
                    .OrderBy(q => q.ReceivedTime).ToList().Cast<ILoggerline>()
                    .ToList();
            }
            catch (Exception e1)
            {
                exceptionWasThrown = true;
                string text = $"Warning: Exception when requesting GetAllLogLinesTimelyOrdered using Tc sensor tag id: " +
                              $"{MyTcSensorTag.TcSensorTagId}: " + e1.ToString();
                MWebLogger.Log(DateTime.UtcNow, LogSeverity.Warning, Helper.System, text);
            }
            return null;
        }

        /// <summary>
        /// The earliest line by ReceivedTime. The query is tracked, unlike the list readers above.
        /// Null means either no lines exist or the query failed; the out flag tells which.
        /// </summary>
        protected override ILoggerline GetFirstLoggerline(out bool exceptionWasThrown)
        {
            exceptionWasThrown = false;
            try
            {
                // OrderBy followed by FirstOrDefault lets the database return only one row instead
                // of the whole history.
                return  eFDbContext.TcLoglines
                    .Where(p => p.ProbeId == MyTcSensorTag.TcSensorTagId).OrderBy(p => p.ReceivedTime).FirstOrDefault();
            }
            catch (Exception e1)
            {
                string text = $"Warning: Exception when requesting GetFirstProbelogLine using MyTcSensorTag.TcSensorTagId: " +
                              $"{MyTcSensorTag.TcSensorTagId}: " + e1.ToString();
                MWebLogger.Log(repository, DateTime.UtcNow, LogSeverity.Warning, Helper.System, text);
                exceptionWasThrown = true;
            }
            return null;
        }


        /// <summary>
        /// The mirror of GetFirstLoggerline: a descending order picks the newest line. It also
        /// returns null both when there are no lines and on failure.
        /// </summary>
        protected override ILoggerline GetLastLoggerline(out bool exceptionWasThrown)
        {
            exceptionWasThrown = false;
            try
            {
                return eFDbContext.TcLoglines
                    .Where(p => p.ProbeId == MyTcSensorTag.TcSensorTagId).OrderByDescending(p => p.ReceivedTime)
                    .FirstOrDefault();
            }
            catch (Exception e1)
            {
                string text =
                    $"Warning: Exception when requesting 'GetLastProbelogLine' using MyTcSensorTag.TcSensorTagId: " +
                    $"{MyTcSensorTag.TcSensorTagId}: " + e1.ToString();
                MWebLogger.Log(DatabaseLibrary.Repositories.Repository.UniqueInstance, DateTime.UtcNow, LogSeverity.Warning, Helper.System, text);
                exceptionWasThrown = true;
            }
            return null;
        }


        /// <summary>
        /// AddCalculatedDataForSensor
        /// </summary>
        /// <param name="cal"> ICalculatedDataWrapper</param>
        public void AddCalculatedDataForSensor(ICalculatedDataWrapper cal)
        {
        }

        

        /// <summary>
        /// Finds the customer's Tc tag by serial number, or creates it under the not-defined tag,
        /// and makes it this wrapper's tag. Null or empty serials become Helper.NoName. Other
        /// serials are trimmed, so " A1 " and "A1" find the same tag.
        /// </summary>
        public ISensorTag FindOrAddSensor_And_UpdateCertificate(Customer myCustomer, string probeSerialnumber, object sensorTagObj, object certificateObj)
        {
            if (probeSerialnumber == null || (probeSerialnumber != null && probeSerialnumber.Length == 0))
            {
                probeSerialnumber = Helper.NoName;
            }
            else
            {
                probeSerialnumber = probeSerialnumber.Trim();
            }
            // Do we have a tcSensor registered for that id
            TcSensorTag ga = eFDbContext.TcSensorTags.Where(p => p.CustomerId == myCustomer.CustomerId && p.SerialNo == probeSerialnumber).FirstOrDefault();
            if (ga == null)
            {
                // Creation path: sensorTagObj becomes the setup data. When it is not null, it must
                // be a TcSensorTag, otherwise AddNewSensorToNotDefTag throws.
                AddNewSensorToNotDefTag(out ISensorTag sensorTag,
                 myCustomer, probeSerialnumber, null, sensorTagObj, certificateObj);
                ga = (TcSensorTag) sensorTag;
                MyTcSensorTag = ga;
            }
            else
            {
                MyTcSensorTag = ga;
                // Existing path: this call does nothing for Tc tags, so a sensorTagObj passed for
                // an existing tag is not applied.
                UpdateCertificateAndSensorDataForExistingSensor(sensorTagObj,  certificateObj);
            }
            return MyTcSensorTag;
        }

        /// <summary>
        /// The window counts back from the newest stored line, which the LatestLogLine pointer
        /// locates, not from the current time. For example, with the latest line received at 12:00
        /// and nbOfDays = 7, lines from 12:00 seven days earlier onward are read. With no pointer
        /// the result is null and exceptionInSql stays false.
        /// </summary>
        public List<ILoggerline> GetLoggerlinesTimelyOrderedFromDBAndUpdateMax(int nbOfDays, out bool exceptionInSql)
        {
            List<ILoggerline> ret = null;
            ILoggerline last = GetLatestLoggerLine();
            exceptionInSql = false;
            if (last != null)
            {
                DateTime firstDateTime = last.ReceivedTime.AddDays(-nbOfDays);
                ret = GetAllLoggerlinesTimelyOrderedFromDB(firstDateTime, true,  out exceptionInSql);
                if ((exceptionInSql == false) && (ret != null) && (ret.Count > 0))
                {
                    // Assumes the list is oldest first, so its final entry is the newest line. The
                    // pointer is moved to it and saved.
                    MyTcSensorTag.LatestLogLine = ret[ret.Count - 1].ProbeLogLineId;
                    UpdateToDB();
                }
            }
            return ret;
        }

        /// <summary>
        /// Takes the newest lines in descending order and then reverses them, so the caller gets
        /// them oldest first. For example, with lines at t1&lt;t2&lt;t3&lt;t4 and nbOfLoggerLines =
        /// 3, it takes t4,t3,t2 and returns t2,t3,t4. A failure is not logged: only the flag is set
        /// and null returned. includeIntensiveMeasurement is not used.
        /// </summary>
        public List<ILoggerline> GetLastestLoggerlinesTimelyOrderedFromDBAsNoTracking(int nbOfLoggerLines, bool includeIntensiveMeasurement, out bool exceptionInSql)
        {
            exceptionInSql = false;
            try
            {
                List<TcLogline> lastLogLines = eFDbContext.TcLoglines
                    .Where(pll => pll.ProbeId == MyTcSensorTag.SensorTagId).AsNoTracking()
                    .OrderByDescending(q => q.ReceivedTime).Take(nbOfLoggerLines).ToList();
                lastLogLines.Reverse();
                return lastLogLines.Cast<ILoggerline>().ToList();
            }
            catch (Exception e1)
            {
                exceptionInSql = true;
            }
            return null;
        }

        /// <summary>
        /// Follows the stored FirstLogLine pointer instead of querying by time. It returns null
        /// when the pointer is empty or points to a row that no longer exists.
        /// </summary>
        public ILoggerline GetFirstLoggerLine()
        {
            if (MyTcSensorTag.FirstLogLine != null)
            {
                return eFDbContext.TcLoglines.Find(MyTcSensorTag.FirstLogLine);
            }
            return null;
        }

        /// <summary>
        /// Follows the LatestLogLine pointer. GetLoggerlinesTimelyOrderedFromDBAndUpdateMax,
        /// GetNbOfLoggerlines(int) and AddBillEvent depend on it, so a stale pointer shifts their
        /// windows.
        /// </summary>
        public ILoggerline GetLatestLoggerLine()
        {
            if (MyTcSensorTag.LatestLogLine != null)
            {
                return eFDbContext.TcLoglines.Find(MyTcSensorTag.LatestLogLine);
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
        /// Rebuilds the FirstLogLine pointer from the data: the earliest line's id, or null when
        /// the tag has no lines. It then saves. After a failed query the pointer is left untouched
        /// and an error bit is recorded instead.
        /// </summary>
        public ILoggerline UpdateFirstLoggerlineFromDB(out bool exceptionInSql)
        {
            // The cast holds because GetFirstLoggerline reads from TcLoglines; a null result
            // passes through the cast unchanged.
            TcLogline e = (TcLogline)GetFirstLoggerline(out exceptionInSql);
            if (exceptionInSql == false)
            {
                if (e != null)
                {
                    MyTcSensorTag.FirstLogLine = e.ProbeLogLineId;
                }
                else
                {
                    MyTcSensorTag.FirstLogLine = null;
                }
                UpdateToDB();
            }
            else
            {
                SetAndStoreBitInDetectedSQLErrors(ErrorContants.ErrUpdateFirstLoggerlineFromDB);
            }
            return e;
        }

        public ILoggerline UpdateLastLoggerLineFromDB(out bool exceptionInSql)
        {
            // Same pattern as UpdateFirstLoggerlineFromDB, for the LatestLogLine pointer and its
            // own error bit.
            TcLogline e = (TcLogline)GetLastLoggerline(out exceptionInSql);
            if (exceptionInSql == false)
            {
                if (e != null) MyTcSensorTag.LatestLogLine = e.ProbeLogLineId;
                else MyTcSensorTag.LatestLogLine = null;
                UpdateToDB();
            }
            else { SetAndStoreBitInDetectedSQLErrors(ErrorContants.ErrUpdateLastLoggerLineFromDB); }
            return e;
        }

        public void Reload()
        {
            // When the context already tracks this tag, Find returns that same instance without
            // reading the database again, so unsaved in-memory changes survive. The result is null
            // when the row is gone.
            MyTcSensorTag = eFDbContext.TcSensorTags.Find(MyTcSensorTag.SensorTagId);
        }

        /// <summary>
        /// customerId, userName and userID are not used. The order matters: the line is deleted and
        /// saved first, then the tag is marked HandlingLoggerlineRemoval and saved, and only then
        /// is the broker message sent. As a result, the receiver sees both changes.
        /// </summary>
        public void DeleteLoggerLine(IMsgBrokerStoredConfig msgBrokerStoredConfig, int loggerLineID, int customerId, string userName, Guid? userID)
        {
            TcLogline pli = eFDbContext.TcLoglines.Find(loggerLineID);
            eFDbContext.TcLoglines.Remove(pli);
            eFDbContext.SaveChanges();
            // Send sensortag data to broker ...
            DataAndSensorBrokerMsg myStrcutWithMsg = new DataAndSensorBrokerMsg
            {
                MySensorTagType = SensorTagType.TcSensorTag,
                TypeOfData = TypeOfDataInBrokerMsg.SensorTagData,
                SensorTagId = MyTcSensorTag.TcSensorTagId,
            };
            // Update sensor tag + logger info
            MyTcSensorTag.MyProcessingState = SensorTagProcessingState.HandlingLoggerlineRemoval;
            // Marks the tag as changed in the context so that the next SaveChanges writes the new
            // processing state.
            eFDbContext.Modified(MyTcSensorTag);
            eFDbContext.SaveChanges();
            // Send a message to force client to re-calculated sensor tag data ...
            MsgBrokerSender msgBrokerSender = new MsgBrokerSender(msgBrokerStoredConfig.MySelectedMessageBrokerTech,
                "TrRawData", msgBrokerStoredConfig.AzureBusQueueNameTr,
                msgBrokerStoredConfig.AzureBusConnectionString);
            // The message carries only the tag type, the kind of data and the tag id; the receiver
            // uses the id to reload what it needs.
            byte[] buf = ObjectToByteHandler<DataAndSensorBrokerMsg>.ObjectToByteArray(myStrcutWithMsg);
            string advisoText = $"Selected Msg Broker sender forwards sensorTagType = '{myStrcutWithMsg.MySensorTagType}' with sensor tag id = '{myStrcutWithMsg.SensorTagId}'";
            // A non-null reply from the sender is logged as information; null produces no log
            // entry.
            string ret = msgBrokerSender.ForwardReceivedMsg(buf, advisoText, "RawDataFileHandler", LogSeverity.Information);
            if (ret != null)
            {
                MWebLogger.Log(repository, DateTime.UtcNow, LogSeverity.Information, Helper.System, ret);
            }
        }


        public ILoggerline GetLoggerLine(int loggerLineId)
        {
            return eFDbContext.TcLoglines.Find(loggerLineId);
        }

        protected override string StoreAllDataOneByOne(List<ILoggerline> loggerlines, DateTime dateTimeStart)
        {
            string retStr = null;
            // Replaces the instance context for the loop; the previous one is put back at the end.
            var previousContext = eFDbContext;
            // AddOrUpdateLogLine uses the eFDbContext field, so the fresh context is assigned to
            // the field rather than to a local variable.
            eFDbContext = new EFDbContext();
            eFDbContext.DisableAutoDetect();
            int tel = 0;
            List<TcLogline> localLogLines = loggerlines.Cast<TcLogline>().ToList();
            foreach (TcLogline ll in localLogLines)
            {
                tel += 1;
                if (tel % 5 == 0)
                {
                    retStr = AddOrUpdateLogLine(false,  ll, true);
                    eFDbContext.Dispose();
                    eFDbContext = new EFDbContext();
                    eFDbContext.DisableAutoDetect();
                    // The context is replaced before this check, so lines saved up to here stay
                    // stored even when the loop stops.
                    if (retStr != null)
                    {
                        // a serious error ...
                        break;
                    }
                }
                else
                {
                    retStr = AddOrUpdateLogLine(false, ll, false);
                    if (retStr != null)
                    {
                        // a serious error ...
                        break;
                    }
                }

            }
            // Writes whatever is still pending, including lines added before a break.
            eFDbContext.SaveChanges();
            if (retStr != null)
            {
                MWebLogger.Log(DatabaseLibrary.Repositories.Repository.UniqueInstance, DateTime.UtcNow, LogSeverity.Warning, "DatabaseHandler: ", retStr);
            }
            eFDbContext.Dispose();
            // Puts back the context the wrapper had before, for the members called after this one.
            eFDbContext = previousContext;
            TimeSpan span = DateTime.UtcNow - dateTimeStart;
            string text = $"Data stored using addRangeIsPossible == FALSE, Tr sensor id id = {localLogLines[0].ProbeId}, " +
                          $"nb of lines: {localLogLines.Count()}, used time (sec) = {span.TotalSeconds}";
            MWebLogger.Log(DatabaseLibrary.Repositories.Repository.UniqueInstance, DateTime.UtcNow, LogSeverity.Information, Helper.System, text);
            return retStr;
        }

        /// <summary>
        /// Uses its own short-lived context, named like the field and hiding it, to add and save
        /// all lines in one SaveChanges. Either all of them are stored or, on an exception, none,
        /// with false returned. Unlike AddOrUpdateLogLine, it does not check for lines already
        /// stored.
        /// </summary>
        protected override bool StoreAllDataInRange(List<ILoggerline> loggerlines, DateTime dateTimeStart)
        {
            bool ok = true;
            List<TcLogline> localLogLines = loggerlines.Cast<TcLogline>().ToList();
            try
            {
                using (EFDbContext eFDbContext = new EFDbContext())
                {
                    eFDbContext.TcLoglines.AddRange(localLogLines);
                    eFDbContext.SaveChanges();
                }

                TimeSpan span = DateTime.UtcNow - dateTimeStart;
                string text = $"Data stored using addRangeIsPossible == TRUE, Tr sensor id = {localLogLines[0].ProbeId}, " +
                              $"nb of lines: {localLogLines.Count()}, used time (sec) = {span.TotalSeconds}";

                MWebLogger.Log(DatabaseLibrary.Repositories.Repository.UniqueInstance, DateTime.UtcNow, LogSeverity.Information, Helper.System, text);

            }
            catch (Exception e1)
            {
                string text = $"SERIOUS Error: Storing 'Range' failed, nb of data = " +
                              $"{localLogLines.Count()},  Exception: = {e1}";
                MWebLogger.Log(DatabaseLibrary.Repositories.Repository.UniqueInstance, DateTime.UtcNow, LogSeverity.Warning, Helper.System, text);
                ok = false;
            }
            return ok;
        }

        public string StoreLoggerlines(List<ILoggerline> loglines, bool mightContainMilliSeconds, out bool cannotBeProceeded)
        {
            // Delegates to the base class, which owns the choice between the bulk path and the
            // one-by-one path.
            return StoreLoggerlinesCommon(loglines, mightContainMilliSeconds, out cannotBeProceeded);
        }

        /// <summary>
        /// A line is identified by ProbeId plus ReceivedTime. A new line is only added, and saved
        /// only when saveChgs is true. An existing line is copied over and saved at once.
        /// mightContainMilliSeconds is not used. The result is null on success and an error text
        /// otherwise.
        /// </summary>
        public string AddOrUpdateLogLine(bool mightContainMilliSeconds, ILoggerline loggerline, bool saveChgs)
        {
            string retStr = null;
            TcLogline p = eFDbContext.TcLoglines.Where(p => p.ReceivedTime == loggerline.ReceivedTime &&
                                                            p.ProbeId == loggerline.ProbeId).FirstOrDefault();
            bool done = false;
            int noOfRetries = 5;
            int retry;
            // Up to five attempts, each inside its own TransactionScope. Only Complete commits, so
            // a scope left by an exception rolls back.
            for (retry = 0; retry < noOfRetries; retry++)
            {
                using (TransactionScope transaction = new TransactionScope())
                {
                    try
                    {
                        // A retry looks the line up again, as another writer may have stored it.
                        if (retry > 0)
                            p = eFDbContext.TcLoglines.Where(p => p.ReceivedTime == loggerline.ReceivedTime && p.ProbeId == loggerline.ProbeId).FirstOrDefault();
                        if (p == null)
                        {
                            eFDbContext.TcLoglines.Add((TcLogline)loggerline);
                            if (saveChgs) eFDbContext.SaveChanges();
                        }
                        else
                        {
                            // Change detection is switched on around the update so that the values
                            // copied in by Set are picked up. The line is then read again under
                            // that setting, and detection is switched off afterward for the bulk
                            // loop.
                            eFDbContext.EnableAutoDetect();
                            p = eFDbContext.TcLoglines.Where(p => p.ReceivedTime == loggerline.ReceivedTime &&
                                                                  p.ProbeId == loggerline.ProbeId).FirstOrDefault();
                            p.Set(loggerline);
                            eFDbContext.Modified(p);
                            eFDbContext.SaveChanges();
                            eFDbContext.DisableAutoDetect();
                        }

                        // Commit transaction
                        transaction.Complete();
                        done = true;
                        break;
                    }
                    // Update conflict but no data structure conflict ...
                    catch (Exception e1)
                    {
                        // Compares exact types, so only UpdateException and DbUpdateException
                        // themselves lead to a retry. Any other exception, including subclasses of
                        // those two, is logged and ends the loop at once.
                        if ((e1.GetType() != typeof(UpdateException)) &&
                            (e1.GetType() != typeof(DbUpdateException)))
                        {
                            string text = "SERIOUS ERROR: COULD NOT STORE DATA: " + e1.ToString();
                            MWebLogger.Log(DatabaseLibrary.Repositories.Repository.UniqueInstance, DateTime.UtcNow, LogSeverity.Warning, Helper.System, text);
                            break;
                        }
                        // Removing an entity that is still in the Added state detaches it, so the
                        // next attempt does not save it twice.
                        if (p == null)
                            eFDbContext.TcLoglines.Remove((TcLogline)loggerline);
                    }
                }
            }
            // retry counts the attempts made before the loop stopped. Success on the first attempt
            // leaves 0 and logs nothing; success on the third leaves 2, which is logged.
            if (retry > 0)
            {
                string text = $"WARNING: Number of needed Retries ({retry}),  ";
                MWebLogger.Log(DatabaseLibrary.Repositories.Repository.UniqueInstance, DateTime.UtcNow, LogSeverity.Warning, Helper.System, text);
            }
            // done stays false both after five failed attempts and after an early break on another
            // exception type. In both cases the text is returned to the caller.
            if (!done)
            {
                string text = $"SERIOUS ERROR: save operations could not be done in: {noOfRetries} attempts";
                MWebLogger.Log(DatabaseLibrary.Repositories.Repository.UniqueInstance, DateTime.UtcNow, LogSeverity.Warning, Helper.System, text);
                Console.WriteLine("The operation could not be completed in " + noOfRetries + " tries.");
                retStr = text;
            }
            return retStr;
        }

        public int GetNbOfLoggerlines(out bool noErrorOcurred)
        {
            // The flag is set before counting. An exception from the query propagates to the
            // caller instead of clearing the flag.
            noErrorOcurred = true;
            return eFDbContext.TcLoglines.Where(p => p.ProbeId == MyTcSensorTag.SensorTagId).Count();
        }

        protected override bool AnyDataInRange(DateTime datetimeStart, DateTime dateTimeEnd)
        {
            // Both ends are inclusive. FirstOrDefault lets the database stop at the first match
            // instead of counting.
            if (eFDbContext.TcLoglines.Where(p => p.ProbeId == MyTcSensorTag.SensorTagId &&
                        p.ReceivedTime >= datetimeStart && p.ReceivedTime <= dateTimeEnd).FirstOrDefault() != null)
            {
                return true;
            }
            return false;
        }

        public int GetNbOfLoggerlines(DateTime dateTimeFromDate)
        {
            // Counts lines from dateTimeFromDate inclusive onward, with no upper bound.
            return eFDbContext.TcLoglines.Where(p => p.ProbeId == MyTcSensorTag.SensorTagId &&
                                                          p.ReceivedTime >= dateTimeFromDate).Count();
        }

        /// <summary>
        /// Counts back from the newest stored line, as
        /// GetLoggerlinesTimelyOrderedFromDBAndUpdateMax does. For example, latest at 12:00 with
        /// nbOfDays = 2 counts lines from 12:00 two days earlier onward. The result is 0 when the
        /// LatestLogLine pointer is empty.
        /// </summary>
        public int GetNbOfLoggerlines(int nbOfDays)
        {
            int nbOfLines = 0;
            ILoggerline last = GetLatestLoggerLine();
            if (last != null)
            {
                DateTime latestDateTimeLoglineToBeUsed = last.ReceivedTime.AddDays(-nbOfDays);

                nbOfLines = eFDbContext.TcLoglines.Where(p =>
                    p.ProbeId == MyTcSensorTag.TcSensorTagId &&
                    p.ReceivedTime >= latestDateTimeLoglineToBeUsed).Count();
            }
            return nbOfLines;
        }

        /// <summary>
        /// Fixed answers per sensor type: for Tc tags the ACD download is not offered and the ACE
        /// download is.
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
        /// Flags the tag for recalculation and saves. The file type changes only when
        /// modifyFileType is true. Without a tag, nothing happens.
        /// </summary>
        public void SetSensorTagMissToUpdateCalculatedData(FileTypeForRecalculation fileType, bool modifyFileType)
        {
            if (MyTcSensorTag != null)
            {
                MyTcSensorTag.MissToUpdateCalculatedData = true;
                if (modifyFileType)
                {
                    MyTcSensorTag.MyfileTypeForRecalculation = fileType;
                }
                UpdateToDB();
            }
        }

        /// <summary>
        /// Clears the recalculation flag and saves, leaving the stored file type as it was. Without
        /// a tag, nothing happens.
        /// </summary>
        public void SetSensorTagMiss_Not_ToUpdateCalculatedData()
        {
            if (MyTcSensorTag != null)
            {
                MyTcSensorTag.MissToUpdateCalculatedData = false;
                UpdateToDB();
            }
        }

        /// <summary>
        /// Deletes in a fixed order, saving after each step: first the lines, then the calculated
        /// data through the base class, then the tag itself. Exceptions are logged and swallowed.
        /// If a later step fails, the earlier deletions stay done and MyTcSensorTag keeps its
        /// value.
        /// </summary>
        public void DeleteSensorTag()
        {
            try
            {
                IQueryable<TcLogline> allTrLogLines = eFDbContext.TcLoglines.
                    Where(trline => trline.ProbeId == MyTcSensorTag.SensorTagId);
                // RemoveRange enumerates the query, loading the matching lines into the context,
                // and marks each one for deletion.
                eFDbContext.TcLoglines.RemoveRange(allTrLogLines);
                eFDbContext.SaveChanges();
                DeleteCalculatedDataEntryInDB(); // delete calc data for TcSensortags

                // The tag is fetched by TcSensorTagId through Find, so it is removed through the
                // instance this context tracks.
                eFDbContext.TcSensorTags.Remove(eFDbContext.TcSensorTags.Find(MyTcSensorTag.TcSensorTagId));
                eFDbContext.SaveChanges();
                MyTcSensorTag = null;
            }
            catch (Exception e)
            {
                string text = "Delete a sensor sensor tag went wrong: " + e.ToString();
                MWebLogger.Log(DateTime.UtcNow, LogSeverity.Warning, Helper.System, text);
            }
        }

        public void UpdateCertificateObjectAndCreateEvtHistory(ISensorTagCertificate certificateObject, bool alsoUpdateWhenFixedValues)
        {
            //No certificates for TcSensorTags
        }

        /// <summary>
        /// FindOrAddSensor_And_UpdateCertificate calls this for existing tags, so sensor data
        /// passed there has no effect for this type.
        /// </summary>
        public void UpdateCertificateAndSensorDataForExistingSensor(object newSensorTag,  object newCertificate)
        {
            //No certificates for TcSensorTags
        }

        /// <summary>
        /// Looks for a different tag of the same customer with the same serial number. Tags are
        /// enumerated in database order and the first one whose id differs from this tag's is
        /// returned; null means this tag's serial is unique for the customer.
        /// </summary>
        public ISensorTag GetSensorTagWithSameSerialNb()
        {
            foreach (TcSensorTag ss in eFDbContext.TcSensorTags.Where(sen=>    
                MyTcSensorTag.SerialNo == sen.SerialNo && sen.CustomerId == MyTcSensorTag.CustomerId))
            {
                //We found a senor with the same number
                if (ss.SensorTagId != MyTcSensorTag.SensorTagId)
                {
                    // return the caller
                    return  ss;
                }
            }

            return null;
        }

        public void CopyLoggerInformationToSensorTag()
        {
        }

        public override ISensorTagCertificate GetCertificateFromDb(int? id)
        {
            return null;    //No certificates for TcSensorTags
        }

        /// <summary>
        /// Copies the in-memory tag onto the row loaded by TcSensorTagId, marks it changed and
        /// saves. A missing row is logged, not thrown, so the save silently does not happen.
        /// </summary>
        protected override void HandleSensorTagDataUpdate()
        {
            int sensortagId = MyTcSensorTag.TcSensorTagId;
            TcSensorTag firstSensortag = eFDbContext.TcSensorTags.Find(sensortagId);
            if (firstSensortag != null)
            {
                firstSensortag.Set(MyTcSensorTag, false, false);
                eFDbContext.Modified(firstSensortag);
                eFDbContext.SaveChanges();
            }
            else
            {
                string text = $"ERROR: A Tc sensor tag cannot be fetched from DB: " +
                                         $"'{MyTcSensorTag.TcSensorTagId}', sn = '{MyTcSensorTag.SerialNo}'";
                MWebLogger.Log(repository, DateTime.UtcNow, LogSeverity.Warning, Helper.System, text);
            }
        }

        /// <summary>
        /// Only writes the method name to the console; Tc tags have no certificate data to store.
        /// </summary>
        protected override void HandleCertificateDataUpdate()
        {
            // This method is yet not in use in this class
            Console.WriteLine($"HandleCertificateDataUpdate");
        }

        protected override void HandleCalculatedDataReference()
        {
            // This method is yet not in use in this class
        }

        /// <summary>
        /// Works on its own context, disposed when the method ends, not on the eFDbContext field. A
        /// tag with id 0 is inserted and reloaded so values set by the database, such as its id,
        /// appear on the object. Otherwise MyTcSensorTag is replaced by a fresh copy from that
        /// context, and unsaved changes on the old object are not carried over. certificateIsNew
        /// stays false.
        /// </summary>
        protected override void HandleNewSensorTagOrCertificate(out bool probeIsNew, out bool certificateIsNew)
        {
            using EFDbContext eFDbContext = new EFDbContext();
            probeIsNew = false;
            certificateIsNew = false;
            try
            {
                if (MyTcSensorTag.TcSensorTagId == 0)
                {
                    probeIsNew = true;
                    eFDbContext.TcSensorTags.Add(MyTcSensorTag);
                    eFDbContext.SaveChanges();
                    eFDbContext.Entry(MyTcSensorTag).Reload();
                }
                else
                {
                    MyTcSensorTag = eFDbContext.TcSensorTags.Find(MyTcSensorTag.TcSensorTagId);
                    eFDbContext.Entry(MyTcSensorTag).Reload();
                }
            }
            catch (DbEntityValidationException e1)
            {
                // Collects every validation message. For example, the messages "A" and "B" become
                // "A; B" in the rethrown exception, which keeps the original error list. Other
                // exceptions propagate unchanged.
                var errorMessages = e1.EntityValidationErrors
                    .SelectMany(x => x.ValidationErrors)
                    .Select(x => x.ErrorMessage);
                var fullErrorMessage = string.Join("; ", errorMessages);
                throw new DbEntityValidationException(e1.Message + "SensorTag: The validation errors are: " +
                                                      fullErrorMessage, e1.EntityValidationErrors);
            }
        }

        public void AddBillEvent(string userName, BillEventType billEventType)
        {
            // Pointers if there are loglines ...
            ILoggerline first = GetFirstLoggerLine();
            ILoggerline last = GetLatestLoggerLine();
            DateTime? firstDT = null;
            DateTime? lastDT = null;
            if (first != null) firstDT = first.ReceivedTime;
            if (last != null) lastDT = last.ReceivedTime;
            int nbOfLines = GetNumberOfLoggerlines();

            // CustomerId.Value throws InvalidOperationException when the tag has no customer. Both
            // event times are the current UTC time, and the count covers all of the tag's lines.
            BillEvent be = new BillEvent
            {
                CustomerId = MyTcSensorTag.CustomerId.Value,
                LoginName = userName,
                TimeForEvent = DateTime.UtcNow,
                MyBillEventType = billEventType,
                MyTimeStamp = firstDT,
                SensorSerialNo = MyTcSensorTag.SerialNo,
                WebApiSensortype = MyTcSensorTag.MySensorTagType,
                MyTimeStamp2 = lastDT,
                NbOfLoglines = nbOfLines,       //Correspond to the orignal nb of rows ...
                NbOfLinesForPeriod = NbOfLoglinesForPeriod.AllLoglines,
                NbOfLinesTime = DateTime.UtcNow,
            };
            eFDbContext.BillEvents.Add(be);
            // Saves at once; the bill event is stored independently of any pending tag changes in
            // the same context.
            eFDbContext.SaveChanges();
        }

        public int GetNumberOfLoggerlines()
        {
            return eFDbContext.TcLoglines.Where(p => p.ProbeId == MyTcSensorTag.SensorTagId).Count();
        }

        /// <summary>
        /// No ICL, ICL module or voltage logger refers to a Tc sensor tag, so all three are
        /// null.
        /// </summary>
        public void ProvideReferencesToRemoteUnits(out IclModule iclModule, out Icl icl, out VoltageLogger voltageLogger)
        {
            iclModule = null;
            icl = null;
            voltageLogger = null;
        }

        /// <summary>
        /// No logger module refers to a Tc sensor tag (see ProvideReferencesToRemoteUnits), so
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
            // When the target customer has no default tag, the method returns without changing
            // anything.
            var toTag = DatabaseLibrary.Helpers.TagHelper.GetDefaultTag(toCustomer);
            if (toTag != null)
            {
                RemoveReferences();

                // Only the tag and customer change. The loglines find the tag by its id through
                // ProbeId, so they stay with it.
                MyTcSensorTag.TagId = toTag.TagId;
                MyTcSensorTag.CustomerId = toCustomer.CustomerId;
                eFDbContext.Modified(MyTcSensorTag);
                eFDbContext.SaveChanges();
            }
        }

        /// <summary>
        /// The customer's Tc sensor tags that still sit under the not-defined tag (the default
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
            // The database filters by customer and tag and sorts by serial; the list is then
            // materialized and cast to the interface.
            return eFDbContext.TcSensorTags.Where(p => p.CustomerId == myCustomerId && p.TagId == notDefTagId).OrderBy(p => p.SerialNo).ToList().Cast<ISensorTag>().ToList();
        }

        /// <summary>
        /// All Tc sensor tags of the customer, ordered by serial number.
        /// </summary>
        public List<ISensorTag> GetAllSensorTags(int myCustomerId)
        {
            return eFDbContext.TcSensorTags.Where(p => p.CustomerId == myCustomerId).OrderBy(p => p.SerialNo).ToList().Cast<ISensorTag>().ToList();
        }

        /// <summary>
        /// Deletes this tag's lines from startTime up to and including endTime in one save, then
        /// marks the tag and tells the data processor in the same way as DeleteLoggerLine does.
        /// </summary>
        public void DeleteLoggerLines(IMsgBrokerStoredConfig msgBrokerStoredConfig, DateTime startTime, DateTime endTime, int customerId, string userName, Guid? userID)
        {
            int sensorTagId = MyTcSensorTag.TcSensorTagId;
            // Both ends are inclusive. RemoveRange loads the matching lines, and one SaveChanges
            // deletes them all. customerId, userName and userID are not used.
            eFDbContext.TcLoglines.RemoveRange(eFDbContext.TcLoglines.Where(p => p.ProbeId == sensorTagId && p.ReceivedTime >= startTime && p.ReceivedTime <= endTime));
            eFDbContext.SaveChanges();
            // Send sensortag data to broker ...
            DataAndSensorBrokerMsg myStrcutWithMsg = new DataAndSensorBrokerMsg
            {
                MySensorTagType = SensorTagType.TcSensorTag,
                TypeOfData = TypeOfDataInBrokerMsg.SensorTagData,
                SensorTagId = MyTcSensorTag.TcSensorTagId,
            };
            // Update sensor tag + logger info
            MyTcSensorTag.MyProcessingState = SensorTagProcessingState.HandlingLoggerlineRemoval;
            eFDbContext.Modified(MyTcSensorTag);
            eFDbContext.SaveChanges();
            // Send a message to force client to re-calculated sensor tag data ...
            MsgBrokerSender msgBrokerSender = new MsgBrokerSender(msgBrokerStoredConfig.MySelectedMessageBrokerTech,
                "TrRawData", msgBrokerStoredConfig.AzureBusQueueNameTr,
                msgBrokerStoredConfig.AzureBusConnectionString);
            byte[] buf = ObjectToByteHandler<DataAndSensorBrokerMsg>.ObjectToByteArray(myStrcutWithMsg);
            string advisoText = $"Selected Msg Broker sender forwards sensorTagType = '{myStrcutWithMsg.MySensorTagType}' with sensor tag id = '{myStrcutWithMsg.SensorTagId}'";
            string ret = msgBrokerSender.ForwardReceivedMsg(buf, advisoText, "RawDataFileHandler", LogSeverity.Information);
            if (ret != null)
            {
                MWebLogger.Log(repository, DateTime.UtcNow, LogSeverity.Information, Helper.System, ret);
            }
        }

        /// <summary>
        /// Number of this tag's lines from startTime up to and including endTime.
        /// </summary>
        public int NumberOfLoggerLines(DateTime startTime, DateTime endTime)
        {
            int sensorTagId = MyTcSensorTag.TcSensorTagId;
            // Counts in the database with both ends inclusive, matching the range
            // DeleteLoggerLines removes.
            return eFDbContext.TcLoglines.Count(p => p.ProbeId == sensorTagId && p.ReceivedTime >= startTime && p.ReceivedTime <= endTime);
        }

        /// <summary>
        /// Tc sensors make no intensive measurements, so every line in the range is listed,
        /// oldest first, whatever includeIntensiveMeasurement says.
        /// </summary>
        public List<IntensivInfo> GetAllIntensivInfoFromLoggerlinesTimelyOrderedFromDBAsNoTracking(DateTime firstDateTime, DateTime lastDateTime, bool includeIntensiveMeasurement, out bool exceptionWasThrown)
        {
            exceptionWasThrown = false;
            int sensorTagId = MyTcSensorTag.TcSensorTagId;
            try
            {
                // Sorting and filtering run in the database. The projection runs in memory after
                // ToList and keeps only the receive time and measurement types of each line.
                return eFDbContext.TcLoglines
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
                // Besides logging and setting the flag, this reader also records an error bit,
                // which the other list readers in this class do not.
                SetAndStoreBitInDetectedSQLErrors(ErrorContants.ErrGetAllIntensivInfoFromLoggerlinesTimelyOrderedFromDB);
                return null;
            }
        }

        /// <summary>
        /// A Tc sensor tag is not connected to a logger module, so this is always false.
        /// </summary>
        public bool DetailsForConnectedLogger(out int loggerId, out ConnectedModuletype connectedModuletype)
        {
            // Both out values are set to their empty defaults before false is returned.
            loggerId = 0;
            connectedModuletype = ConnectedModuletype.NotSet;
            return false;
        }

        /// <summary>
        /// Tc sensor tags have no calculated data, so every wrapper and the alarm are null.
        /// </summary>
        public void GetCalculatedDataForSensor(out ICalculatedDataWrapper c0, out ICalculatedDataWrapper c7, out ICalculatedDataWrapper c30, out ICalculatedDataWrapper cAll, out ICalculatedDataWrapper cAlarm, out ICalculatedDataWrapper cSetAlarm, out ISensorAlarm probeAlarm)
        {
            c0 = null;
            c7 = null;
            c30 = null;
            cAll = null;
            cAlarm = null;
            cSetAlarm = null;
            probeAlarm = null;
        }

        public void GetCalculatedDataForSensor(out ICalculatedDataWrapper c0, out ICalculatedDataWrapper cAlarm, out ICalculatedDataWrapper cSetAlarm)
        {
            // Same as the seven-value overload: Tc tags have no calculated data.
            c0 = null;
            cAlarm = null;
            cSetAlarm = null;
        }

        public ICalculatedData GetCalculatedDataForSensor(int calculatedDataId)
        {
            // Null for any id, as no calculated data exists for Tc tags.
            return null;
        }

        /// <summary>
        /// Tc sensor tags have no time plots.
        /// </summary>
        public List<ITimePlot> GetAllTimePlots()
        {
            // Returns a new empty list on each call, so a caller that adds to it changes no other
            // caller's list.
            return new List<ITimePlot>();
        }
    }
}
