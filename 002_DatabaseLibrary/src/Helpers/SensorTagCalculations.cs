/*
 * Recomputes a sensor tag's stored statistics from its logger lines and writes them back through
 * the tag wrapper. CalculateData fills six calculated-data wrappers in turn: the latest-line one,
 * the 7-day, 30-day and all-time averages, the alarm values and the defined alarms. It skips any
 * window whose line count exceeds a cap and gives it too-many-lines defaults instead, then adds
 * all six to the wrapper, updates flags and saves. RecalculateAlarmRelatedSettings redoes only the
 * alarm pair for one given alarm. A static timestamp shared by all instances limits the
 * database-failure e-mail to one per hour.
 */
using System;
using System.Linq;
using DatabaseLibrary.ModelLibrary;
using DatabaseLibrary.ModelLibrary.Interfaces;
using ModelLibrary.CalculateDataHandling;
using ModelLibrary.DataClasses;
using ModelLibrary.Helpers;
using ModelLibrary.Interfaces;
using ModelLibrary.Models;

namespace DatabaseLibrary.Helpers
{
   public class SensorTagCalculations
    {
        
        
        IEFDbContext eFDbContext;
        /// <summary>
        /// Used only as the target of MWebLogger.Log; the customer update below opens its own
        /// context instead.
        /// </summary>
        IRepository repository;

       /// <summary>
       /// The cap is checked separately for each window before its lines are loaded, so one window
       /// can be skipped while the others are still computed.
       /// </summary>
       private int MaxNumberOfLogLines = 1500000;


        public SensorTagCalculations(IEFDbContext eFDbContext, IRepository repository)
        {
            this.eFDbContext = eFDbContext;
            this.repository = repository;
         
        }


        /// <summary>
        /// A null line leaves the previous time and position in place, which happens when no line
        /// was loaded before the call.
        /// </summary>
        private void SetLatestDayAndPosition(ICalculatedDataWrapper calculatedDataWrapper, ILoggerline loggerline)
        {
            if (loggerline == null)
            {
                return;
            }
            calculatedDataWrapper.CalculatedData.LatestAsDateTime = loggerline.ReceivedTime;
            calculatedDataWrapper.CalculatedData.Latitude = loggerline.Latitude;
            calculatedDataWrapper.CalculatedData.Longitude = loggerline.Longitude;
        }
        /// <summary>
        /// Needs at least one logger line, because the newest line's ReceivedTime is read without a
        /// null check. It updates only the alarm and defined-alarm wrappers for the given alarm and
        /// never calls UpdateToDB itself, so saving is left to the caller.
        /// </summary>
        public void RecalculateAlarmRelatedSettings(ISensorTagWrapper sensorTagWrapper, ISensorAlarm sensorAlarm, AlarmsToCheckEnum alarmsToCheckEnum)
        {
            ((ISensorTagLoggerlineAccess)sensorTagWrapper).GetCalculatedDataForSensor(out ICalculatedDataWrapper c, out ICalculatedDataWrapper calculatedDataWrapperForAlarm, out ICalculatedDataWrapper calculatedDataWrapperForAll);
            var latestLoggerline = sensorTagWrapper.GetLatestLoggerLine();
            bool noErrorOcurred7;
            // Fetches from 30 days before the newest reading, however old that reading is.
            var loggerlinesFrom7Days = ((ISensorTagLoggerlineAccess)sensorTagWrapper).GetAllLoggerlinesTimelyOrderedFromDB(latestLoggerline.ReceivedTime.AddDays(-30), true, out noErrorOcurred7);

            DateTime newestTime = latestLoggerline.ReceivedTime;
            DateTime firstDateTime30 = newestTime - TimeSpan.FromDays(30);
            // The same cutoff is applied again and the lines are sorted by time. For example, with
            // the newest line on day 100, lines from day 70 onward are kept.
            var loggerlineListFor30Days = loggerlinesFrom7Days.Where(p => p.ReceivedTime >= firstDateTime30).OrderBy(q => q.ReceivedTime).ToList();                          
            
            // Thickness comes from the first out wrapper and is passed along so the alarm check
            // can use it with the 30-day lines.
            ThicknessAndCorrosionModel c30ThicknessAndCorrosion = new ThicknessAndCorrosionModel() { Thickness = c.CalculatedData.Thickness, ThicknessDate = c.CalculatedData.ThicknessDate };
            calculatedDataWrapperForAlarm.CheckAndSetFoundAlarmValues(loggerlineListFor30Days, sensorTagWrapper, alarmsToCheckEnum, c30ThicknessAndCorrosion, sensorAlarm);

            SetLatestDayAndPosition(calculatedDataWrapperForAlarm, latestLoggerline);

            calculatedDataWrapperForAll.SetDefinedAlarms(sensorTagWrapper, sensorAlarm);
            SetLatestDayAndPosition(calculatedDataWrapperForAll, latestLoggerline);            
            // Both wrappers are added only after they are filled, so the wrapper's stored entries
            // receive the finished values.
            sensorTagWrapper.AddCalculatedDataForSensor(calculatedDataWrapperForAlarm);
            sensorTagWrapper.AddCalculatedDataForSensor(calculatedDataWrapperForAll);
        }


        /// <summary>
        /// Any exception is caught and logged rather than rethrown, so callers get no signal of
        /// failure except the log entry.
        /// </summary>
        public void CalculateData(DateTime? timeForLatestRecData, ISensorTagWrapper sensorTagWrapper, bool checkForEoffMeasurements)
        {
            try
            {
                if (sensorTagWrapper != null)
                {
                    ((ISensorTagLoggerlineAccess)sensorTagWrapper).GetCalculatedDataForSensor(out ICalculatedDataWrapper c0,
                                                                out ICalculatedDataWrapper c7,
                                                                out ICalculatedDataWrapper c30,
                                                                out ICalculatedDataWrapper cAll,
                                                                out ICalculatedDataWrapper cAlarm,
                                                                out ICalculatedDataWrapper cDefinedAlarms,
                                                                out ISensorAlarm probeAlarmIdEntity); 

                    // All seven outputs must be present; otherwise a failure is logged and the
                    // method returns before any calculation, save or customer update.
                    if (c0 == null || c7 == null || c30 == null || cAll == null || cAlarm == null || cDefinedAlarms == null || probeAlarmIdEntity == null)
                    {
                        string messag = $"DatabaseHandler: , ERROR in CalculateData, C0 ,C7, or C30,cAll, cAlarm is NULL  for Probe: {sensorTagWrapper.SensorTag.SerialNo}, id= {sensorTagWrapper.SensorTag.SensorTagId}";
                        MWebLogger.Log(repository, DateTime.UtcNow, LogSeverity.Failure, "DatabaseHandler: ", messag);
                        return;
                    }
                    ILoggerline loggerline = null;

                    // This count takes no window argument and decides the all-time pass; the same
                    // variable is reused for the 30-day count further down.
                    int nbOfLoggerlines30 = ((ISensorTagLoggerlineAccess)sensorTagWrapper).GetNbOfLoggerlines(out bool noErrorOccured30);
                    // Zero lines with a successful count marks the tag as needing no recalculation
                    // and returns early. Zero with a failed count falls through and lands in the
                    // too-many-lines branch.
                    if (nbOfLoggerlines30 == 0)
                    {
                        if (noErrorOccured30)
                        {
                            sensorTagWrapper.SetSensorTagMiss_Not_ToUpdateCalculatedData();
                            return;
                        }
                    }

                    // For example, 1,600,000 lines, or a failed count, takes the else branch and
                    // gives the all-time wrapper its default data.
                    if (nbOfLoggerlines30 <= MaxNumberOfLogLines && noErrorOccured30 != false)
                    {
                        var lineListAll = sensorTagWrapper.GetAllLoggerlinesTimelyOrderedFromDBAndUpdateMaxMin(out bool noErrorOcurredALl);

                        if (lineListAll != null && lineListAll.Count > 0)
                        {
                            // If this pass is skipped, loggerline stays null, and the 30-day block
                            // passes that null to StoreSetupInfoForSetupLink before reloading the
                            // line.
                            loggerline = sensorTagWrapper.GetLatestLoggerLine();

                            DateTime newestTime = loggerline.ReceivedTime;

                            cAll.SetAverage(lineListAll);
                            cAll.StoreSetupInfoForSetupLink(loggerline, sensorTagWrapper);
                            // Dropping the reference lets the possibly large all-time list be
                            // collected before the next window is loaded.
                            lineListAll = null;

                            SetLatestDayAndPosition(cAll, loggerline);
                            cAll.CalculatedData.TooManyLogLines = false;
                        }
                    }
                    else
                    {
                        // Too many Lines
                        cAll.CalculatedData.SetTooManyLogLinesDefaultData();
                        
                        string messa = $"Error. noErrorOcurred = {noErrorOccured30.ToString()}. Sensortag has too many loggerlines({nbOfLoggerlines30.ToString()}) for 'all'. SensorTag = {sensorTagWrapper.SensorTag.SerialNo}, id = {sensorTagWrapper.SensorTag.SensorTagId}";
                        MWebLogger.Log(repository, DateTime.UtcNow, LogSeverity.Error, "DatabaseHandler: ", messa);
                    }

                    // A second count, limited to 30 days, decides whether the 30-day pass may load
                    // its lines.
                    nbOfLoggerlines30 = ((ISensorTagLoggerlineAccess)sensorTagWrapper).GetNbOfLoggerlines(30);
                    if (nbOfLoggerlines30 <= MaxNumberOfLogLines)
                    {
                        // Only an empty or null result is checked here; the error flag from this
                        // load is not looked at.
                        var lineList30 = sensorTagWrapper.GetLoggerlinesTimelyOrderedFromDBAndUpdateMax(30, out bool noErrorOcurred30);
                        if (lineList30 != null && lineList30.Count > 0)
                        {
                            c30.SetAverage(lineList30);
                            c30.StoreSetupInfoForSetupLink(loggerline, sensorTagWrapper);
                            lineList30 = null;

                            loggerline = sensorTagWrapper.GetLatestLoggerLine();
                            SetLatestDayAndPosition(c30, loggerline);

                            c30.CalculatedData.TooManyLogLines = false;
                        }
                    }
                    else
                    {
                        // Too many Lines
                        c30.CalculatedData.SetTooManyLogLinesDefaultData();
                        
                        string messa = $"Error. Sensortag has too many loggerlines({nbOfLoggerlines30.ToString()}) for '30 days' data. SensorTag = {sensorTagWrapper.SensorTag.SerialNo}, id = {sensorTagWrapper.SensorTag.SensorTagId}";
                        MWebLogger.Log(repository, DateTime.UtcNow, LogSeverity.Error, "DatabaseHandler: ", messa);
                    }


                    // The 7-day pass has no cap check. Its list is kept, not cleared, because the
                    // Eoff flags and the database-failure test below both read it.
                    var lineList7 = sensorTagWrapper.GetLoggerlinesTimelyOrderedFromDBAndUpdateMax(7, out bool noErrorOcurred7);
                    if (lineList7 != null && lineList7.Count > 0)
                    {
                        loggerline = sensorTagWrapper.GetLatestLoggerLine();

                        c7.SetAverage(lineList7);
                        c7.StoreSetupInfoForSetupLink(loggerline, sensorTagWrapper);
                        SetLatestDayAndPosition(c7, loggerline);

                        c7.CalculatedData.TooManyLogLines = false;

                        // The latest-line wrapper is refreshed only when the 7-day list has lines;
                        // with no reading in the last 7 days it keeps its earlier values.
                        c0.Set(loggerline);
                        c0.StoreSetupInfoForSetupLink(loggerline, sensorTagWrapper);
                        c0.CalculatedData.TooManyLogLines = false;
                        SetLatestDayAndPosition(c0, loggerline);
                    }

                    ISensorAlarm entityProbeAlarmId1 = null;
                    // Without an alarm id, null is passed to the alarm checks and stored back
                    // through StoreProbeAlarmId1.
                    if (sensorTagWrapper.SensorTag.MyProbeAlarmId1.HasValue)
                    {
                        entityProbeAlarmId1 = sensorTagWrapper.GetProbeAlarmId1();
                    }

                    // This window is measured back from the current UTC time, whereas
                    // RecalculateAlarmRelatedSettings measures back from the newest reading.
                    int nbOfLoggerlines = ((ISensorTagLoggerlineAccess)sensorTagWrapper).GetNbOfLoggerlines(DateTime.UtcNow.AddDays(-30));
                    if (nbOfLoggerlines <= MaxNumberOfLogLines)
                    {
                        var lineList30 = ((ISensorTagLoggerlineAccess)sensorTagWrapper).GetAllLoggerlinesTimelyOrderedFromDB(DateTime.UtcNow.AddDays(-30), true, out bool noErrorOccuredAlarm);
                        // Thickness is read from the latest-line wrapper, which was just refreshed
                        // if the 7-day list had lines.
                        ThicknessAndCorrosionModel thicknessAndCorrosionModel = new ThicknessAndCorrosionModel() { Thickness = c0.CalculatedData.Thickness, ThicknessDate = c0.CalculatedData.ThicknessDate };
                        cAlarm.CheckAndSetFoundAlarmValues(lineList30, sensorTagWrapper, AlarmsToCheckEnum.SensortagAlarms, thicknessAndCorrosionModel, entityProbeAlarmId1);
                        cAlarm.StoreSetupInfoForSetupLink(loggerline, sensorTagWrapper);
                        SetLatestDayAndPosition(cAlarm, loggerline);

                        cDefinedAlarms.SetDefinedAlarms(sensorTagWrapper, entityProbeAlarmId1);
                        SetLatestDayAndPosition(cDefinedAlarms, loggerline);

                        cAlarm.CalculatedData.TooManyLogLines = false;
                        cDefinedAlarms.CalculatedData.TooManyLogLines = false;
                        cDefinedAlarms.StoreSetupInfoForSetupLink(loggerline, sensorTagWrapper);
                    }
                    else
                    {
                        // Too many Lines
                        cAlarm.CalculatedData.SetTooManyLogLinesDefaultData();
                        cDefinedAlarms.CalculatedData.SetTooManyLogLinesDefaultData();

                        string messa = $"Error. Sensortag has too many loggerlines({nbOfLoggerlines.ToString()}) for 'Alarm calculation' data. SensorTag = {sensorTagWrapper.SensorTag.SerialNo}, id = {sensorTagWrapper.SensorTag.SensorTagId}";
                        MWebLogger.Log(repository, DateTime.UtcNow, LogSeverity.Error, "DatabaseHandler: ", messa);
                    }

                    if (checkForEoffMeasurements)
                    {
                        // Both flags are rewritten from the 7-day lines when either one is false.
                        // For example, Eoff true and structure false with no Eoff values in the
                        // last 7 days leaves both false.
                        if (!sensorTagWrapper.SensorTag.IsEOffPotentialDataAvailable || !sensorTagWrapper.SensorTag.IsEOffStructurePotentialDataAvailable)
                        {
                            if (lineList7 != null)
                            {
                                sensorTagWrapper.SensorTag.IsEOffPotentialDataAvailable = (lineList7.Where(p => p.Eoff != null).FirstOrDefault() != null);
                                sensorTagWrapper.SensorTag.IsEOffStructurePotentialDataAvailable = (lineList7.Where(p => p.EoffStructure != null).FirstOrDefault() != null);
                            }
                        }
                    }
                    // All six wrappers are added even when a pass was skipped, carrying either
                    // their earlier values or the too-many-lines defaults.
                    sensorTagWrapper.AddCalculatedDataForSensor(c0);
                    sensorTagWrapper.AddCalculatedDataForSensor(c7);
                    sensorTagWrapper.AddCalculatedDataForSensor(c30);
                    sensorTagWrapper.AddCalculatedDataForSensor(cAll);
                    sensorTagWrapper.AddCalculatedDataForSensor(cAlarm);
                    sensorTagWrapper.AddCalculatedDataForSensor(cDefinedAlarms);
                    sensorTagWrapper.StoreProbeAlarmId1(entityProbeAlarmId1);

                    // A null argument keeps the tag's stored time unchanged.
                    if (timeForLatestRecData.HasValue)
                    {
                        sensorTagWrapper.SensorTag.LastTimeDataWasReceived = timeForLatestRecData;
                    };
                    // Only a null 7-day list is taken as a database failure; an empty list counts
                    // as success and clears the recalculation flag.
                    if (lineList7 != null)
                    {
                        sensorTagWrapper.SetSensorTagMiss_Not_ToUpdateCalculatedData();
                    }
                    else
                    {
                        // If we miss this one we must recalculate all.                    
                        sensorTagWrapper.SetSensorTagMissToUpdateCalculatedData(FileTypeForRecalculation.Tmp1, false);
                        int tagId = -1;
                        if (sensorTagWrapper.SensorTag != null)
                        {
                            tagId = sensorTagWrapper.SensorTag.SensorTagId;
                        }
                        // For example, after a mail sent at time t, the next one goes out only
                        // after t plus one hour, however many tags fail in between.
                        if (lastTimeEmailWasSent.AddHours(1) < DateTime.UtcNow)
                        {
                            // We only send at most one email each hour for this problem.
                            string messag = $"DatabaseHandler: , Error: Fetching 7 days probe logger lines fail. SQL DB seems to be failing. Probe = {tagId}";
                            MWebLogger.Log(repository, DateTime.UtcNow, LogSeverity.Failure, "DatabaseHandler: ", messag);
                            lastTimeEmailWasSent = DateTime.UtcNow;
                            EmailContent emailContent = new EmailContent
                            {
                                Subject = $"Error: Fetching 7 days probe logger lines fail. SQL DB seems to be failing",
                                Body = "Error: The SQL DB error concerns the probe: " + tagId + ", " + DateTime.UtcNow.ToString(),
                                TypeOfContent = TypeOfEmailContent.DataAccess,
                                CreatedDate = DateTime.UtcNow,
                            };
                            // The e-mail is queued through the shared Repository singleton, not
                            // the repository passed to the constructor.
                            DatabaseLibrary.Repositories.Repository.UniqueInstance.AddEmailContent(emailContent);
                        }

                    }
                    // Calculated data is saved before the customer update, so a failure there does
                    // not undo this save.
                    sensorTagWrapper.UpdateToDB();
                }
                // The customer's time is set to the current UTC time, not timeForLatestRecData,
                // and is saved through a separate context that the using block disposes.
                if (sensorTagWrapper.CustomerId.HasValue)
                {
                    using (var context = new DatabaseLibrary.Repositories.EFDbContext())
                    {
                        var customer = context.Custumers.Find(sensorTagWrapper.CustomerId);
                        if (customer != null)
                        {
                            customer.LastTimeDataWasRec = DateTime.UtcNow;
                            context.Modified(customer);
                            context.SaveChanges();
                            Console.WriteLine("..ANNA: customer.LastTimeDataWasRec = DateTime.UtcNow;  = " + DateTime.UtcNow.ToString());
                        }
                        else
                        {
                            string message = $"DatabaseHandler: , ERROR in CalculateData, probeid = {sensorTagWrapper.SensorTag.SensorTagId}"
                                + ", CustomerID == null";
                            MWebLogger.Log(repository, DateTime.UtcNow, LogSeverity.Failure, "DatabaseHandler: ", message);
                        }
                    }
                }
                else
                {
                    string message = $"DatabaseHandler: , ERROR in CalculateData, probeid = {sensorTagWrapper.SensorTag.SensorTagId}"
                        + ", sensorTagWrapper.CustomerId == null";
                    MWebLogger.Log(repository, DateTime.UtcNow, LogSeverity.Failure, "DatabaseHandler: ", message);
                }

            }
            catch (Exception cer)
            {
                // Exceptions raised after UpdateToDB also land here, so the sensor data may
                // already be saved when a failure is logged.
                if (sensorTagWrapper != null)
                {
                    string message = $"DatabaseHandler: , ERROR in CalculateData, probeid = {sensorTagWrapper.SensorTag.SensorTagId}"
                        + ", Exception: " + cer;
                    MWebLogger.Log(repository, DateTime.UtcNow, LogSeverity.Failure, "DatabaseHandler: ", message);
                }
                else
                {
                    string message = $"DatabaseHandler: , ERROR in CalculateData, probe == null; Exception: {cer}";
                    MWebLogger.Log(repository, DateTime.UtcNow, LogSeverity.Failure, "DatabaseHandler: ", message);
                }
            }

        }

        /// <summary>
        /// Starting at MinValue means the first database failure after start-up always sends an
        /// e-mail.
        /// </summary>
        private static DateTime lastTimeEmailWasSent = DateTime.MinValue;
    }
}
