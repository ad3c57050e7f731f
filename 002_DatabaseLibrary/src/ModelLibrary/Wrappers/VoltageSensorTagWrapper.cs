/*
 * Wraps one VoltageSensorTag entity, held in MyVoltageSensorTag, behind the generic sensor-tag
 * interfaces: reading and storing its voltage logger lines, keeping its six calculated-data rows
 * and one alarm row linked, and deleting, moving and billing the tag. Most reads go through the
 * shared eFDbContext given to a constructor, while several writes open a short-lived EFDbContext
 * of their own, so an entity read in one context is not tracked by the other. MyVoltageSensorTag
 * is the state all members share, and many of them read it without a null check, so a constructor
 * or FindOrAddSensor_And_UpdateCertificate has to set it first. Many writes of the tag row go
 * through UpdateToDB into the base class, which this class serves with its protected Handle...
 * overrides. Incoming lines are stored either all at once by StoreAllDataInRange or one by one
 * through AddOrUpdateLogLine, which adds a line or overwrites the line with the same probe id and
 * received time.
 */
using CommonNetCode.MessageBroker;
using CommonNetCode.SensorDll;
using DatabaseLibrary.ModelLibrary;
using DatabaseLibrary.ModelLibrary.Interfaces;
using DatabaseLibrary.ModelLibrary.Wrappers;
using DatabaseLibrary.Repositories;
using ModelLibrary;
using ModelLibrary.DataClasses;
using ModelLibrary.Helpers;
using ModelLibrary.Interfaces;
using ModelLibrary.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Globalization;
using System.Linq;
using System.Net.Http;

namespace ModelLibrary.Wrappers
{
    public class VoltageSensorTagWrapper : SensorTagWrapperCommon, ISensorTagWrapper, ISensorTagAccessAndMaintenance, ISensorTagLoggerlineAccess
    {
        /// <summary>
        /// Several members swap in a different instance, for example one loaded by another context,
        /// so a reference taken earlier may no longer be the wrapped one.
        /// </summary>
        public VoltageSensorTag MyVoltageSensorTag { get; private set; }

        /// <summary>
        /// A fixed label for this sensor type that does not depend on the wrapped tag.
        /// </summary>
        public string MWebConstant { get { return "POT - Potential"; } }

        /// <summary>
        /// Looks the tag up by customer and serial number. A null serial skips the lookup, and a
        /// serial with no match leaves the tag null, so IsValid then returns false instead of the
        /// constructor throwing.
        /// </summary>
        public VoltageSensorTagWrapper(IEFDbContext eFDbContext, IRepository repository,
            int customerId, string SerialNo)
        {
            this.eFDbContext = eFDbContext;
            this.repository = repository;

            if (SerialNo == null)
            {
                return;
            }

            // FirstOrDefault takes one row if the customer has several tags with the same serial,
            // and the query sets no order among them.
            MyVoltageSensorTag = eFDbContext.VoltageSensorTags.Where(p => p.CustomerId == customerId && p.SerialNo == SerialNo).FirstOrDefault();
        }

        /// <summary>
        /// Wraps an entity the caller already holds. No database call is made, and a null argument
        /// is kept as it is.
        /// </summary>
        public VoltageSensorTagWrapper(IEFDbContext eFDbContext, IRepository repository, VoltageSensorTag voltageSensorTag)
        {
            this.eFDbContext = eFDbContext;
            this.repository = repository;

            MyVoltageSensorTag = voltageSensorTag;
        }

        /// <summary>
        /// Unlike the serial-number constructor, a missing key is an error here: Find returns null
        /// and the constructor throws with the id in the message.
        /// </summary>
        public VoltageSensorTagWrapper(IEFDbContext eFDbContext, IRepository repository, int voltageSensorTagId)
        {
            this.eFDbContext = eFDbContext;
            this.repository = repository;

            MyVoltageSensorTag = eFDbContext.VoltageSensorTags.Find(voltageSensorTagId);

            if (MyVoltageSensorTag == null)
            {
                throw new Exception("Sensor tag cannot be found: voltageSensorTagId = '" + voltageSensorTagId.ToString() + "'");
            }
        }

        #region ISensorTagContainer interface

        /// <summary>
        /// The base-class view of the same entity, null while no tag is wrapped.
        /// </summary>
        public override ISensorTag SensorTag { get { return MyVoltageSensorTag; } }

        #endregion

        #region ICustomerIdSettable



        /// <summary>
        /// Reads through the wrapped tag and gives null when there is none. The setter ignores its
        /// value, so the customer changes only through MyVoltageSensorTag.CustomerId, as MoveSensor
        /// does.
        /// </summary>
        public int? CustomerId
        {
            get { return MyVoltageSensorTag?.CustomerId; }
            set { }
        }

        #endregion

        #region VoltageSensorTagWrapper Specific

        /// <summary>
        /// True as soon as one logger line of this tag has the Intensive measurement type. Both
        /// sides are compared as int, and the query stops at the first match.
        /// </summary>
        public bool DoesTheSensorHaveIntensMeas
        {
            get
            {
                VoltLogline intensiveLine;

                intensiveLine = eFDbContext.VoltLoglines.Where(p => p.ProbeId == MyVoltageSensorTag.SensorTagId && (int)p.MeasurementTypes == (int)DataMeasurement.MeasurementTypeEnum.Intensive).FirstOrDefault();

                if (intensiveLine != null)
                {
                    return true;
                }

                return false;
            }
        }

        #region ISensorTagWrapper

        /// <summary>
        /// Voltage sensor tags carry no certificate: reading gives null and setting discards the
        /// value, in line with GetCertificateFromDb.
        /// </summary>
        public override ISensorTagCertificate CertificateObject
        {
            get
            {
                return null;
            }

            set
            {
                // probe does not have a CertificateObject --> do nothing
            }
        }

        /// <summary>
        /// Each read builds a new VoltageAndCertificate around the current tag, so callers never
        /// share one object. The private setter unpacks SensorTag and throws InvalidCastException
        /// if it is not a VoltageSensorTag.
        /// </summary>
        public ISensorTagAndCertificate SensorTagWrapperObjects {
            get
            {
                return new VoltageAndCertificate(MyVoltageSensorTag);
            }

            private set
            {
                MyVoltageSensorTag = (VoltageSensorTag)value.SensorTag;
            }
        }

        /// <summary>
        /// Only checks that a tag is wrapped, not that it is stored, so a new tag with key 0 counts
        /// as valid.
        /// </summary>
        public bool IsValid()
        {
            if (MyVoltageSensorTag != null)
            {
                return true;
            }

            return false;
        }



        /// <summary>
        /// Writes one calculated-data row through a short-lived context. Key 0 adds a new row, and
        /// any other key copies the values through Set onto the stored row with that key. If no
        /// stored row has that key, nothing is saved. In both update cases the caller's object
        /// comes back with key 0.
        /// </summary>
        public void AddCalculatedDataForSensor(ICalculatedDataWrapper cal)
        {
            // The cast throws InvalidCastException if the wrapper holds calculated data of another
            // sensor type.
            CalculatedDataForVoltSensorTag val = (CalculatedDataForVoltSensorTag)cal.CalculatedData;

            using (var context = new EFDbContext())
            {
                if (cal != null)
                {
                    if (val.CalculatedDataForVoltSensorTagId == 0)
                    {
                        context.CalculatedDataForVoltSensorTags.Add(val);
                        context.SaveChanges();
                    }
                    else
                    {
                        int myCalculatedDataId = val.CalculatedDataForVoltSensorTagId;

                        val.CalculatedDataForVoltSensorTagId = 0; // So that Set operation don't overwrite calculatedDataId;

                        // The stored row is found by the key saved before it was cleared: key 42
                        // is kept in myCalculatedDataId, val's key becomes 0, and row 42 is
                        // updated.
                        var calThisVoltageSensorKey = context.CalculatedDataForVoltSensorTags.Find(myCalculatedDataId);
                        if (calThisVoltageSensorKey != null)
                        {
                            calThisVoltageSensorKey.Set(val);
                            context.SaveChanges();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Registers a new voltage tag for the customer under the not-defined tag. It starts from
        /// GetDefaultSensorTag, or from newSensorSetupData1 when that is a VoltageSensorTag, then
        /// overwrites the serial, tag id and customer, stores the tag through UpdateToDB and hands
        /// the wrapped entity back through sensorTag.
        /// </summary>
        public void AddNewSensorToNotDefTag(out ISensorTag sensorTag, Customer myCustomer,
            string serialNo,  ILoggerModule logger, object newSensorSetupData1, object newSensorSetupData2)
        {
            // The tag id is fetched before MyVoltageSensorTag changes, so if this call throws, the
            // wrapper is left as it was.
            int MyNotdefTagId = TagWrapper.GiveMeNotdefTagIdAndCreateIfNotDef(repository, myCustomer);

            MyVoltageSensorTag = GetDefaultSensorTag();
            if (newSensorSetupData1 != null)
            {
                // A new sensor (Unknown) was detected so that info about the new sensor is delivered as Object.
                if (newSensorSetupData1 is VoltageSensorTag)
                {
                    MyVoltageSensorTag = (VoltageSensorTag)newSensorSetupData1;
                }
                else
                {
                    // Any other non-null object is an error, and the message ends with its runtime
                    // type name.
                    throw new Exception("AddNewSensorToNotDefTag: unkwown newSensorSetupData" + newSensorSetupData1.GetType()?.ToString());
                }
            }

            // These three values win even over a supplied VoltageSensorTag, so a tag handed in
            // with another serial or customer is stored under the ones given here.
            MyVoltageSensorTag.SerialNo = serialNo;
            MyVoltageSensorTag.TagId = MyNotdefTagId;
            MyVoltageSensorTag.CustomerId = myCustomer.CustomerId;

            // The entity may still have key 0 here, which is the case
            // HandleNewSensorTagOrCertificate treats as a new row.
            UpdateToDB();
            sensorTag = MyVoltageSensorTag;
        }


        /// <summary>
        /// Returns all logger lines of the sensor ordered by received time.
        /// </summary>
        /// <param name="exceptionWasThrown"></param>
        /// <returns></returns>
        private List<ILoggerline> GetAllLogLinesTimelyOrdered(out bool exceptionWasThrown)
        {
            IEnumerable<VoltLogline> myVoltloglines;

            exceptionWasThrown = false;
            try
            {
                // The query is deferred and runs only at ToList below, so a database error
                // surfaces inside the try. The list returned holds entities tracked by the shared
                // context.
                myVoltloglines = eFDbContext.VoltLoglines
                    .Where(pll => pll.ProbeId == MyVoltageSensorTag.SensorTagId)
                    .OrderBy(pll => pll.ReceivedTime);

                if (myVoltloglines != null)
                {
                    return new List<ILoggerline>(myVoltloglines.ToList());
                }

                return null;
            }
            catch (Exception exc)
            {
                exceptionWasThrown = true;
                string msgStr = "Warning: Exception when requesting GetAllLogLinesTimelyOrdered using  MyVoltageSensorTag sensor tag Id: " +
                    MyVoltageSensorTag.VoltageSensorTagId.ToString() + ": " + exc.ToString();
                // This MWebLogger.Log overload takes no repository, unlike most calls in this
                // class. The caller learns of the failure only through exceptionWasThrown and the
                // null result.
                MWebLogger.Log(DateTime.UtcNow, LogSeverity.Warning, Helper.System, msgStr);
                return null;
            }
        }

        /// <summary>
        /// Returns the lines from nbOfDays before the latest stored line onwards and moves
        /// LatestLogLine to the last line returned. The window is anchored at the stored latest
        /// line, not the current time: with the latest line at 12:00 on day D and nbOfDays 7, lines
        /// from 12:00 on day D−7 are requested. With no LatestLogLine reference the result is null,
        /// no query runs and exceptionInSql stays false.
        /// </summary>
        public List<ILoggerline> GetLoggerlinesTimelyOrderedFromDBAndUpdateMax(int nbOfDays, out bool exceptionInSql)
        {
            List<ILoggerline> myVoltLogLines = null;
            ILoggerline latestLoggerline = GetLatestLoggerLine();

            exceptionInSql = false;
            if (latestLoggerline != null)
            {
                myVoltLogLines = GetAllLoggerlinesTimelyOrderedFromDB(latestLoggerline.ReceivedTime.AddDays(-nbOfDays), true, out exceptionInSql);

                // The reference moves only when the read succeeded and returned lines. The last
                // element of the list is taken as the newest line.
                if (!exceptionInSql && myVoltLogLines != null && myVoltLogLines.Count > 0)
                {
                    MyVoltageSensorTag.LatestLogLine = myVoltLogLines[myVoltLogLines.Count - 1].ProbeLogLineId;
                    UpdateToDB();
                }
            }

            return myVoltLogLines;
        }

        /// <summary>
        /// Returns null with exceptionInSql set on any failure and logs nothing. A count of 0 gives
        /// an empty list.
        /// </summary>
        public List<ILoggerline> GetLastestLoggerlinesTimelyOrderedFromDBAsNoTracking(int nbOfLoggerLines, bool includeIntensiveMeasurement, out bool exceptionInSql)
        {
            exceptionInSql = false;
            try
            {
                List<VoltLogline> tmp;

                // The query takes the newest lines in descending order and then reverses them, so
                // the result holds the last nbOfLoggerLines lines in ascending time order.
                // With includeIntensiveMeasurement false, intensive lines are left out.
                tmp = eFDbContext.VoltLoglines
                    .Where(pll => pll.ProbeId == MyVoltageSensorTag.VoltageSensorTagId &&
                        (includeIntensiveMeasurement || (int)pll.MeasurementTypes != (int)DataMeasurement.MeasurementTypeEnum.Intensive))
                    .OrderByDescending(q => q.ReceivedTime)
                    .Take(nbOfLoggerLines)
                    .AsNoTracking()
                    .ToList();
                tmp.Reverse();                
                // Cast yields the same entity objects typed as ILoggerline. They are untracked, so
                // changing them marks nothing for saving.
                return tmp.Cast<ILoggerline>().ToList();
            }
            catch (Exception)
            {
                exceptionInSql = true;
            }
            return null;
        }

        public List<ITimePlot> GetAllTimePlots()
        {
            // All time plots whose VoltageSensorTagId equals this tag's SensorTagId, loaded before
            // the cast to ITimePlot and returned in no set order.
            return eFDbContext.TimePlotForVoltageLoggers.Where(p => p.VoltageSensorTagId == MyVoltageSensorTag.SensorTagId).ToList().Cast<ITimePlot>().ToList();
        }

        /// <summary>
        /// Provides all references to all  VoltageSensorTag's at the same time.
        /// </summary>
        /// <param name="c0"></param>
        /// <param name="c7"></param>
        /// <param name="c30"></param>
        /// <param name="cAll"></param>
        /// <param name="probeAlarm"></param>
        public void GetCalculatedDataForVoltageSensorTag(out CalculatedDataForVoltSensorTag c0, out CalculatedDataForVoltSensorTag c7,
            out CalculatedDataForVoltSensorTag c30, out CalculatedDataForVoltSensorTag cAll, out CalculatedDataForVoltSensorTag cAlarm, out CalculatedDataForVoltSensorTag cSetAlarm, out ISensorAlarm probeAlarm)
        {
            // This context serves only the existence checks in the repair block below. The rows
            // themselves are read by GetCalculatedDataFromDb in its own context.
            using (EFDbContext efDbContext = new EFDbContext())
            {
                // All outs start as null, so a null tag returns seven nulls without touching the
                // database.
                c0 = null;
                c7 = null;
                c30 = null;
                cAll = null;
                cAlarm = null;
                cSetAlarm = null;
                probeAlarm = null;

                if (MyVoltageSensorTag != null)
                {
                    // First pass: if any of the seven references is not set at all, UpdateToDB
                    // runs and a warning is logged before anything is read. The read below then
                    // shows whether the references are now set.
                    if (MyVoltageSensorTag.CalculatedDataForProbe0Days != null &&
                        MyVoltageSensorTag.CalculatedDataForProbe7Days != null &&
                        MyVoltageSensorTag.CalculatedDataForProbe30Days != null &&
                        MyVoltageSensorTag.CalculatedDataForProbeAll != null &&
                        MyVoltageSensorTag.CalculatedDataForProbeAlarm30days != null &&
                        MyVoltageSensorTag.CalculatedDataForProbeShowSetAlarms != null &&
                        MyVoltageSensorTag.MyProbeAlarmId1 != null)
                    {
                        // OK
                    }
                    else
                    {
                        UpdateToDB();
                        string ss = "A Reference to a calculatedDataForProbe was missing for Voltage Sensor tag= " + MyVoltageSensorTag.VoltageSensorTagId.ToString() + ", " +
                            MyVoltageSensorTag.SerialNo;
                        MWebLogger.Log(this.repository,  DateTime.UtcNow, LogSeverity.Warning, Helper.System, ss);
                    }

                    // Reads the seven rows through the stored references. An unset reference, or
                    // one pointing at a deleted row, gives null.
                    GetCalculatedDataFromDb(out c0, out c7, out c30, out cAll, out cAlarm, out cSetAlarm, out probeAlarm);

                    #region CloseTheGap

                    // Second pass, for references that are set but point at no row: each reference
                    // whose row Find cannot get is cleared, UpdateToDB runs again, and the rows
                    // are read once more. For example, if row 17 behind
                    // CalculatedDataForProbe7Days was deleted, only that reference becomes null.
                    if (c0 == null || c7 == null || c30 == null || cAll == null || cAlarm == null || cSetAlarm == null || probeAlarm == null)
                    {
                        string ssA = "Faulty reference stored to  a calculatedDataForProbe or Alarm for  VoltagesensorTagId= " + MyVoltageSensorTag.VoltageSensorTagId.ToString() +
                            MyVoltageSensorTag.SerialNo;
                        MWebLogger.Log(this.repository, DateTime.UtcNow, LogSeverity.Warning, Helper.System, ssA);

                        // Missing data 0 days,
                        if (efDbContext.CalculatedDataForVoltSensorTags.Find(MyVoltageSensorTag.CalculatedDataForProbe0Days) == null)
                        {
                            // Clearing turns a dangling reference into the unset case, which
                            // HandleCalculatedDataReference fills with a fresh row.
                            MyVoltageSensorTag.CalculatedDataForProbe0Days = null;
                        }

                        // Missing  7 days,
                        if (efDbContext.CalculatedDataForVoltSensorTags.Find(MyVoltageSensorTag.CalculatedDataForProbe7Days) == null)
                        {
                            MyVoltageSensorTag.CalculatedDataForProbe7Days = null;
                        }

                        if (efDbContext.CalculatedDataForVoltSensorTags.Find(MyVoltageSensorTag.CalculatedDataForProbe30Days) == null)
                        {
                            MyVoltageSensorTag.CalculatedDataForProbe30Days = null;
                        }

                        if (efDbContext.CalculatedDataForVoltSensorTags.Find(MyVoltageSensorTag.CalculatedDataForProbeAll) == null)
                        {
                            MyVoltageSensorTag.CalculatedDataForProbeAll = null;
                        }

                        if (efDbContext.CalculatedDataForVoltSensorTags.Find(MyVoltageSensorTag.CalculatedDataForProbeAlarm30days) == null)
                        {
                            MyVoltageSensorTag.CalculatedDataForProbeAlarm30days = null;
                        }

                        if (efDbContext.CalculatedDataForVoltSensorTags.Find(MyVoltageSensorTag.CalculatedDataForProbeShowSetAlarms) == null)
                        {
                            MyVoltageSensorTag.CalculatedDataForProbeShowSetAlarms = null;
                        }

                        // The alarm reference is checked against VoltageSensorTagAlarms, not the
                        // calculated-data table.
                        if (efDbContext.VoltageSensorTagAlarms.Find(MyVoltageSensorTag.MyProbeAlarmId1) == null)
                        {
                            MyVoltageSensorTag.MyProbeAlarmId1 = null;
                        }

                        // One UpdateToDB covers every cleared reference at once, after all slots
                        // have been checked.
                        UpdateToDB();

                        // The result of this second read is what the caller gets, even if some
                        // slots are still null. That case is only logged below.
                        GetCalculatedDataFromDb(out c0, out c7, out c30, out cAll, out cAlarm, out cSetAlarm, out probeAlarm);

                        // We failed to close the gap ...
                        if (c0 == null || c7 == null || c30 == null || cAll == null || cAlarm == null || cSetAlarm == null || probeAlarm == null)
                        {
                            string ssB = "SERIOUS ERROR: Unsuccessfull attempt to recreate references to a GetCalculatedDataForVoltageSensorTag for id = " +
                                MyVoltageSensorTag.VoltageSensorTagId.ToString() + ", " + MyVoltageSensorTag.SerialNo;
                            MWebLogger.Log(this.repository, DateTime.UtcNow, LogSeverity.Warning, Helper.System, ssB);
                        }
                    }

                    #endregion CloseTheGap
                }
            }
        }

        /// <summary>
        /// Get reference to calculatedDataForSensors as calculated data wrappers.
        /// </summary>
        /// <param name="c0"></param>
        /// <param name="c7"></param>
        /// <param name="c30"></param>
        /// <param name="cAll"></param>
        /// <param name="probeAlarm"></param>
        public void GetCalculatedDataForSensor(out ICalculatedDataWrapper c0, out ICalculatedDataWrapper c7, out ICalculatedDataWrapper c30, out ICalculatedDataWrapper cAll, out ICalculatedDataWrapper cAlarm, out ICalculatedDataWrapper cSetAlarm, out ISensorAlarm probeAlarm)
        {
            CalculatedDataForVoltSensorTag r1;
            CalculatedDataForVoltSensorTag r2;
            CalculatedDataForVoltSensorTag r3;
            CalculatedDataForVoltSensorTag r4;
            CalculatedDataForVoltSensorTag r5;
            CalculatedDataForVoltSensorTag r6;

            // Runs the full check-and-repair of GetCalculatedDataForVoltageSensorTag, then wraps
            // each row. A wrapper is built even around a null row, so a non-null wrapper does not
            // prove that the row exists.
            GetCalculatedDataForVoltageSensorTag(out r1, out r2, out r3, out r4, out r5, out r6, out probeAlarm);

            // The wrappers share this wrapper's eFDbContext and repository, though the rows came
            // from a short-lived context and eFDbContext does not track them.
            c0 = new CalculatedDataForVoltSensorTagWrapper(r1, this.eFDbContext, this.repository);
            c7 = new CalculatedDataForVoltSensorTagWrapper(r2, this.eFDbContext, this.repository);
            c30 = new CalculatedDataForVoltSensorTagWrapper(r3, this.eFDbContext, this.repository);
            cAll = new CalculatedDataForVoltSensorTagWrapper(r4, this.eFDbContext, this.repository);
            cAlarm = new CalculatedDataForVoltSensorTagWrapper(r5, this.eFDbContext, this.repository);
            cSetAlarm = new CalculatedDataForVoltSensorTagWrapper(r6, this.eFDbContext, this.repository);
        }

        /// <summary>
        /// Takes the same repair path as the seven-out overload but wraps only the 0-day, alarm and
        /// set-alarm rows. The other three rows and the alarm are read and then dropped.
        /// </summary>
        public void GetCalculatedDataForSensor(out ICalculatedDataWrapper c0, out ICalculatedDataWrapper cAlarm, out ICalculatedDataWrapper cSetAlarm)
        {
            CalculatedDataForVoltSensorTag r1;
            CalculatedDataForVoltSensorTag r2;
            CalculatedDataForVoltSensorTag r3;
            CalculatedDataForVoltSensorTag r4;
            CalculatedDataForVoltSensorTag r5;
            CalculatedDataForVoltSensorTag r6;
            ISensorAlarm probeAlarm;

            GetCalculatedDataForVoltageSensorTag(out r1, out r2, out r3, out r4, out r5, out r6, out probeAlarm);

            c0 = new CalculatedDataForVoltSensorTagWrapper(r1, this.eFDbContext, this.repository);
            cAlarm = new CalculatedDataForVoltSensorTagWrapper(r5, this.eFDbContext, this.repository);
            cSetAlarm = new CalculatedDataForVoltSensorTagWrapper(r6, this.eFDbContext, this.repository);
        }

        /// <summary>
        /// Returns the calculated data with the given id.
        /// </summary>
        /// <param name="calculatedDataId"></param>
        /// <returns></returns>
        public ICalculatedData GetCalculatedDataForSensor(int calculatedDataId)
        {
            // A lookup by key alone: any voltage calculated-data row is returned, whether or not
            // this tag refers to it, and null when the key is absent.
            return eFDbContext.CalculatedDataForVoltSensorTags.Find(calculatedDataId);
        }

        public ILoggerline GetFirstLoggerLine()
        {
            // Follows the stored FirstLogLine reference and does not query by time. It gives null
            // when the reference is unset. GetFirstLoggerline is the query that finds the earliest
            // line.
            if (MyVoltageSensorTag.FirstLogLine != null)
            {
                return eFDbContext.VoltLoglines.Find(MyVoltageSensorTag.FirstLogLine);
            }
            return null;
        }

        public ILoggerline GetLatestLoggerLine()
        {
            // Uses the stored LatestLogLine reference, so the result is only as fresh as the last
            // update of that reference. GetLastLoggerline queries for the newest line instead.
            if (MyVoltageSensorTag.LatestLogLine != null)
            {
                return eFDbContext.VoltLoglines.Find(MyVoltageSensorTag.LatestLogLine);
            }

            return null;
        }

        public ISensorAlarm GetProbeAlarmId1()
        {
            // Follows MyProbeAlarmId1 into VoltageSensorTagAlarms through the shared context.
            return eFDbContext.VoltageSensorTagAlarms.Find(MyVoltageSensorTag.MyProbeAlarmId1);
        }
        public void StoreProbeAlarmId1(ISensorAlarm pa)
        {
            // Saves changes to an alarm row that already exists, so key 0, meaning not yet stored,
            // is rejected. The cast throws InvalidCastException for an alarm of another sensor
            // type, and the tag's MyProbeAlarmId1 is not changed here.
            if (pa.SensorAlarmId == 0)
            {
                throw new Exception("StoreProbeAlarmId1(ISensorAlarm pa): pa.SensorAlarmId == 0)");
            }

            eFDbContext.Modified((VoltageSensorTagAlarm)pa);
            eFDbContext.SaveChanges();
        }

        /// <summary>
        /// Recomputes the FirstLogLine reference by querying for the earliest line. A found line
        /// sets the reference, a tag with no lines clears it, and both cases are saved with
        /// UpdateToDB. On a query error the reference stays as it was, the
        /// ErrUpdateFirstLoggerlineFromDB bit is recorded instead, and the return value is null.
        /// </summary>
        public ILoggerline UpdateFirstLoggerlineFromDB(out bool exceptionInSql)
        {
            ILoggerline vll = (VoltLogline)GetFirstLoggerline(out exceptionInSql);

            if (!exceptionInSql)
            {
                if (vll != null)
                {
                    MyVoltageSensorTag.FirstLogLine = vll.ProbeLogLineId;
                }
                else
                {
                    MyVoltageSensorTag.FirstLogLine = null;
                }

                UpdateToDB();
            }
            else
            {
                SetAndStoreBitInDetectedSQLErrors(ErrorContants.ErrUpdateFirstLoggerlineFromDB);
            }
            return vll;
        }

        public ILoggerline UpdateLastLoggerLineFromDB(out bool exceptionInSql)
        {
            ILoggerline loggerline;

            // The mirror of UpdateFirstLoggerlineFromDB for LatestLogLine. It uses the newest line
            // by received time and records its own error bit.
            loggerline = (VoltLogline)GetLastLoggerline(out exceptionInSql);

            if (!exceptionInSql)
            {
                if (loggerline != null)
                {
                    MyVoltageSensorTag.LatestLogLine = loggerline.ProbeLogLineId;
                }
                else
                {
                    MyVoltageSensorTag.LatestLogLine = null;
                }

                UpdateToDB();
            }
            else
            {
                SetAndStoreBitInDetectedSQLErrors(ErrorContants.ErrUpdateLastLoggerLineFromDB);
            }

            return loggerline;
        }
        #endregion

        #region SensorWrapperCommon

        protected override void HandleSensorTagDataUpdate()
        {
            // Copies the in-memory tag onto a freshly loaded row in a short-lived context and
            // saves it, so the shared context's tracking plays no part. The row is found by
            // VoltageSensorTagId. If it is gone, nothing is written and only a warning is logged.
            using (var context = new EFDbContext())
            {
                int voltageSensorTagId = MyVoltageSensorTag.VoltageSensorTagId;

                VoltageSensorTag voltageSensorTagDB = context.VoltageSensorTags.Find(voltageSensorTagId);

                if (voltageSensorTagDB != null)
                {
                    // Set copies the wrapped entity's values onto the loaded row, which is then
                    // marked modified and saved.
                    voltageSensorTagDB.Set(MyVoltageSensorTag, false, false);
                    context.Modified(voltageSensorTagDB);
                    context.SaveChanges();
                }
                else
                {
                    string ss = "ERROR: A voltage sensor tag cannot be fetched from DB: '" + MyVoltageSensorTag.VoltageSensorTagId.ToString() +
                        "', sn = '" + MyVoltageSensorTag.SerialNo + "'";
                    MWebLogger.Log(this.repository, DateTime.UtcNow, LogSeverity.Warning, Helper.System, ss);
                }
            }
        }

        /// <summary>
        /// Voltage tags have no certificate, so this step only writes a line to the console.
        /// </summary>
        protected override void HandleCertificateDataUpdate()
        {
            Console.WriteLine("HandleCertificateDataUpdate");
        }

        protected override void HandleNewSensorTagOrCertificate(out bool probeIsNew, out bool certificateIsNew)
        {
            // Makes sure the wrapped tag exists as a row. Key 0 means new: the entity is added and
            // saved, after which it carries its stored key, and probeIsNew is set. Otherwise the
            // wrapper switches to the instance loaded by this short-lived context.
            // certificateIsNew stays false in every case.
            using (var context = new EFDbContext())
            {
                probeIsNew = false;
                certificateIsNew = false;

                try
                {
                    if (MyVoltageSensorTag.VoltageSensorTagId == 0)
                    {
                        probeIsNew = true;
                        context.VoltageSensorTags.Add(MyVoltageSensorTag);
                        context.SaveChanges();
                        // Reload overwrites the entity with the values as stored, including any
                        // the database set itself.
                        context.Entry(MyVoltageSensorTag).Reload();
                    }
                    else
                    {
                        // From here MyVoltageSensorTag belongs to a context that is disposed at
                        // the end of the using block. In-memory changes on the previous instance
                        // that were not saved are not carried over.
                        MyVoltageSensorTag = context.VoltageSensorTags.Find(MyVoltageSensorTag.VoltageSensorTagId);
                        context.Entry(MyVoltageSensorTag).Reload();
                    }
                }
                catch (System.Data.Entity.Validation.DbEntityValidationException ee)
                {
                    // Flattens every validation error of every entity into one message joined by
                    // "; ", so errors "A" and "B" end in "The validation errors are: A; B". It
                    // then rethrows with the original error list.
                    var errorMessages = ee.EntityValidationErrors.SelectMany(x => x.ValidationErrors).Select(x => x.ErrorMessage);
                    var fullErrorMessage = string.Join("; ", errorMessages);
                    throw new System.Data.Entity.Validation.DbEntityValidationException(ee.Message + "SensorTag: The validation errors are: " + fullErrorMessage, ee.EntityValidationErrors);
                }
            }
        }

        /// <summary>
        /// Stores one calculated-data row in its own context and returns nothing. For an added row,
        /// the caller reads the new key back from the same object afterwards, as
        /// HandleCalculatedDataReference does. A null argument does nothing.
        /// </summary>
        private void AddCalculatedDataForVoltageSensorTag(CalculatedDataForVoltSensorTag cal)
        {
            using (var context = new EFDbContext())
            {
                if (cal != null)
                {
                    if (cal.CalculatedDataForVoltSensorTagId == 0)
                    {
                        context.CalculatedDataForVoltSensorTags.Add(cal);
                        context.SaveChanges();
                    }
                    else
                    {
                        // For an update, the stored row is found by the saved key and each listed
                        // field is copied by hand, so a field missing from this list keeps its
                        // stored value. If the key matches no row, nothing is saved and the
                        // caller's object is left with key 0.
                        int calculatedDataId = cal.CalculatedDataForVoltSensorTagId;

                        cal.CalculatedDataForVoltSensorTagId = 0; // So that Set operation don't overwrite calculatedDataId;
                        var calThisVoltageSensorKey = context.CalculatedDataForVoltSensorTags.Find(calculatedDataId);

                        if (calThisVoltageSensorKey != null)
                        {
                            calThisVoltageSensorKey.Edc = cal.Edc;
                            calThisVoltageSensorKey.Edc1 = cal.Edc1;
                            calThisVoltageSensorKey.EirFree = cal.EirFree;
                            calThisVoltageSensorKey.EirFree1 = cal.EirFree1;
                            calThisVoltageSensorKey.Iac = cal.Iac;
                            calThisVoltageSensorKey.Idc = cal.Idc;
                            calThisVoltageSensorKey.Jac = cal.Jac;
                            calThisVoltageSensorKey.Jdc = cal.Jdc;
                            calThisVoltageSensorKey.Jdc1 = cal.Jdc1;
                            calThisVoltageSensorKey.Rc = cal.Rc;
                            calThisVoltageSensorKey.Rr = cal.Rr;
                            calThisVoltageSensorKey.Rs = cal.Rs;
                            calThisVoltageSensorKey.Thickness = cal.Thickness;
                            calThisVoltageSensorKey.Uac = cal.Uac;
                            calThisVoltageSensorKey.Vcorr = cal.Vcorr;
                            calThisVoltageSensorKey.LatestAsDateTime = cal.LatestAsDateTime;
                            calThisVoltageSensorKey.EdcDate = cal.EdcDate;
                            calThisVoltageSensorKey.EirFreeDate = cal.EirFreeDate;
                            calThisVoltageSensorKey.IacDate = cal.IacDate;
                            calThisVoltageSensorKey.IdcDate = cal.IdcDate;
                            calThisVoltageSensorKey.JacDate = cal.JacDate;
                            calThisVoltageSensorKey.JdcDate = cal.JdcDate;
                            calThisVoltageSensorKey.RcDate = cal.RcDate;
                            calThisVoltageSensorKey.RrDate = cal.RrDate;
                            calThisVoltageSensorKey.RsDate = cal.RsDate;
                            calThisVoltageSensorKey.ThicknessDate = cal.ThicknessDate;
                            calThisVoltageSensorKey.UacDate = cal.UacDate;
                            calThisVoltageSensorKey.VcorrDate = cal.VcorrDate;
                            calThisVoltageSensorKey.Eoff = cal.Eoff;
                            calThisVoltageSensorKey.EoffDate = cal.EoffDate;
                            calThisVoltageSensorKey.EoffStructure = cal.EoffStructure;
                            calThisVoltageSensorKey.EoffStructure1 = cal.EoffStructure1;
                            calThisVoltageSensorKey.EoffStructureDate = cal.EoffStructureDate;
                            calThisVoltageSensorKey.TooManyLogLines = cal.TooManyLogLines;

                            // One save writes all copied fields. The caller's cal object itself is
                            // never attached to this context.
                            context.SaveChanges();
                        }
                    }
                }
            }
        }

        protected override void HandleCalculatedDataReference()
        {
            // Creates whatever rows the tag lacks: each null calculated-data reference gets a new
            // empty row, and a null alarm reference gets a new alarm row, each stamped with this
            // tag's id. Set references are left alone even if their row is gone;
            // GetCalculatedDataForVoltageSensorTag clears those first.
            using (var context = new EFDbContext())
            {
                int voltageSensorTagId = MyVoltageSensorTag.SensorTagId;
                // If no row has this id, Find returns null and the Entry call below throws.
                VoltageSensorTag voltageSensorTagDB = context.VoltageSensorTags.Find(voltageSensorTagId);
                CalculatedDataForVoltSensorTag newCalculatedData;

                context.Entry(voltageSensorTagDB).Reload();  // to avoid old chached objects

                if (voltageSensorTagDB.CalculatedDataForProbe0Days == null)
                {
                    newCalculatedData = new CalculatedDataForVoltSensorTag();
                    newCalculatedData.SensorTagId = voltageSensorTagDB.VoltageSensorTagId;
                    // AddCalculatedDataForVoltageSensorTag saves the new row in its own context,
                    // and the key it gets there is written into the tag on the next line. If the
                    // 0-day row gets key 305, CalculatedDataForProbe0Days becomes 305.
                    AddCalculatedDataForVoltageSensorTag(newCalculatedData);
                    voltageSensorTagDB.CalculatedDataForProbe0Days = newCalculatedData.CalculatedDataForVoltSensorTagId;
                }

                if (voltageSensorTagDB.CalculatedDataForProbe7Days == null)
                {
                    newCalculatedData = new CalculatedDataForVoltSensorTag();
                    newCalculatedData.SensorTagId = voltageSensorTagDB.VoltageSensorTagId;
                    AddCalculatedDataForVoltageSensorTag(newCalculatedData);
                    voltageSensorTagDB.CalculatedDataForProbe7Days = newCalculatedData.CalculatedDataForVoltSensorTagId;
                }

                if (voltageSensorTagDB.CalculatedDataForProbe30Days == null)
                {
                    newCalculatedData = new CalculatedDataForVoltSensorTag();
                    newCalculatedData.SensorTagId = voltageSensorTagDB.VoltageSensorTagId;
                    AddCalculatedDataForVoltageSensorTag(newCalculatedData);
                    voltageSensorTagDB.CalculatedDataForProbe30Days = newCalculatedData.CalculatedDataForVoltSensorTagId;
                }

                if (voltageSensorTagDB.CalculatedDataForProbeAll == null)
                {
                    newCalculatedData = new CalculatedDataForVoltSensorTag();
                    newCalculatedData.SensorTagId = voltageSensorTagDB.VoltageSensorTagId;
                    AddCalculatedDataForVoltageSensorTag(newCalculatedData);
                    voltageSensorTagDB.CalculatedDataForProbeAll = newCalculatedData.CalculatedDataForVoltSensorTagId;
                }

                if (voltageSensorTagDB.CalculatedDataForProbeAlarm30days == null)
                {
                    newCalculatedData = new CalculatedDataForVoltSensorTag();
                    newCalculatedData.SensorTagId = voltageSensorTagDB.VoltageSensorTagId;
                    AddCalculatedDataForVoltageSensorTag(newCalculatedData);
                    voltageSensorTagDB.CalculatedDataForProbeAlarm30days = newCalculatedData.CalculatedDataForVoltSensorTagId;
                }

                if (voltageSensorTagDB.CalculatedDataForProbeShowSetAlarms == null)
                {
                    newCalculatedData = new CalculatedDataForVoltSensorTag();
                    newCalculatedData.SensorTagId = voltageSensorTagDB.VoltageSensorTagId;
                    AddCalculatedDataForVoltageSensorTag(newCalculatedData);
                    voltageSensorTagDB.CalculatedDataForProbeShowSetAlarms = newCalculatedData.CalculatedDataForVoltSensorTagId;
                }

                if (voltageSensorTagDB.MyProbeAlarmId1 == null)
                {
                    VoltageSensorTagAlarm newProbeAlarm = new VoltageSensorTagAlarm();
                    newProbeAlarm.SensorTagId = voltageSensorTagDB.VoltageSensorTagId;
                    // Unlike the calculated rows, the alarm row is added through this method's own
                    // context and saved at once, so its key exists before it is copied into the
                    // tag.
                    context.VoltageSensorTagAlarms.Add(newProbeAlarm);
                    context.SaveChanges();
                    if (newProbeAlarm != null)
                    {
                        voltageSensorTagDB.MyProbeAlarmId1 = newProbeAlarm.VoltageSensorTagAlarmId;
                    }
                }

                // This save writes the new references into the tag row. Without it, the new rows
                // would exist with no tag pointing at them.
                context.SaveChanges();
                context.Entry(voltageSensorTagDB).Reload();

                // The wrapper now holds the instance from this context, reloaded after the save,
                // so it shows the stored references. Any in-memory change not saved earlier is
                // replaced.
                MyVoltageSensorTag = voltageSensorTagDB;
            }
        }

        /// <summary>
        /// Hands over to the base UpdateToDBCommon. The Handle... overrides in this class are the
        /// voltage-specific steps it works with.
        /// </summary>
        public override void UpdateToDB()
        {
            UpdateToDBCommon();
        }

        public void Reload()
        {
            // Find returns the instance eFDbContext already tracks for this key without reading
            // the database. The values are therefore refreshed from storage only when the context
            // does not track that tag yet.
            MyVoltageSensorTag = eFDbContext.VoltageSensorTags.Find(MyVoltageSensorTag.VoltageSensorTagId);
        }

        public void DeleteLoggerLine(IMsgBrokerStoredConfig msgBrokerStoredConfig, int loggerLineID, int customerId, string userName, Guid? userID)
        {
            // Removes one logger line by key through the shared context, marks the tag Modified
            // and sends a JustBeenModified message for this tag. The key is not checked against
            // this tag. The line is deleted and the tag's state saved before the message goes out.
            VoltLogline voltLogline = eFDbContext.VoltLoglines.Find(loggerLineID);
            eFDbContext.VoltLoglines.Remove(voltLogline);
            eFDbContext.SaveChanges();

            DataAndSensorBrokerMsg queueElement = new DataAndSensorBrokerMsg
            {
                MySensorTagType = SensorTagType.Voltage,
                TypeOfData = TypeOfDataInBrokerMsg.JustBeenModified,
                SensorTagId = MyVoltageSensorTag.VoltageSensorTagId
            };

            // The processing state is set to Modified and saved through the shared context before
            // any message is built.
            MyVoltageSensorTag.MyProcessingState = SensorTagProcessingState.Modified;
            eFDbContext.Modified(MyVoltageSensorTag);
            eFDbContext.SaveChanges();

            // Message for raw data file handler to refresh output files.
            MsgBrokerSender messageSender = new MsgBrokerSender(msgBrokerStoredConfig.MySelectedMessageBrokerTech, "TrRawData", msgBrokerStoredConfig.AzureBusQueueNameTr, msgBrokerStoredConfig.AzureBusConnectionString);
            // The message body is the serialized DataAndSensorBrokerMsg, and msgX is a readable
            // description handed to the sender along with the bytes.
            byte[] msgAsByteArray = ObjectToByteHandler<DataAndSensorBrokerMsg>.ObjectToByteArray(queueElement);
            var msgX = "Selected Msg Broker sender forwards sensorTagType = '" + queueElement.MySensorTagType + "' " + "with sensor tag id = '" + queueElement.SensorTagId + "'";

            string originalMsg = messageSender.ForwardReceivedMsg(msgAsByteArray, msgX, "RawDataFileHandler", LogSeverity.Information);

            // A non-null string returned by the sender is logged as Information.
            if (originalMsg != null)
            {
                MWebLogger.Log(this.repository, DateTime.UtcNow, LogSeverity.Information, Helper.System, originalMsg);
            }
        }

        public ILoggerline GetLoggerLine(int loggerLineId)
        {
            // A lookup by key only; the line is not checked to belong to this tag.
            return eFDbContext.VoltLoglines.Find(loggerLineId);
        }
        public List<IntensivInfo> GetAllIntensivInfoFromLoggerlinesTimelyOrderedFromDBAsNoTracking(DateTime firstDateTime, DateTime lastDateTime, bool includeIntensiveMeasurement, out bool exceptionWasThrown)
        {
            // Returns only the received time and measurement type of each line from firstDateTime
            // onwards, oldest first, instead of whole lines. With includeIntensiveMeasurement
            // false, intensive lines are filtered out in the query.
            exceptionWasThrown = false;
            try
            {
                if (includeIntensiveMeasurement)
                {
                    return eFDbContext.VoltLoglines
                        .Where(pll => pll.ProbeId == MyVoltageSensorTag.SensorTagId && pll.ReceivedTime >= firstDateTime)
                        .OrderBy(q => q.ReceivedTime)
                        .Select((pll) => new IntensivInfo { ReceivedTime = pll.ReceivedTime, MyMeasurementType = pll.MeasurementTypes })
                        .AsNoTracking()
                        .ToList();
                }
                else
                {
                    return eFDbContext.VoltLoglines
                        .Where(pll => pll.ProbeId == MyVoltageSensorTag.SensorTagId && pll.ReceivedTime >= firstDateTime &&
                        (int)pll.MeasurementTypes != (int)DataMeasurement.MeasurementTypeEnum.Intensive)
                        .OrderBy(q => q.ReceivedTime)
                        .Select((pll) => new IntensivInfo { ReceivedTime = pll.ReceivedTime, MyMeasurementType = pll.MeasurementTypes })
                        .AsNoTracking()
                        .ToList();
                }
            }
            catch (Exception exc)
            {
                // On failure the error is logged, the
                // ErrGetAllIntensivInfoFromLoggerlinesTimelyOrderedFromDB bit is recorded, and
                // null is returned with exceptionWasThrown set.
                string msgStr = "Warning: Exception when requesting GetAllIntensivInfoFromLoggerlinesTimelyOrderedFromDB using  MyVoltageSensorTag.SensorTagId: " +
                    MyVoltageSensorTag.SensorTagId.ToString() + ": " + exc.ToString();
                MWebLogger.Log(DatabaseLibrary.Repositories.Repository.UniqueInstance, DateTime.UtcNow, LogSeverity.Warning, Helper.System, msgStr);
                exceptionWasThrown = true;

                SetAndStoreBitInDetectedSQLErrors(ErrorContants.ErrGetAllIntensivInfoFromLoggerlinesTimelyOrderedFromDB);
                return null;
            }
        }
        public int GetNbOfLoggerlines(out bool noErrorOcurred)
        {
            // Counts every line of this tag. On failure it returns 0 with noErrorOcurred false, so
            // callers must check the flag to tell an error from a tag with no lines.
            noErrorOcurred = true;
            try
            {
                return eFDbContext.VoltLoglines.Where(p => p.ProbeId == MyVoltageSensorTag.VoltageSensorTagId).Count<VoltLogline>();
            }
            catch (Exception exc)
            {
                noErrorOcurred = false;

                // These defaults keep the log message buildable when no tag is wrapped: id -1 and
                // an empty serial.
                int myVoltId = -1;
                string mySn = null;

                if (MyVoltageSensorTag != null)
                {
                    myVoltId = MyVoltageSensorTag.VoltageSensorTagId;
                    mySn = MyVoltageSensorTag.SerialNo;
                }
                string ss = "ERROR: GetNbOfLoggerlines: Voltage SensorTag Id = " + myVoltId.ToString() + ", SN = " + mySn +
                    ", Exception: " + exc.ToString();
                MWebLogger.Log(this.repository, DateTime.UtcNow, LogSeverity.Warning, Helper.System, ss);

                return 0;
            }
        }

        public int GetNbOfLoggerlines(DateTime dateTimeFromDate)
        {
            // Counts lines received at or after the given time, with no upper bound and no error
            // handling, so an exception reaches the caller.
            return eFDbContext.VoltLoglines.Where(p => p.ProbeId == MyVoltageSensorTag.SensorTagId && p.ReceivedTime >= dateTimeFromDate).Count<VoltLogline>();
        }

        public int GetNbOfLoggerlines(int nbOfDays)
        {
            DateTime myFirstDateTime;
            int count = 0;
            ILoggerline myLatestLoggerLine;

            // The window is anchored at the stored latest line: with that line at time T and
            // nbOfDays 30, lines from T minus 30 days onwards are counted. No LatestLogLine
            // reference gives 0 without a query, the same answer as a tag with no lines.
            myLatestLoggerLine = GetLatestLoggerLine();
            if (myLatestLoggerLine != null)
            {
                myFirstDateTime = myLatestLoggerLine.ReceivedTime.AddDays(-nbOfDays);
                count = eFDbContext.VoltLoglines
                    .Where(p => p.ProbeId == MyVoltageSensorTag.VoltageSensorTagId && p.ReceivedTime >= myFirstDateTime)
                    .Count<VoltLogline>();
            }
            return count;
        }

        /// <summary>
        /// Fixed answers for voltage tags: the ACD download option does not apply, the ACE option
        /// does.
        /// </summary>
        public bool DownloadOfAcdFileOptionIsRelevant()
        {
            return false;
        }
        public bool DownloadOfAceFileOptionIsRelevant()
        {
            return true;
        }

        public void SetSensorTagMissToUpdateCalculatedData(FileTypeForRecalculation fileType, bool modifyFileType)
        {
            // Sets the flag that calculated data still needs updating and saves through
            // UpdateToDB. The file type is replaced only when modifyFileType is true, so a call
            // with false keeps the type from an earlier request. Without a wrapped tag nothing
            // happens.
            if (MyVoltageSensorTag != null)
            {
                MyVoltageSensorTag.MissToUpdateCalculatedData = true;
                if (modifyFileType)
                {
                    MyVoltageSensorTag.MyfileTypeForRecalculation = fileType;
                }
                UpdateToDB();
            }
        }
        public void SetSensorTagMiss_Not_ToUpdateCalculatedData()
        {
            // Clears the flag and saves. The stored file type is left as it is.
            if (MyVoltageSensorTag != null)
            {
                MyVoltageSensorTag.MissToUpdateCalculatedData = false;
                UpdateToDB();
            }
        }

        protected override void DelCalculatedDataForSensorTag(int calculatedDataForSensorTagId)
        {
            using (var context = new EFDbContext())
            {
                // Deletes one calculated-data row by key in a short-lived context. A key with no
                // row is ignored.
                CalculatedDataForVoltSensorTag userToRemove = context.CalculatedDataForVoltSensorTags.Find(calculatedDataForSensorTagId);

                if (userToRemove != null)
                {
                    context.CalculatedDataForVoltSensorTags.Remove(userToRemove);
                    context.SaveChanges();
                }
            }
        }

        /// <summary>
        ///  Deletes the logger lines, the calculated data and the sensor tag itself.
        /// </summary>
        public void DeleteSensorTag()
        {
            // Deletes in this order: the lines, saved in their own step, then the calculated data
            // through DeleteCalculatedDataEntryInDB, then the tag row, and finally clears the
            // wrapper. Each step saves on its own, so an exception partway leaves the earlier
            // deletions in place. The exception is logged and not rethrown.
            try
            {
                // a. Delete all data for a sensor, se https://entityframeworkcore.com/dbset-remove-range
                var toBeDeletedResults = this.eFDbContext.VoltLoglines.Where(line => line.ProbeId == this.MyVoltageSensorTag.SensorTagId);

                // RemoveRange enumerates the query, so every matching line is loaded into the
                // shared context before it is marked deleted.
                this.eFDbContext.VoltLoglines.RemoveRange(toBeDeletedResults);
                this.eFDbContext.SaveChanges();

                // Delete CalculatedDataForSensors
                this.DeleteCalculatedDataEntryInDB();

                eFDbContext.VoltageSensorTags.Remove(eFDbContext.VoltageSensorTags.Find(this.MyVoltageSensorTag.VoltageSensorTagId));
                eFDbContext.SaveChanges();
                // After a successful delete the wrapper holds no tag: IsValid is false, and
                // members that read the tag without a check will throw.
                this.MyVoltageSensorTag = null;
            }
            catch (Exception exc)
            {
                var errMsg = "Delete a sensor sensor tag went wrong: " + exc.ToString();
                DatabaseLibrary.ModelLibrary.MWebLogger.Log(System.DateTime.UtcNow, LogSeverity.Warning, Helper.System, errMsg);
            }
        }

        public void UpdateCertificateObjectAndCreateEvtHistory(ISensorTagCertificate certificateObject, bool alsoUpdateWhenFixedValues)
        {
        }
        public ISensorTag GetSensorTagWithSameSerialNb()
        {
            using (var context = new EFDbContext())
            {
                // Looks for another tag of the same customer with the same serial, skipping this
                // one by SensorTagId, and returns the first one it meets, or null. The row comes
                // from a context that is disposed on return, so it is untracked.
                foreach (var sen in context.VoltageSensorTags.Where(sen => this.MyVoltageSensorTag.SerialNo == sen.SerialNo && sen.CustomerId == this.MyVoltageSensorTag.CustomerId))
                {
                    if (sen.SensorTagId != this.MyVoltageSensorTag.SensorTagId)
                    {
                        return sen;
                    }
                }
            }
            return null;
        }

        public ISensorTag FindOrAddSensor_And_UpdateCertificate(Customer myCustomer, string probeSerialnumber, object sensorTagObj, object certificateObj)
        {
            // 1. Update sensor and certificate info, and create nes objects within the Db if the object does not exist..

            if (String.IsNullOrEmpty(probeSerialnumber))
            {
                // A null or empty serial is stored under Helper.NoName, so all such sensors of one
                // customer share one tag.
                probeSerialnumber = Helper.NoName;
            }
            else
            {
                // Trimming makes " AB12 " and "AB12" the same sensor for the lookup below.
                probeSerialnumber = probeSerialnumber.Trim();
            }

            // An existing tag is matched by customer and exact serial through the shared context.
            // FirstOrDefault takes one row if several match.
            VoltageSensorTag probe = eFDbContext.VoltageSensorTags
                .Where(p => p.CustomerId == myCustomer.CustomerId && p.SerialNo == probeSerialnumber)
                .FirstOrDefault();

            if (probe == null)
            {
                ISensorTag newSensorTag;

                // sensorTagObj is passed as the setup data that may replace the default tag, and
                // certificateObj as the second setup object; the logger argument is null.
                this.AddNewSensorToNotDefTag(out newSensorTag, myCustomer, probeSerialnumber, null, sensorTagObj, certificateObj);
                probe = (VoltageSensorTag)newSensorTag;
                this.MyVoltageSensorTag = probe;
            }
            else
            {
                this.MyVoltageSensorTag = probe;
                // For an existing tag, the wrapper first switches to the found row, then both
                // objects go to UpdateCertificateAndSensorDataForExistingSensor.
                this.UpdateCertificateAndSensorDataForExistingSensor(sensorTagObj, certificateObj);
            }

            return this.MyVoltageSensorTag;
        }

        public void UpdateCertificateAndSensorDataForExistingSensor(object newSensorTag, object newCertificate)
        {
        }

        protected override string StoreAllDataOneByOne(List<ILoggerline> loggerlines, DateTime dateTimeStart)
        {
            string msg = null;

            // StoreAllDataOneByOne replaces the shared eFDbContext field with a fresh context and
            // puts the original shared context back at the end.
            var previousContext = eFDbContext;
            eFDbContext = new EFDbContext();

            eFDbContext.DisableAutoDetect();
            int iii = 0;
            // The cast throws InvalidCastException if any element is not a VoltLogline.
            var voltloglines = loggerlines.Cast<VoltLogline>().ToList();

            foreach (VoltLogline loggerline in voltloglines)
            {
                ++iii;
                if (iii % 5 == 0)
                {
                    msg = AddOrUpdateLogLine(false, (ILoggerline)loggerline, true);
                    eFDbContext.Dispose();
                    eFDbContext = new EFDbContext();
                    eFDbContext.DisableAutoDetect();
                    // The context holding this batch is disposed before the break, so anything it
                    // still held unsaved is not written.
                    if (msg != null) break;

                    continue;
                }
                msg = AddOrUpdateLogLine(false, (ILoggerline)loggerline, false);
                // A failure on a line that is not saved at once also stops the loop. The lines
                // added since the last fifth are then written by the SaveChanges after the loop.
                if (msg != null) break;

            }
            // Writes whatever the current context still holds, which after a normal run is the
            // remainder beyond the last multiple of five.
            eFDbContext.SaveChanges();

            if (msg != null)
            {
                MWebLogger.Log(DatabaseLibrary.Repositories.Repository.UniqueInstance, DateTime.UtcNow, LogSeverity.Warning, "DatabaseHandler: ", msg);
            }

            eFDbContext.Dispose();
            // The shared context is restored only here. An exception before this point leaves the
            // field pointing at the last temporary context.
            eFDbContext = previousContext;

            TimeSpan span = DateTime.UtcNow - dateTimeStart;

            // Expects a non-empty list, because the message reads the first line's ProbeId. The
            // elapsed time runs from the caller's dateTimeStart, not from the start of this
            // method.
            string testOut1 = "Data stored using addRangeIsPossible == FALSE, Voltage sensor id = " + voltloglines[0].ProbeId.ToString() +
                ", nb of lines: " + voltloglines.Count().ToString() + ", used time (sec) = " + span.TotalSeconds.ToString();
            MWebLogger.Log(DatabaseLibrary.Repositories.Repository.UniqueInstance, DateTime.UtcNow, LogSeverity.Information, Helper.System, testOut1);

            return msg;
        }

        protected override bool StoreAllDataInRange(List<ILoggerline> loggerlines, DateTime dateTimeStart)
        {
            // Inserts every line with one AddRange and one SaveChanges in a fresh context, so the
            // whole batch is written in a single save. Unlike AddOrUpdateLogLine, it does not look
            // up lines already stored at the same time. Any exception is logged and turned into
            // false.
            bool success = true;
            var voltloglines = loggerlines.Cast<VoltLogline>().ToList();
            try
            {
                using (EFDbContext context = new EFDbContext())
                {
                    context.VoltLoglines.AddRange(voltloglines);
                    context.SaveChanges();
                };
                // The elapsed time again runs from the caller's dateTimeStart, and the message
                // needs a non-empty list for the first line's ProbeId.
                TimeSpan span = DateTime.UtcNow - dateTimeStart;

                string testOut1 = "Data stored using addRangeIsPossible == TRUE, Voltage sensor tag id = " + voltloglines[0].ProbeId.ToString() +
                    ", nb of lines: " + voltloglines.Count().ToString() + ", used time (sec) = " + span.TotalSeconds.ToString();

                MWebLogger.Log(DatabaseLibrary.Repositories.Repository.UniqueInstance, DateTime.UtcNow, LogSeverity.Information, Helper.System, testOut1);
            }
            catch (Exception exc)
            {
                string msg = "SERIOUS Error: Storing 'Range' failed, nb of data = " + voltloglines.Count.ToString() + ",  Exception: = " + exc?.ToString();
                MWebLogger.Log(DatabaseLibrary.Repositories.Repository.UniqueInstance, DateTime.UtcNow, LogSeverity.Warning, Helper.System, msg);
                success = false;
            }

            return success;
        }

        public string StoreLoggerlines(List<ILoggerline> loglines, bool mightContainMilliSeconds, out bool cannotBeProceeded)
        {
            // Delegates unchanged to the base StoreLoggerlinesCommon.
            return base.StoreLoggerlinesCommon(loglines, mightContainMilliSeconds, out cannotBeProceeded);
        }


        public string AddOrUpdateLogLine(bool mightContainMilliSeconds, ILoggerline loggerline, bool saveChgs)
        {
            // Upserts one line keyed by ProbeId and ReceivedTime inside a TransactionScope,
            // retrying up to five times on an update error. Returns null on success or an error
            // text on failure. saveChgs decides only whether a new line is saved right away; an
            // existing line is always saved at once.
            string exceptionMsg = null;
            // The lookup for an existing line at the same ReceivedTime and ProbeId is made before
            // the retry loop and again on each retry.
            VoltLogline voltll = eFDbContext.VoltLoglines.Where(p => p.ReceivedTime == loggerline.ReceivedTime && p.ProbeId == loggerline.ProbeId).FirstOrDefault();
            bool success = false;
            int retry = 5;
            // i is declared outside the loop so that afterwards it tells how many attempts came
            // before the one that ended the loop. Success on the first try leaves 0, success on
            // the third leaves 2, and five retryable failures leave 5.
            int i;

            for (i = 0; i < retry; i++)
            {
                // The scope commits only when Complete runs. Leaving it by exception or by
                // continue without Complete rolls back its work.
                using (var scope = new System.Transactions.TransactionScope())
                {
                    try
                    {
                        // A retry looks the line up again, as another writer may have stored it.
                        if (i > 0)
                            voltll = eFDbContext.VoltLoglines.Where(p => p.ReceivedTime == loggerline.ReceivedTime && p.ProbeId == loggerline.ProbeId).FirstOrDefault();
                        if (voltll == null) // No exsiting logLine at same time
                        {
                            // The caller's object itself is added, so it is tracked by eFDbContext
                            // from now on. Without saveChgs it is only pending and is written by a
                            // later save on the same context.
                            eFDbContext.VoltLoglines.Add((VoltLogline)loggerline);
                            if (saveChgs)
                            {
                                eFDbContext.SaveChanges();
                            }
                        }
                        else // Modify exiting
                        {
                            // Change detection is switched on around the update, and the row is
                            // read again before Set copies the incoming values onto it.
                            eFDbContext.EnableAutoDetect();
                            voltll = eFDbContext.VoltLoglines.Where(p => p.ReceivedTime == loggerline.ReceivedTime && p.ProbeId == loggerline.ProbeId).FirstOrDefault();
                            voltll.Set(loggerline);
                            eFDbContext.Modified(voltll);
                            eFDbContext.SaveChanges();
                            eFDbContext.DisableAutoDetect();
                        }
                        // Complete is reached only after every step above succeeded. A retryable
                        // error skips it, so that attempt's work is rolled back.
                        scope.Complete();
                        success = true;
                        break;
                    }
                    catch (Exception ex)
                    {
                        // Only these two exact exception types are retried; subclasses such as
                        // DbUpdateConcurrencyException fail at once.
                        if ((ex.GetType() == typeof(System.Data.Entity.Core.UpdateException) || ex.GetType() == typeof(System.Data.Entity.Infrastructure.DbUpdateException)))
                        {
                            // A line added in this attempt is removed from the context again
                            // before the retry, so the next attempt does not send it a second
                            // time.
                            if (voltll == null)
                                eFDbContext.VoltLoglines.Remove((VoltLogline)loggerline);
                            continue;
                        }
                        else
                        {
                            // Any other exception ends the loop at once with success false; the
                            // outcome differs from running out of retries only in the log text.
                            string msg = "SERIOUS ERROR: COULD NOT STORE DATA: " + ex.ToString();
                            DatabaseLibrary.ModelLibrary.MWebLogger.Log(DatabaseLibrary.Repositories.Repository.UniqueInstance, System.DateTime.UtcNow, LogSeverity.Warning, Helper.System, msg);
                            break;
                        }
                    }
                }
            }

            // The warning fires whenever at least one retry happened, including when the last
            // retry succeeded. A non-retryable failure on the first attempt leaves i at 0 and logs
            // no warning.
            if (i > 0)
            {
                // Now we need to store data i times
                string x = "WARNING: Number of needed Retries (" + i.ToString() + "),  ";
                DatabaseLibrary.ModelLibrary.MWebLogger.Log(DatabaseLibrary.Repositories.Repository.UniqueInstance, System.DateTime.UtcNow, LogSeverity.Warning, Helper.System, x);
            }

            // Any failure, retryable or not, is logged, printed to the console and returned as the
            // method's result.
            if (!success)
            {
                string errMsg = "SERIOUS ERROR: save operations could not be done in: " + retry.ToString() + " attempts";
                DatabaseLibrary.ModelLibrary.MWebLogger.Log(DatabaseLibrary.Repositories.Repository.UniqueInstance, System.DateTime.UtcNow, LogSeverity.Warning, Helper.System, errMsg);
                System.Console.WriteLine("The operation could not be completed in " + retry.ToString() + " tries.");
                exceptionMsg = errMsg;
            }

            return exceptionMsg;
        }

        protected override List<ILoggerline> GetAllLogLinesTimelyOrderedAsNoTracking(bool includeIntensiveMeasurement, out bool exceptionWasThrown)
        {
            // All lines of this tag, oldest first and untracked. On failure it logs, sets the flag
            // and returns null.
            exceptionWasThrown = false;
            try
            {
                return eFDbContext.VoltLoglines
                    .Where(p => p.ProbeId == MyVoltageSensorTag.VoltageSensorTagId)
                    .OrderBy(p => p.ReceivedTime)
                    .AsNoTracking()
                    .ToList()
                    .Cast<ILoggerline>()
                    .ToList();
            }
            catch (Exception exc)
            {
                exceptionWasThrown = true;
                string msgStr = "Warning: Exception when requesting GetAllLogLinesTimelyOrdered using voltage sensor tag id: " +
                    MyVoltageSensorTag.VoltageSensorTagId.ToString() + ": " + exc.ToString();
                MWebLogger.Log(DateTime.UtcNow, LogSeverity.Warning, Helper.System, msgStr);
                return null;
            }
        }

        protected override List<ILoggerline> GetAllLogLinesTimelyOrderedAsNoTracking(bool additionalProbe, DateTime firstDateTime, DateTime lastDateTime, bool includeIntensiveMeasurement, out bool exceptionWasThrown)
        {
            // Lines of this tag between firstDateTime and lastDateTime, both ends included, oldest
            // first and untracked. When includeIntensiveMeasurement is false, the query leaves out
            // intensive lines. Both branches log and return null with the flag set on failure.
            exceptionWasThrown = false;
            if (includeIntensiveMeasurement)
            {
                try
                {
                    return eFDbContext.VoltLoglines
                        .Where(pll => pll.ProbeId == MyVoltageSensorTag.SensorTagId && pll.ReceivedTime >= firstDateTime && pll.ReceivedTime <= lastDateTime)
                        .OrderBy(q => q.ReceivedTime)
                        .AsNoTracking()
                        .ToList()
                        .Cast<ILoggerline>()
                        .ToList();
                }
                catch (Exception exc)
                {
                    exceptionWasThrown = true;
                    string msgStr = "Warning: Exception when requesting GetAllLogLinesTimelyOrdered using sensor tag id : " +
                        MyVoltageSensorTag.VoltageSensorTagId.ToString() + ": " + exc.ToString();
                    MWebLogger.Log(DatabaseLibrary.Repositories.Repository.UniqueInstance, DateTime.UtcNow, LogSeverity.Warning, Helper.System, msgStr);
                    return null;
                }
            }
            else
            {
                try
                {
                    return eFDbContext.VoltLoglines
                        .Where(pll => pll.ProbeId == MyVoltageSensorTag.SensorTagId && pll.ReceivedTime >= firstDateTime && pll.ReceivedTime <= lastDateTime &&
                        (int)pll.MeasurementTypes != (int)DataMeasurement.MeasurementTypeEnum.Intensive)
                        .OrderBy(q => q.ReceivedTime)
                        .AsNoTracking()
                        .ToList()
                        .Cast<ILoggerline>()
                        .ToList();
                }
                catch (Exception exc)
                {
                    exceptionWasThrown = true;
                    string msgStr = "Warning: Exception when requesting GetAllLogLinesTimelyOrdered using sensor tag id : " +
                        MyVoltageSensorTag.VoltageSensorTagId.ToString() + ": " + exc.ToString();
                    MWebLogger.Log(DatabaseLibrary.Repositories.Repository.UniqueInstance, DateTime.UtcNow, LogSeverity.Warning, Helper.System, msgStr);
                    return null;
                }
            }
        }

        protected override void SetFirstLoggerlineReference(int loggerlineId)
        {
            // Changes only the in-memory reference; nothing is saved here.
            MyVoltageSensorTag.FirstLogLine = loggerlineId;
        }

        protected override void SetLastLoggerlineReference(int loggerlineId)
        {
            // Changes only the in-memory reference; nothing is saved here.
            MyVoltageSensorTag.LatestLogLine = loggerlineId;
        }

        protected override ILoggerline GetFirstLoggerline(out bool exceptionWasThrown)
        {
            // Queries the earliest line by received time. The result is null both when the tag has
            // no lines and when the query fails, and exceptionWasThrown tells the two apart.
            exceptionWasThrown = false;
            try
            {
                return eFDbContext.VoltLoglines
                    .Where(p => p.ProbeId == MyVoltageSensorTag.VoltageSensorTagId)
                    .OrderBy(p => p.ReceivedTime)
                    .FirstOrDefault();
            }
            catch (Exception exc)
            {
                String ss = "Warning: Exception when requesting GetFirstProbelogLine using MyVoltageSensorTag.VoltageSensorTagId: " +
                    MyVoltageSensorTag.VoltageSensorTagId.ToString() + ": " + exc.ToString();
                MWebLogger.Log(this.repository, DateTime.UtcNow, LogSeverity.Warning, Helper.System, ss);
                exceptionWasThrown = true;
                return null;
            }
        }

        protected override ILoggerline GetLastLoggerline(out bool exceptionWasThrown)
        {
            // The newest line by received time, with the same null and flag rules as
            // GetFirstLoggerline.
            exceptionWasThrown = false;
            try
            {
                return eFDbContext.VoltLoglines
                    .Where(p => p.ProbeId == MyVoltageSensorTag.VoltageSensorTagId)
                    .OrderByDescending(p => p.ReceivedTime)
                    .FirstOrDefault();
            }
            catch (Exception exc)
            {
                String ss = "Warning: Exception when requesting 'GetLastProbelogLine' using MyVoltageSensorTag.VoltageSensorTagId: " + MyVoltageSensorTag.VoltageSensorTagId.ToString() + ": " + exc.ToString();
                MWebLogger.Log(DatabaseLibrary.Repositories.Repository.UniqueInstance, DateTime.UtcNow, LogSeverity.Warning, Helper.System, ss);
                exceptionWasThrown = true;
                return null;
            }
        }

        public void CopyLoggerInformationToSensorTag()
        {
        }

        public override ISensorTagCertificate GetCertificateFromDb(int? id)
        {
            // Any id, null included, gives null, in line with CertificateObject.
            return null;
        }

        protected override bool AnyDataInRange(DateTime datetimeStart, DateTime dateTimeEnd)
        {
            // True when at least one line falls between the two times, both ends included. The
            // query stops at the first match.
            bool result = false;

            if (eFDbContext.VoltLoglines.Where(p => p.ProbeId == MyVoltageSensorTag.VoltageSensorTagId && p.ReceivedTime >= datetimeStart &&
            p.ReceivedTime <= dateTimeEnd).FirstOrDefault() != null)
            {
                result = true;
            }

            return result;
        }
        #endregion

        public static int? GetTagId(string SerialNo)
        {
            // Reads a tag id out of a specially formed serial: exactly 12 characters starting with
            // "*#*", with the last four read as hexadecimal, so a serial ending in "00FF" gives
            // 255. Any other serial gives null, and so does a tail that is not valid hex, because
            // int.Parse throws inside the try.
            int? tagId = null;

            try
            {
                if (SerialNo != null && SerialNo.Length == 12 && SerialNo.Substring(0, 3) == "*#*")
                {
                    tagId = int.Parse(SerialNo.Substring(8, 4), NumberStyles.HexNumber);
                }
            }
            catch
            {
                // Ignore exceptions.
            }
            return tagId;
        }

        public static VoltageSensorTag GetDefaultSensorTag()
        {
            // A new, unsaved entity with a placeholder serial and comment. AddNewSensorToNotDefTag
            // starts from it and overwrites the serial.
            return new VoltageSensorTag { SerialNo = "Default", SensorTagComment = "Default Voltage sensor" };
        }

        public void ProvideReferencesToRemoteUnits(out IclModule iclModule, out Icl icl, out VoltageLogger voltageLogger)
        {
            // Only the voltage logger is looked up; icl and iclModule are always returned as null.
            // The logger is the customer's VoltageLogger whose MyComponentId equals this tag's
            // SensorTagId, or null.
            icl = null;
            iclModule = null;

            voltageLogger = eFDbContext.VoltageLoggers.Where(p => p.CustomerId == MyVoltageSensorTag.CustomerId &&
                p.MyComponentId == this.MyVoltageSensorTag.SensorTagId).FirstOrDefault();

        }

        public void RemoveReferences()
        {
            // Cuts the link from the connected voltage logger to this tag by clearing its
            // component and last-reported tag ids, then saves. Without a connected logger nothing
            // changes.
            IclModule iclModule;
            Icl icl;
            VoltageLogger vLogger;

            this.ProvideReferencesToRemoteUnits(out iclModule, out icl, out vLogger);

            if (vLogger != null)
            {
                if (vLogger.MyComponentId == this.MyVoltageSensorTag.SensorTagId)
                {
                    vLogger.MyComponentId = null;
                    vLogger.LastReportedVoltageSensorTagId = null;
                    eFDbContext.Modified(vLogger);
                    this.eFDbContext.SaveChanges();
                }
            }
        }

        public void MoveSensor(Customer toCustomer)
        {
            // Moves the tag under another customer's default tag, and does nothing if that
            // customer has no default tag. Otherwise the logger link is removed first, while the
            // tag still has its old customer, because the logger lookup filters on the tag's
            // current CustomerId.
            var tag = DatabaseLibrary.Helpers.TagHelper.GetDefaultTag(toCustomer);

            if (tag != null)
            {
                this.RemoveReferences();

                // Only TagId and CustomerId change. The tag keeps its key, so its lines, which
                // refer to that key, move with it.
                MyVoltageSensorTag.TagId = tag.TagId;
                MyVoltageSensorTag.CustomerId = toCustomer.CustomerId;
                eFDbContext.Modified(MyVoltageSensorTag);
                eFDbContext.SaveChanges();
            }
        }

        public void AddBillEvent(string userName, BillEventType billEventType)
        {
            // Records a billing event with the times of the first and latest lines, taken from the
            // stored references rather than queried, and the current count of all lines. A null
            // CustomerId on the tag makes the (int) cast throw InvalidOperationException before
            // anything is saved.
            ILoggerline firstLoggerline = GetFirstLoggerLine();
            ILoggerline latestLoggerline = GetLatestLoggerLine();
            DateTime? timeStampStart = null;
            DateTime? timeStampLast = null;

            if (firstLoggerline != null)
            {
                timeStampStart = firstLoggerline.ReceivedTime;
            }
            if (latestLoggerline != null)
            {
                timeStampLast = latestLoggerline.ReceivedTime;
            }

            // The count is a live query, while the two timestamps come from stored references, so
            // they can disagree if lines were stored after the references were last updated.
            int count = this.GetNumberOfLoggerlines();

            var ev = new BillEvent
            {
                CustomerId = (int)this.MyVoltageSensorTag.CustomerId,
                LoginName = userName,
                TimeForEvent = DateTime.UtcNow,
                MyBillEventType = billEventType,
                MyTimeStamp = timeStampStart,
                SensorSerialNo = MyVoltageSensorTag.SerialNo,
                WebApiSensortype = MyVoltageSensorTag.MySensorTagType,
                MyTimeStamp2 = timeStampLast,
                NbOfLoglines = count,
                NbOfLinesForPeriod = NbOfLoglinesForPeriod.BasedonFirstLastTimestamp,
                NbOfLinesTime = DateTime.UtcNow               
            };

            eFDbContext.BillEvents.Add(ev);
            eFDbContext.SaveChanges();
        }
        public int GetNumberOfLoggerlines()
        {
            // Counts all lines of this tag with no error handling, unlike the GetNbOfLoggerlines
            // overload with an out flag.
            return eFDbContext.VoltLoglines.Where(p => p.ProbeId == MyVoltageSensorTag.SensorTagId).Count<VoltLogline>();
        }
        #endregion

        /// <summary>
        /// The customer's voltage sensor tags that still sit under the not-defined tag (the default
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
            // The id is copied to a local, so the query below compares against a plain int.
            int notDefTagId = notDefTag.TagId;
            return eFDbContext.VoltageSensorTags.Where(p => p.CustomerId == myCustomerId && p.TagId == notDefTagId).OrderBy(p => p.SerialNo).ToList().Cast<ISensorTag>().ToList();
        }

        /// <summary>
        /// All voltage sensor tags of the customer, ordered by serial number.
        /// </summary>
        public List<ISensorTag> GetAllSensorTags(int myCustomerId)
        {
            return eFDbContext.VoltageSensorTags.Where(p => p.CustomerId == myCustomerId).OrderBy(p => p.SerialNo).ToList().Cast<ISensorTag>().ToList();
        }

        /// <summary>
        /// Deletes this tag's lines from startTime up to and including endTime in one save, then
        /// marks the tag and tells the data processor in the same way as DeleteLoggerLine does.
        /// </summary>
        public void DeleteLoggerLines(IMsgBrokerStoredConfig msgBrokerStoredConfig, DateTime startTime, DateTime endTime, int customerId, string userName, Guid? userID)
        {
            // The key is copied to a local before the query, so the filter compares against a
            // plain int captured in the lambda rather than reading through MyVoltageSensorTag.
            int sensorTagId = MyVoltageSensorTag.VoltageSensorTagId;
            // RemoveRange loads every matching line into the shared context, and they are deleted
            // in the one save that follows. A range with no lines still leads to the state change
            // and the message below.
            eFDbContext.VoltLoglines.RemoveRange(eFDbContext.VoltLoglines.Where(p => p.ProbeId == sensorTagId && p.ReceivedTime >= startTime && p.ReceivedTime <= endTime));
            eFDbContext.SaveChanges();

            DataAndSensorBrokerMsg queueElement = new DataAndSensorBrokerMsg
            {
                MySensorTagType = SensorTagType.Voltage,
                TypeOfData = TypeOfDataInBrokerMsg.JustBeenModified,
                SensorTagId = MyVoltageSensorTag.VoltageSensorTagId
            };

            MyVoltageSensorTag.MyProcessingState = SensorTagProcessingState.Modified;
            eFDbContext.Modified(MyVoltageSensorTag);
            eFDbContext.SaveChanges();

            // Message for raw data file handler to refresh output files.
            MsgBrokerSender messageSender = new MsgBrokerSender(msgBrokerStoredConfig.MySelectedMessageBrokerTech, "TrRawData", msgBrokerStoredConfig.AzureBusQueueNameTr, msgBrokerStoredConfig.AzureBusConnectionString);
            byte[] msgAsByteArray = ObjectToByteHandler<DataAndSensorBrokerMsg>.ObjectToByteArray(queueElement);
            var msgX = "Selected Msg Broker sender forwards sensorTagType = '" + queueElement.MySensorTagType + "' " + "with sensor tag id = '" + queueElement.SensorTagId + "'";

            string originalMsg = messageSender.ForwardReceivedMsg(msgAsByteArray, msgX, "RawDataFileHandler", LogSeverity.Information);

            if (originalMsg != null)
            {
                MWebLogger.Log(this.repository, DateTime.UtcNow, LogSeverity.Information, Helper.System, originalMsg);
            }
        }

        /// <summary>
        /// Number of this tag's lines from startTime up to and including endTime.
        /// </summary>
        public int NumberOfLoggerLines(DateTime startTime, DateTime endTime)
        {
            int sensorTagId = MyVoltageSensorTag.VoltageSensorTagId;
            return eFDbContext.VoltLoglines.Count(p => p.ProbeId == sensorTagId && p.ReceivedTime >= startTime && p.ReceivedTime <= endTime);
        }

        /// <summary>
        /// The voltage logger whose component is this sensor tag.
        /// </summary>
        public bool DetailsForConnectedLogger(out int loggerId, out ConnectedModuletype connectedModuletype)
        {
            // Only the voltage logger output is used. A logger found this way gives true with its
            // id; otherwise the result is false with id 0 and NotSet.
            ProvideReferencesToRemoteUnits(out IclModule iclModule, out Icl icl, out VoltageLogger voltageLogger);
            if (voltageLogger != null)
            {
                loggerId = voltageLogger.VoltageLoggerId;
                connectedModuletype = ConnectedModuletype.VoltageLogger;
                return true;
            }
            loggerId = 0;
            connectedModuletype = ConnectedModuletype.NotSet;
            return false;
        }

        /// <summary>
        /// Reads the six calculated-data rows and the alarm row the tag refers to, through a
        /// short-lived context: AddCalculatedDataForSensor clears the key of the row it is given,
        /// which the wrapper's context must not be tracking. A reference that is not set, or that
        /// points at no row, gives null.
        /// </summary>
        private void GetCalculatedDataFromDb(out CalculatedDataForVoltSensorTag c0, out CalculatedDataForVoltSensorTag c7, out CalculatedDataForVoltSensorTag c30, out CalculatedDataForVoltSensorTag cAll, out CalculatedDataForVoltSensorTag cAlarm, out CalculatedDataForVoltSensorTag cSetAlarm, out ISensorAlarm probeAlarm)
        {
            using var eFDbContext = new DatabaseLibrary.Repositories.EFDbContext();
            c0 = MyVoltageSensorTag.CalculatedDataForProbe0Days.HasValue ? eFDbContext.CalculatedDataForVoltSensorTags.Find(MyVoltageSensorTag.CalculatedDataForProbe0Days.Value) : null;
            c7 = MyVoltageSensorTag.CalculatedDataForProbe7Days.HasValue ? eFDbContext.CalculatedDataForVoltSensorTags.Find(MyVoltageSensorTag.CalculatedDataForProbe7Days.Value) : null;
            c30 = MyVoltageSensorTag.CalculatedDataForProbe30Days.HasValue ? eFDbContext.CalculatedDataForVoltSensorTags.Find(MyVoltageSensorTag.CalculatedDataForProbe30Days.Value) : null;
            cAll = MyVoltageSensorTag.CalculatedDataForProbeAll.HasValue ? eFDbContext.CalculatedDataForVoltSensorTags.Find(MyVoltageSensorTag.CalculatedDataForProbeAll.Value) : null;
            cAlarm = MyVoltageSensorTag.CalculatedDataForProbeAlarm30days.HasValue ? eFDbContext.CalculatedDataForVoltSensorTags.Find(MyVoltageSensorTag.CalculatedDataForProbeAlarm30days.Value) : null;
            cSetAlarm = MyVoltageSensorTag.CalculatedDataForProbeShowSetAlarms.HasValue ? eFDbContext.CalculatedDataForVoltSensorTags.Find(MyVoltageSensorTag.CalculatedDataForProbeShowSetAlarms.Value) : null;
            probeAlarm = MyVoltageSensorTag.MyProbeAlarmId1.HasValue ? eFDbContext.VoltageSensorTagAlarms.Find(MyVoltageSensorTag.MyProbeAlarmId1.Value) : null;
        }
    }
}
