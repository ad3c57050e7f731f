/*
 * Writes an audit trail of device and data events. Each public static method fills one
 * ActivityRecord with customer, event type, data source, sensor tag type, user and modem name,
 * then hands it to the repository's AddActivityRecord. The Integer1, Integer2, ProbeName1 and
 * ProbeName2 slots are reused per event, holding line counts, parsed simServiceNb values, sleep
 * settings, module names or a life cycle status depending on the method. The class keeps no state
 * of its own. AddRecordForMld alone reads Ellanex or MLink rows first, and it may write Ellanex
 * state through a separate unit of work before the record is added. Failures while building or
 * adding a record are caught inside each method and logged as ReportableError through MWebLogger
 * instead of being thrown to the caller.
 */
using DatabaseLibrary.Repositories;
using ModelLibrary.Interfaces;
using ModelLibrary.Models;
using System;
using LogSeverity = ModelLibrary.DataClasses.LogSeverity;

namespace DatabaseLibrary.Helpers
{
    /// <summary>
    /// All members are static and share no fields, so the methods can be called in any order by any
    /// caller that holds a repository.
    /// </summary>
    public class ActivityRecordHandler
    {
        /// <summary>
        /// Records a manual upload from the compact logger. DataSource is fixed to CompactLogger
        /// and the sensor tag type to MCollarGW2, Integer1 carries the number of logger lines, and
        /// ModemName is left unset. ReceivedTime is the server's UTC clock at the call, not a time
        /// taken from the uploaded data.
        /// </summary>
        public static void AddRecordForManualUploadAcd(DatabaseLibrary.ModelLibrary.Interfaces.IRepository repository, int myCustomerId, string userName, string probeName, int numberOfLoggerLines)
        {
            try
            {
                // MyReason is fixed to Server here; among these methods only AddRecordForMld picks
                // another reason.
                ActivityRecord activityRecord = new ActivityRecord
                {
                    CustomerId = myCustomerId,
                    Integer1 = numberOfLoggerLines,
                    Integer2 = null,
                    ProbeName1 = probeName,
                    ProbeName2 = null,
                    MyDataSource = DataSource.CompactLogger,
                    MyEventType = EventType.ProbeLogLines,
                    MyReason = Reason.Server,
                    ReceivedTime = DateTime.UtcNow,
                    UserName = userName,
                    MySensorTagType = SensorTagType.MCollarGW2,
                };
                repository.AddActivityRecord(activityRecord);
            }
            catch (Exception ex)
            {
                // The exception's ToString text, including its stack trace, is appended to the
                // message. The same repository object is also handed to the logger.
                ModelLibrary.MWebLogger.Log(repository, DateTime.UtcNow, LogSeverity.ReportableError, "MServer", "Error; AddRecordForManualUploadAcd Not possible to create record : " + ex);
            }
        }

        /// <summary>
        /// Builds the same record as the compact logger upload, but for uploads through the web
        /// page. The caller supplies the sensor tag type instead of it being fixed to MCollarGW2,
        /// and DataSource is ManualUploadWebPage.
        /// </summary>
        public static void AddRecordForManualUploadAce(DatabaseLibrary.ModelLibrary.Interfaces.IRepository repository, SensorTagType sensorTagType, int myCustomerId, string userName, string probeName, int numberOfLoggerLines)
        {
            try
            {
                ActivityRecord activityRecord = new ActivityRecord
                {
                    CustomerId = myCustomerId,
                    Integer1 = numberOfLoggerLines,
                    Integer2 = null,
                    ProbeName1 = probeName,
                    ProbeName2 = null,
                    MyDataSource = DataSource.ManualUploadWebPage,
                    MyEventType = EventType.ProbeLogLines,
                    MyReason = Reason.Server,
                    ReceivedTime = DateTime.UtcNow,
                    UserName = userName,
                    MySensorTagType = sensorTagType
                };
                repository.AddActivityRecord(activityRecord);
            }
            catch (Exception ex)
            {
                ModelLibrary.MWebLogger.Log(repository, DateTime.UtcNow, LogSeverity.ReportableError, "MServer", "Error; AddRecordForManualUploadAce Not possible to create record : " + ex);
            }
        }

        /// <summary>
        /// Records logger lines from a data source chosen by the caller, with two probe names and
        /// the modem name as given. Unlike AddRecordForMld, the reason is fixed to Server and
        /// ReceivedTime is the current UTC time, so no repeat detection takes place.
        /// </summary>
        public static void AddRecordForProbeloglines(DatabaseLibrary.ModelLibrary.Interfaces.IRepository repository, int myCustomerId, string probeName1, string probeName2, int numberOfLoggerLines, DataSource dSource, string userName, int? dataSourceId, string modemName)
        {
            try
            {
                ActivityRecord activityRecord = new ActivityRecord
                {
                    CustomerId = myCustomerId,
                    Integer1 = numberOfLoggerLines,
                    Integer2 = null,
                    ProbeName1 = probeName1,
                    ProbeName2 = probeName2,
                    MyDataSource = dSource,
                    MyEventType = EventType.ProbeLogLines,
                    MyReason = Reason.Server,
                    ReceivedTime = DateTime.UtcNow,
                    UserName = userName,
                    ModemName = modemName,
                    MySensorTagType = SensorTagType.MCollarGW2,
                };
                repository.AddActivityRecord(activityRecord);
            }
            catch (Exception ex)
            {
                ModelLibrary.MWebLogger.Log(repository, DateTime.UtcNow, LogSeverity.ReportableError, "MServer", "Error; AddRecordForProbeloglines Not possible to create record : " + ex);
            }
        }

        /// <summary>
        /// Matches AddRecordForProbeloglines except for the event type, ProbeAndLcsLogLines, which
        /// lets readers of the activity log tell these uploads apart from plain ProbeLogLines
        /// records.
        /// </summary>
        public static void AddRecordForProbeAndLcsloglines(DatabaseLibrary.ModelLibrary.Interfaces.IRepository repository, int myCustomerId, string probeName1, string probeName2, int numberOfLoggerLines, DataSource dSource, string userName, int? dataSourceId, string modemName)
        {
            try
            {
                ActivityRecord activityRecord = new ActivityRecord
                {
                    CustomerId = myCustomerId,
                    Integer1 = numberOfLoggerLines,
                    Integer2 = null,
                    ProbeName1 = probeName1,
                    ProbeName2 = probeName2,
                    MyDataSource = dSource,
                    MyEventType = EventType.ProbeAndLcsLogLines,
                    MyReason = Reason.Server,
                    ReceivedTime = DateTime.UtcNow,
                    UserName = userName,
                    ModemName = modemName,
                    MySensorTagType = SensorTagType.MCollarGW2,
                };
                repository.AddActivityRecord(activityRecord);
            }
            catch (Exception ex)
            {
                ModelLibrary.MWebLogger.Log(repository, DateTime.UtcNow, LogSeverity.ReportableError, "MServer", "Error; AddRecordForProbeAndLcsloglines Not possible to create record : " + ex);
            }
        }

        /// <summary>
        /// Records voltage logger lines. The voltage sensor tag serial goes into ProbeName1, and
        /// the sensor tag type is MCollarGW3 where the probe line methods use MCollarGW2.
        /// </summary>
        public static void AddRecordForVoltageloglines(DatabaseLibrary.ModelLibrary.Interfaces.IRepository repository, int myCustomerId, string voltageSensorTagSN, int numberOfLoggerLines, DataSource dSource, string userName, int? dataSourceId, string modemName)
        {
            try
            {
                ActivityRecord activityRecord = new ActivityRecord
                {
                    CustomerId = myCustomerId,
                    Integer1 = numberOfLoggerLines,
                    Integer2 = null,
                    ProbeName1 = voltageSensorTagSN,
                    ProbeName2 = null,
                    MyDataSource = dSource,
                    MyEventType = EventType.VoltageLogLines,
                    MyReason = Reason.Server,
                    ReceivedTime = DateTime.UtcNow,
                    UserName = userName,
                    ModemName = modemName,
                    MySensorTagType = SensorTagType.MCollarGW3,
                };
                repository.AddActivityRecord(activityRecord);
            }
            catch (Exception ex)
            {
                ModelLibrary.MWebLogger.Log(repository, DateTime.UtcNow, LogSeverity.ReportableError, "MServer", "Error; AddRecordForVoltageloglines Not possible to create record : " + ex);
            }
        }

        /// <summary>
        /// This records logger lines that arrived by mail or by modem. For Ellanex and MLink
        /// sources it sets Reason, so a fresh report can be told apart from a repeat of one already
        /// seen.
        /// </summary>
        public static void AddRecordForMld(DatabaseLibrary.ModelLibrary.Interfaces.IRepository repository, int myCustomerId, string probeName1, string probeName2, int numberOfLoggerLines, DataSource dSource, string userName, int? dataSourceId, DateTime? emailTimeStampUtc, string modemName)
        {
            // The record is built first, its time and reason are then settled per source, and it
            // is added once at the end. A null dataSourceId matters only for the Ellanex and MLink
            // sources; other sources never read it, though the Ellanex unit of work is still
            // created.
            try
            {
                // This unit of work runs on its own new EFDbContext, apart from the repository, so
                // the Ellanex row is saved on its own and not together with the activity record.
                UnitOfWorkEllanex unitOfWorkEllanex = new UnitOfWorkEllanex(new EFDbContext());

                // Reason and ReceivedTime are left out of the initializer because both depend on
                // the inputs and are set below.
                ActivityRecord activityRecord = new ActivityRecord
                {
                    CustomerId = myCustomerId,
                    Integer1 = numberOfLoggerLines,
                    Integer2 = null,
                    ProbeName1 = probeName1,
                    ProbeName2 = probeName2,
                    MyDataSource = dSource,
                    MyEventType = EventType.ProbeLogLines,
                    ModemName = modemName,
                    MySensorTagType = SensorTagType.MCollarGW2,
                };
                // With an email timestamp the record keeps the email's time rather than processing
                // time. For example, a mail stamped 08:00 UTC but handled at 08:20 is recorded at
                // 08:00.
                if (!emailTimeStampUtc.HasValue)
                {
                    activityRecord.ReceivedTime = DateTime.UtcNow;
                }
                else
                {
                    activityRecord.ReceivedTime = emailTimeStampUtc.Value;
                }
                activityRecord.UserName = userName;

                // Server is the default reason. The branches below may replace it to tell fresh
                // reports from repeats. Sources other than Ellanex and MLinkWebPage always keep
                // Server.
                activityRecord.MyReason = Reason.Server;
                // For Ellanex, repeat detection uses the stored unit state. It compares the unit's
                // latest ReceivedTime with RecTimePrev, the time of the last report that was
                // counted as fresh.
                if (dSource == DataSource.Ellanex)
                {
                    Ellanex ellanex;
                    try
                    {
                        // dataSourceId.Value throws when the id is null. That, or any other
                        // failure in the lookup or save, lands in the inner catch, and the record
                        // is still added. It keeps the modemName argument unless MobileID was
                        // already copied, and whatever reason had been set before the failure.
                        ellanex = unitOfWorkEllanex.GetEllanex(dataSourceId.Value);
                        // The unit's stored MobileID replaces the modemName argument, so the
                        // record names the modem held for this Ellanex.
                        activityRecord.ModemName = ellanex.MobileID;
                        // A Ellanex with no ReceivedTime cannot be compared with an earlier
                        // report, so the record is counted as fresh.
                        if (ellanex.ReceivedTime.HasValue)
                        {
                            // The first report with a time has nothing to compare against. It is
                            // counted as fresh, and its time becomes the baseline for the next
                            // report.
                            if (!ellanex.RecTimePrev.HasValue)
                            {
                                ellanex.RecTimePrev = ellanex.ReceivedTime;
                                activityRecord.MyReason = Reason.Server;
                                unitOfWorkEllanex.CreateOrUpdate(ellanex);
                                // Save writes through the separate context at once, before the
                                // activity record is added, so the new baseline stays stored even
                                // if AddActivityRecord fails afterwards.
                                unitOfWorkEllanex.Save();
                            }
                            else
                            {
                                // ts is the gap between this report and the last fresh one. Both
                                // times come from the stored Ellanex row, not from
                                // emailTimeStampUtc.
                                TimeSpan ts = ellanex.ReceivedTime.Value - ellanex.RecTimePrev.Value;
                                // The report is assumed to be a repeat first; only a large enough
                                // gap turns it back into Server.
                                activityRecord.MyReason = Reason.Emailed;
                                // The gap must exceed both 50 minutes and DeepSleepPeriodForOK
                                // hours minus 30 minutes. Example: with 6 hours the bound is
                                // 5h30m, so a gap of 5h40m is fresh and a gap of 2h stays Emailed.
                                // With 1 hour the second bound is 30 minutes, so the 50 minute
                                // floor decides, and a 40 minute gap stays Emailed.
                                if (ts > new TimeSpan(0, 50, 0) && ts > new TimeSpan(ellanex.DeepSleepPeriodForOK, 0, 0) - new TimeSpan(0, 30, 0))
                                {
                                    activityRecord.MyReason = Reason.Server;
                                    // The baseline moves only on a fresh report, so a run of
                                    // repeats is measured against the last fresh report and not
                                    // against one another.
                                    ellanex.RecTimePrev = ellanex.ReceivedTime;
                                    unitOfWorkEllanex.CreateOrUpdate(ellanex);
                                    unitOfWorkEllanex.Save();
                                }
                            }
                        }
                        else
                        {
                            activityRecord.MyReason = Reason.Server;
                        }
                    }
                    catch (Exception ex)
                    {
                        // Logging here instead of rethrowing lets the method carry on, so a failed
                        // Ellanex lookup still produces an activity record.
                        ModelLibrary.MWebLogger.Log(repository, DateTime.UtcNow, LogSeverity.ReportableError, "MServer", "Error; AddRecordForMld: Not possible to create record for ellanex. ellanex not available. CustomerId = " + myCustomerId.ToString() + " : " + ex);
                    }
                }
                else if (dSource == DataSource.MLinkWebPage)
                {
                    // This branch has no inner try. A null dataSourceId here, or a null
                    // emailTimeStampUtc at the repeat check below, goes straight to the outer
                    // catch, and no record is added.
                    MLink mlink1 = repository.GetMLink(dataSourceId.Value);
                    if (mlink1 != null)
                    {
                        // The MLink row's Emei replaces the modemName argument.
                        activityRecord.ModemName = mlink1.Emei;
                        // Repeats are found by asking the repository whether an email with this
                        // timestamp was already received for this MLink, not by comparing gaps. A
                        // repeat is marked Sent, while the Ellanex branch marks repeats Emailed,
                        // so the two sources use different reasons for the same case.
                        if (repository.HasEmailMLinkBeenReceivedBefore(mlink1.MLinkId, emailTimeStampUtc.Value))
                        {
                            activityRecord.MyReason = Reason.Sent;
                        }
                        else
                        {
                            activityRecord.MyReason = Reason.Server;
                        }
                    }
                    else
                    {
                        // When the MLink row is missing, the record is still added with reason
                        // Server and this text as ModemName, so the unknown id shows up in the
                        // log.
                        activityRecord.ModemName = "ERROR: MLINK,ID = " + dataSourceId + ", Not found";
                    }
                }

                // Every source reaches this line, except when a failure outside the Ellanex try
                // jumps to the outer catch.
                repository.AddActivityRecord(activityRecord);

            }
            catch (Exception ex)
            {
                // Reached on failures outside the Ellanex inner try, such as in the MLink branch
                // or in AddActivityRecord. By then an Ellanex baseline may already have been
                // saved.
                ModelLibrary.MWebLogger.Log(repository, DateTime.UtcNow, LogSeverity.ReportableError, "MServer", "Error; AddRecordForMld Not possible to create record : " + ex);
            }
        }

        /// <summary>
        /// Shared by the MasterLink and Ellanex add methods. It writes a ModemAdded record with the
        /// modem identifier in ModemName and the connected module name in ProbeName1.
        /// </summary>
        private static void AddModem(DatabaseLibrary.ModelLibrary.Interfaces.IRepository repository, DataSource dataSource, int myCustomerId, string userName, string mobileId, string simServiceNb, string nameOnMovedConnectedModule)
        {
            try
            {
                // Integer1 gets simServiceNb parsed as an int, or null. For example, "30" gives
                // 30, while "30 days" or null gives null, because a failed parse is swallowed and
                // nbDays keeps its null.
                int? nbDays = null;
                if (simServiceNb != null)
                {
                    try
                    {
                        nbDays = int.Parse(simServiceNb);
                    }
                    catch { }
                }
                ActivityRecord activityRecord = new ActivityRecord
                {
                    CustomerId = myCustomerId,
                    Integer1 = nbDays,
                    Integer2 = null,
                    ProbeName1 = nameOnMovedConnectedModule,
                    ProbeName2 = null,
                    MyDataSource = dataSource,
                    MyEventType = EventType.ModemAdded,
                    MyReason = Reason.Server,
                    ReceivedTime = DateTime.UtcNow,
                    UserName = userName,
                    ModemName = mobileId,
                    MySensorTagType = SensorTagType.UNKNOWN,
                };
                repository.AddActivityRecord(activityRecord);

            }
            catch (Exception ex)
            {
                ModelLibrary.MWebLogger.Log(repository, DateTime.UtcNow, LogSeverity.ReportableError, "MServer", "Error; AddModem Not possible to create record : " + ex);
            }
        }

        public static void AddMasterlinkUnit(DatabaseLibrary.ModelLibrary.Interfaces.IRepository repository, int myCustomerId, string userName, string modemName, string nameOnMovedConnectedModule)
        {
            // MasterLink adds pass no simServiceNb, so Integer1 is null in their records.
            AddModem(repository, DataSource.MasterLink, myCustomerId, userName, modemName, null, nameOnMovedConnectedModule);
        }

        /// <summary>
        /// Ellanex adds store the mobile number as ModemName and the parsed simServiceNb in
        /// Integer1.
        /// </summary>
        public static void AddEllanexUnit(DatabaseLibrary.ModelLibrary.Interfaces.IRepository repository, int myCustomerId, string userName, string ellanexMobileNumber, string simServiceNb, string nameOnMovedConnectedModule)
        {
            AddModem(repository, DataSource.Ellanex, myCustomerId, userName, ellanexMobileNumber, simServiceNb, nameOnMovedConnectedModule);
        }

        /// <summary>
        /// ReceivedTime is set to the new activation day, so the record's time is that day and the
        /// time of the change itself is not stored.
        /// </summary>
        public static void EllanexActivationDateManuallyChanged(DatabaseLibrary.ModelLibrary.Interfaces.IRepository repository, int myCustomerId, string userName, string ellanexMobileNumber, DateTime activationDay)
        {
            try
            {
                ActivityRecord activityRecord = new ActivityRecord
                {
                    CustomerId = myCustomerId,
                    Integer1 = null,
                    Integer2 = null,
                    ProbeName1 = null,
                    ProbeName2 = null,
                    MyDataSource = DataSource.Ellanex,
                    MyEventType = EventType.ActivationDateModified,
                    MyReason = Reason.Server,
                    ReceivedTime = activationDay,
                    UserName = userName,
                    ModemName = ellanexMobileNumber,
                    MySensorTagType = SensorTagType.MCollarGW2,
                };
                repository.AddActivityRecord(activityRecord);

            }
            catch (Exception ex)
            {
                ModelLibrary.MWebLogger.Log(repository, DateTime.UtcNow, LogSeverity.ReportableError, "MServer", "Error; EllanexActivationDateManuallyChanged Not possible to create record : " + ex);
            }
        }

        /// <summary>
        /// Records a mode change reported by a MasterLink unit, with the flag choosing between the
        /// enabled and disabled event types. UserName stays null, which sets these records apart
        /// from MasterLinkIntensiveModeDoneByUser, where a user name is stored.
        /// </summary>
        public static void IsIntensiveReportedByMasterlink(DatabaseLibrary.ModelLibrary.Interfaces.IRepository repository, int myCustomerId, string modemName, bool intensiveModeEnabled)
        {
            try
            {
                EventType eventType;
                if (intensiveModeEnabled)
                {
                    eventType = EventType.MasterLinkIntensiveModeEnabled;
                }
                else
                {
                    eventType = EventType.MasterLinkIntensiveModeDisabled;
                }
                ActivityRecord activityRecord = new ActivityRecord
                {
                    CustomerId = myCustomerId,
                    Integer1 = null,
                    Integer2 = null,
                    ProbeName1 = null,
                    ProbeName2 = null,
                    MyDataSource = DataSource.MasterLink,
                    MyEventType = eventType,
                    MyReason = Reason.Server,
                    ReceivedTime = DateTime.UtcNow,
                    UserName = null,
                    ModemName = modemName,
                    MySensorTagType = SensorTagType.UNKNOWN,
                };
                repository.AddActivityRecord(activityRecord);
            }
            catch (Exception ex)
            {
                ModelLibrary.MWebLogger.Log(repository, DateTime.UtcNow, LogSeverity.ReportableError, "MServer", "Error; MasterLinkIntensiveMode Not possible to create record : customerId = " + myCustomerId.ToString() + ", Exception = " + ex);
            }
        }

         /// <summary>
         /// This counterpart is driven by a user: the flag chooses the CommandedAtCall event types,
         /// and both the user name and probeName1 are stored.
         /// </summary>
         public static void MasterLinkIntensiveModeDoneByUser(DatabaseLibrary.ModelLibrary.Interfaces.IRepository repository, int myCustomerId, string userName, string modemName, bool intensiveModeEnabled, string probeName1)
        {
            try
            {
                EventType eventType;
                if (intensiveModeEnabled)
                {
                    eventType = EventType.MasterLinkIntensiveModeCommandedAtCall;
                }
                else
                {
                    eventType = EventType.MasterLinkNonIntensiveModeCommandedAtCall;
                }
                ActivityRecord activityRecord = new ActivityRecord
                {
                    CustomerId = myCustomerId,
                    Integer1 = null,
                    Integer2 = null,
                    ProbeName1 = probeName1,
                    ProbeName2 = null,
                    MyDataSource = DataSource.MasterLink,
                    MyEventType = eventType,
                    MyReason = Reason.Server,
                    ReceivedTime = DateTime.UtcNow,
                    UserName = userName,
                    ModemName= modemName,
                    MySensorTagType = SensorTagType.UNKNOWN,
                };
                repository.AddActivityRecord(activityRecord);
            }
            catch (Exception ex)
            {
                ModelLibrary.MWebLogger.Log(repository, DateTime.UtcNow, LogSeverity.ReportableError, "MServer", "Error; MasterLinkIntensiveMode Not possible to create record : " + ex);
            }
        }

        /// <summary>
        /// Stores both sleep settings in one record, with Integer1 holding sleepOK and Integer2
        /// holding sleepFailure as given by the caller. No range check is made on either value.
        /// </summary>
        public static void ChangeEllanexSleepTime(DatabaseLibrary.ModelLibrary.Interfaces.IRepository repository, int myCustomerId, string userName, string ellanexMobileNumber, int sleepOK, int sleepFailure)
        {
            try
            {
                ActivityRecord activityRecord = new ActivityRecord
                {
                    CustomerId = myCustomerId,
                    Integer1 = sleepOK,
                    Integer2 = sleepFailure,
                    ProbeName1 = null,
                    ProbeName2 = null,
                    MyDataSource = DataSource.Ellanex,
                    MyEventType = EventType.EllanexSleepTimeChanged,
                    MyReason = Reason.Server,
                    ReceivedTime = DateTime.UtcNow,
                    UserName = userName,
                    ModemName = ellanexMobileNumber,
                    MySensorTagType = SensorTagType.UNKNOWN,
                };
                repository.AddActivityRecord(activityRecord);
            }
            catch (Exception ex)
            {
                ModelLibrary.MWebLogger.Log(repository, DateTime.UtcNow, LogSeverity.ReportableError, "MServer", "Error; AddEllanexUnit Not possible to create record : " + ex);
            }
        }

        /// <summary>
        /// Goes through DeactivateModem with no simServiceNb, so Integer1 stays null while the
        /// deactivated module name goes into ProbeName1.
        /// </summary>
        public static void DeactivateMasterlinkUnit(DatabaseLibrary.ModelLibrary.Interfaces.IRepository repository, int myCustomerId, string userName, string modemName, string nameOnDeactivatedConnectedModule)
        {
            DeactivateModem(repository, DataSource.MasterLink, myCustomerId, userName, modemName, null, nameOnDeactivatedConnectedModule);
        }

        /// <summary>
        /// Stores the new life cycle status as text in ProbeName1 and leaves ProbeName2 unset. The
        /// data source comes from the caller, so one method serves each modem family.
        /// </summary>
        public static void ChangeLifeCycleStatus(DatabaseLibrary.ModelLibrary.Interfaces.IRepository repository, DataSource dataSource, int myCustomerId, string userName, string modemName, string lifeCycleStatusAsString)
        {
            try
            {
                ActivityRecord activityRecord = new ActivityRecord
                {
                    CustomerId = myCustomerId,
                    Integer1 = null,
                    Integer2 = null,
                    ModemName = modemName,
                    ProbeName1 = lifeCycleStatusAsString,
                    MyDataSource = dataSource,
                    MyEventType = EventType.LifeCycleStatusChanged,
                    MyReason = Reason.Server,
                    ReceivedTime = DateTime.UtcNow,
                    UserName = userName,
                    MySensorTagType = SensorTagType.UNKNOWN,
                };
                repository.AddActivityRecord(activityRecord);
            }
            catch (Exception ex)
            {
                ModelLibrary.MWebLogger.Log(repository, DateTime.UtcNow, LogSeverity.ReportableError, "MServer", "Error; ChangeLifeCycleStatus Not possible to create record : " + ex);
            }
        }

        /// <summary>
        /// Builds the ModemRemoved record field by field after the parse instead of in an
        /// initializer. The resulting fields match the add path except for the event type.
        /// </summary>
        private static void DeactivateModem(DatabaseLibrary.ModelLibrary.Interfaces.IRepository repository, DataSource dataSource, int myCustomerId, string userName, string modemName, string simServiceNb, string nameOnDeactivatedConnectedModule)
        {
            try
            {
                ActivityRecord activityRecord = new ActivityRecord
                {
                    CustomerId = myCustomerId
                };
                // A null or unparsable simServiceNb leaves Integer1 null, because the empty catch
                // swallows FormatException and OverflowException. For example, "99999999999"
                // overflows int and gives null.
                int? nbDays = null;
                if (simServiceNb != null)
                {
                    try
                    {
                        nbDays = int.Parse(simServiceNb);
                    }
                    catch { }
                }
                activityRecord.Integer1 = nbDays;
                activityRecord.Integer2 = null;
                activityRecord.ModemName = modemName;
                // For MasterLink this holds the name of the connected module. Ellanex removals
                // pass null here.
                activityRecord.ProbeName1 = nameOnDeactivatedConnectedModule; // this is only used on masterlink page since not possible to remove moved connected module
                activityRecord.MyDataSource = dataSource;
                activityRecord.MyEventType = EventType.ModemRemoved;
                activityRecord.MyReason = Reason.Server;
                activityRecord.ReceivedTime = DateTime.UtcNow;
                activityRecord.UserName = userName;
                activityRecord.MySensorTagType = SensorTagType.UNKNOWN;
                repository.AddActivityRecord(activityRecord);

            }
            catch (Exception ex)
            {
                ModelLibrary.MWebLogger.Log(repository, DateTime.UtcNow, LogSeverity.ReportableError, "MServer", "Error; DeactivateModem Not possible to create record : " + ex);
            }
        }

        public static void DeactivateEllanexUnit(DatabaseLibrary.ModelLibrary.Interfaces.IRepository repository, int myCustomerId, string userName, string ellanexMobileNumber, string simServiceNb)
        {
            // Ellanex removals have no connected module name, so ProbeName1 stays null.
            DeactivateModem(repository, DataSource.Ellanex, myCustomerId, userName, ellanexMobileNumber, simServiceNb, null);
        }

        /// <summary>
        /// MLink adds store only the Imei argument as ModemName; ProbeName fields and Integer1 are
        /// not set.
        /// </summary>
        public static void AddMLinkUnit(DatabaseLibrary.ModelLibrary.Interfaces.IRepository repository, int myCustomerId, string userName, string Imei)
        {
            try
            {
                ActivityRecord activityRecord = new ActivityRecord
                {
                    CustomerId = myCustomerId,
                    Integer1 = null,
                    Integer2 = null,
                    ModemName = Imei,
                    MyDataSource = DataSource.MLinkWebPage,
                    MyEventType = EventType.ModemAdded,
                    MyReason = Reason.Server,
                    ReceivedTime = DateTime.UtcNow,
                    UserName = userName,
                    MySensorTagType = SensorTagType.UNKNOWN,
                };
                repository.AddActivityRecord(activityRecord);
            }
            catch (Exception ex)
            {
                ModelLibrary.MWebLogger.Log(repository, DateTime.UtcNow, LogSeverity.ReportableError, "MServer", "Error; AddMLinkUnit Not possible to create record : " + ex);
            }
        }

        /// <summary>
        /// Records removal of an MLink unit with the Imei as ModemName and DataSource MLinkWebPage.
        /// It does not go through DeactivateModem, so ProbeName1 is left unset.
        /// </summary>
        public static void DeactivateMlinkUnit(DatabaseLibrary.ModelLibrary.Interfaces.IRepository repository, int myCustomerId, string userName, string Imei, string simServiceNb)
        {
            try
            {
                ActivityRecord activityRecord = new ActivityRecord
                {
                    CustomerId = myCustomerId
                };
                int? nbDays = null;
                // Here there is no null check before parsing. int.Parse(null) throws
                // ArgumentNullException, which the empty catch also swallows, so null and
                // unparsable text both give a null Integer1.
                try
                {
                    nbDays = int.Parse(simServiceNb);
                }
                catch { }
                activityRecord.Integer1 = nbDays;
                activityRecord.Integer2 = null;
                activityRecord.ModemName = Imei;
                activityRecord.MyDataSource = DataSource.MLinkWebPage;
                activityRecord.MyEventType = EventType.ModemRemoved;
                activityRecord.MyReason = Reason.Server;
                activityRecord.ReceivedTime = DateTime.UtcNow;
                activityRecord.UserName = userName;
                activityRecord.MySensorTagType = SensorTagType.UNKNOWN;
                repository.AddActivityRecord(activityRecord);
            }
            catch (Exception ex)
            {
                ModelLibrary.MWebLogger.Log(repository, DateTime.UtcNow, LogSeverity.ReportableError, "MServer", "Error; DeactivateMlinkUnit Not possible to create record : " + ex);
            }
        }

        /// <summary>
        /// As with Ellanex, ReceivedTime holds the newly set activation day rather than the current
        /// time.
        /// </summary>
        public static void MLinkActivationDateManuallyChanged(DatabaseLibrary.ModelLibrary.Interfaces.IRepository repository, int myCustomerId, string userName, string Imei, DateTime activationDay)
        {
            try
            {
                // Unlike the Ellanex activation record, the sensor tag type here is UNKNOWN.
                ActivityRecord activityRecord = new ActivityRecord
                {
                    CustomerId = myCustomerId,
                    Integer1 = null,
                    Integer2 = null,
                    ProbeName1 = null,
                    ProbeName2 = null,
                    MyDataSource = DataSource.MLinkWebPage,
                    MyEventType = EventType.ActivationDateModified,
                    MyReason = Reason.Server,
                    ReceivedTime = activationDay,
                    UserName = userName,
                    ModemName = Imei,
                    MySensorTagType = SensorTagType.UNKNOWN,
                };
                repository.AddActivityRecord(activityRecord);
            }
            catch (Exception ex)
            {
                ModelLibrary.MWebLogger.Log(repository, DateTime.UtcNow, LogSeverity.ReportableError, "MServer", "Error; MLinkActivationDateManuallyChanged Not possible to create record : " + ex);
            }
        }

        /// <summary>
        /// Records that a campaign was enabled on a MasterLink unit. As in
        /// IsIntensiveReportedByMasterlink, UserName is null and only the modem name identifies the
        /// unit.
        /// </summary>
        public static void CampaignEnabledForMasterlink(DatabaseLibrary.ModelLibrary.Interfaces.IRepository repository, int myCustomerId, string modemName)
        {
            try
            {
                EventType eventType = EventType.CampaignEnabledForMasterLink;
                ActivityRecord activityRecord = new ActivityRecord
                {
                    CustomerId = myCustomerId,
                    Integer1 = null,
                    Integer2 = null,
                    ProbeName1 = null,
                    ProbeName2 = null,
                    MyDataSource = DataSource.MasterLink,
                    MyEventType = eventType,
                    MyReason = Reason.Server,
                    ReceivedTime = DateTime.UtcNow,
                    UserName = null,
                    ModemName = modemName,
                    MySensorTagType = SensorTagType.UNKNOWN,
                };
                repository.AddActivityRecord(activityRecord);
            }
            catch (Exception ex)
            {
                ModelLibrary.MWebLogger.Log(repository, DateTime.UtcNow, LogSeverity.ReportableError, "MServer", "Error; MasterLinkIntensiveMode Not possible to create record : customerId = " + myCustomerId.ToString() + ", Exception = " + ex);
            }
        }

    }
}
