/*
 * Writes MWebLog entries through a repository, filtered by per-severity switches held in a static
 * map. StartMweblogger stores the unit of work and loads the single stored LogSetting row,
 * creating a default row if none exists. It copies that row's flags into the map, starts a
 * ten-minute timer that reloads them, and reads whether to prefix memory usage. Each Log overload
 * funnels into CreateMWeblog, which applies the master switch, the severity switch and a size cap
 * before the entry is handed to a repository. All state is static and shared by every caller, so
 * StartMweblogger must run first: until then LogSetting is null and CreateMWeblog returns null for
 * any non-null observation.
 */
using DatabaseLibrary.Repositories;
using ModelLibrary.DataClasses;
using ModelLibrary.Helpers;
using ModelLibrary.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Timers;
using DatabaseLibrary.ModelLibrary.Interfaces;

namespace DatabaseLibrary.ModelLibrary
{
    public class MWebLogger
    {
        /// <summary>
        /// Serializes CreateLogSetting so one thread at a time loads the row and fills the map; the
        /// timer refresh does not take it.
        /// </summary>
        private static Mutex mut = new Mutex();
        /// <summary>
        /// Per-severity on/off switches copied from LogSetting; CreateMWeblog treats a severity
        /// with no key here as enabled.
        /// </summary>
        private static Dictionary<LogSeverity, bool> dictionary = new Dictionary<LogSeverity, bool>();
        /// <summary>
        /// Created by the first CreateLogSetting that gets past the map fill; while it is null no
        /// refresh is scheduled.
        /// </summary>
        private static System.Timers.Timer myTimer = null;
        private static bool showMemoryConsumption = false;
        /// <summary>
        /// Holds the last row read; its LoginEnabled flag is read directly at log time, so the
        /// timer's reload also refreshes the master switch.
        /// </summary>
        private static LogSetting LogSetting { get; set; }
        /// <summary>
        /// Source of the LogSetting row, both at start and on every timer tick.
        /// </summary>
        private static IUnitOfWork unitOfWork;

        /// <summary>
        /// Can be started only once
        /// </summary>
        static public void StartMweblogger(IUnitOfWork myUnitOfWork)
        {

            // Must be assigned before CreateLogSetting, which reads through it.
            unitOfWork = myUnitOfWork;


            CreateLogSetting();
           
            #region ShowMemoryConsumption

            
            string myTrue = "true";
            string setting  = ConfigFileWrapper.ReadSetting("ShowMemoryConsumption");
            // Case-insensitive match: "True" or "TRUE" turn the prefix on, while a missing entry
            // (null) or any other text turns it off.
            if (setting !=null && setting.ToLower().Equals(myTrue))      
                   showMemoryConsumption = true;
            else
                   showMemoryConsumption = false;
            #endregion


        }

        static private void CreateLogSetting()
        {
            try
            {
                // Exceptions are swallowed by the empty catch below; a database failure before the
                // timer is created leaves LogSetting null, so every later CreateMWeblog returns
                // null.
                mut.WaitOne();
                LogSetting = unitOfWork.LogSettingRepository.FirstOrDefault();
                // With no stored row yet, a default with every category on except Debug is saved,
                // so later starts and timer ticks find it.
                if (LogSetting == null)
                {
                    LogSetting = new LogSetting();
                    LogSetting.LoginEnabled = true;
                    LogSetting.LogSystemError = true;
                    LogSetting.LogCustomerError = true;
                    LogSetting.LogInfo = true;
                    LogSetting.LogUserActivity = true;
                    LogSetting.LogDebug = false;

                    LogSetting.LogSatelliteInfo = true;
                    LogSetting.LogSatelliteSystemError = true;
                    LogSetting.LogSocketInfo = true;
                    LogSetting.LogSocketSystemError = true;


                    
                    unitOfWork.LogSettingRepository.Create(LogSetting);
                    unitOfWork.Save();
                }

                // Dictionary.Add throws on an existing key, so only the first pass fills the map;
                // a repeated start ends here in the empty catch and the map keeps its old values.
                dictionary.Add(LogSeverity.SystemError, LogSetting.LogSystemError);
                dictionary.Add(LogSeverity.CustomerError, LogSetting.LogCustomerError);
                dictionary.Add(LogSeverity.Info, LogSetting.LogInfo);
                dictionary.Add(LogSeverity.UserActivity, LogSetting.LogUserActivity);
                dictionary.Add(LogSeverity.Debug, LogSetting.LogDebug);

                dictionary.Add(LogSeverity.SatelliteInfo, LogSetting.LogSatelliteInfo);
                dictionary.Add(LogSeverity.SatelliteSystemError, LogSetting.LogSatelliteSystemError);
                dictionary.Add(LogSeverity.SocketInfo, LogSetting.LogSocketInfo);
                dictionary.Add(LogSeverity.SocketSystemError, LogSetting.LogSocketSystemError);


                // Create the timer
                if (myTimer == null)
                {
                    // 10 * 60000 ms = 600000 ms, which is ten minutes; with the default AutoReset
                    // it keeps firing until Stop.
                    myTimer = new System.Timers.Timer(10 * 60000);
                    myTimer.Start();

                    // Hook up the Elapsed event for the timer. 
                    myTimer.Elapsed += MyTimer_Elapsed;
                }
            }
            catch
            {
            }
            finally
            {
                mut.ReleaseMutex();
            }
        }

        

        /// <summary>
        /// A way to tell MWebLogger that it is not used anymore
        /// </summary>
        static public void Stop()
        {
            // Only halts the refresh; LogSetting and the map keep their last values, so logging
            // continues with them.
            if (myTimer != null)
                myTimer.Stop();
        }

        /// <summary>
        /// Copies stored flags into the map.
        /// </summary>
        static private void MyTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Reread the setting every 10 mins
            LogSetting = unitOfWork.LogSettingRepository.FirstOrDefault();

            // Indexer assignment overwrites the keys that CreateLogSetting created; this runs on a
            // timer thread without taking the mutex.
            dictionary[LogSeverity.SystemError] = LogSetting.LogSystemError;
            dictionary[LogSeverity.CustomerError] = LogSetting.LogCustomerError;
            dictionary[LogSeverity.Info] = LogSetting.LogInfo;
            dictionary[LogSeverity.UserActivity] = LogSetting.LogUserActivity;
            dictionary[LogSeverity.Debug] = LogSetting.LogDebug;
            dictionary[LogSeverity.SatelliteInfo] = LogSetting.LogSatelliteInfo;
            dictionary[LogSeverity.SatelliteSystemError] = LogSetting.LogSatelliteSystemError;
            dictionary[LogSeverity.SocketInfo] = LogSetting.LogSocketInfo;
            dictionary[LogSeverity.SocketSystemError] = LogSetting.LogSocketSystemError;


        }




        /// <summary>
        /// Joins observation and data with no separator, so "Upload failed: " plus "id=7" gives
        /// "Upload failed: id=7", then delegates to the int-returning overload and drops its
        /// result.
        /// </summary>
        static public void Log(IRepository repos, DateTime timeStamp, LogSeverity severity, string customerName, string observation, string data)
        {
            try
            {
                Log(repos, timeStamp, severity, customerName, observation + data);
            }
            catch
            {
                ; // Webworkerrole is not installed
            }
        }




        /// <summary>
        /// Same as above, but writes through Repository.UniqueInstance; null observation and data
        /// concatenate to an empty string, so CreateMWeblog's null placeholder is never reached
        /// from here.
        /// </summary>
        static public void Log(DateTime timeStamp, LogSeverity severity, string customerName, string observation, string data)
        {
            try
            {
                Log(DatabaseLibrary.Repositories.Repository.UniqueInstance, timeStamp, severity, customerName, observation + data);
            }
            catch
            {
                ; // Webworkerrole is not installed
            }
        }

        /// <summary>
        /// Returns AddMWebLog's result, or -1 when building or storing the entry throws; a null
        /// entry from CreateMWeblog (logging off or severity disabled) is passed to the repository
        /// unchanged.
        /// </summary>
        static public int Log(IRepository repos, DateTime timeStamp, LogSeverity severity, string customerName, string observation)
        {
            int result = -1; // falied;
            try
            {
                MWebLog mWebLog = CreateMWeblog(timeStamp, severity, customerName, observation);

                result = repos.AddMWebLog(mWebLog);
            }
            catch
            {
                ; // Webworkerrole is not installed
            }
            return result;
        }

        /// <summary>
        /// Writes through Repository.UniqueInstance, discards AddMWebLog's return and swallows any
        /// exception.
        /// </summary>
        static public void Log(DateTime timeStamp, LogSeverity severity, string customerName, string observation)
        {
            
            try
            {   // copying from CreateMWebLog is a better place to incert a break point

                MWebLog mWebLog = CreateMWeblog(timeStamp, severity, customerName, observation);
                DatabaseLibrary.Repositories.Repository.UniqueInstance.AddMWebLog(mWebLog);
                

            }
            catch
            {
                ; // Webworkerrole is not installed
            }
        }

        /// <summary>
        /// Builds the entry, or returns null when it must not be written; the debug line is emitted
        /// even when the entry is then suppressed.
        /// </summary>
        static private MWebLog CreateMWeblog(DateTime timeStamp, LogSeverity severity, string customerName, string observation)
        {
            // A null observation skips every setting check and yields an entry with only
            // Observation set.
            if (observation == null) return new MWebLog() { Observation = "Weblog observation is empty??" };

            // A debug
            Helper.WriteDebugLine("\n***WRITTEN VIA MWebLogger****\n" + timeStamp.ToString() + ": " + severity.ToString() + ": " + customerName + ": " + observation + "\n****MwebLoggerEnd****\n");

            MWebLog result = null;

            // Adding memoryconsumption
            if (showMemoryConsumption)
            {
                // GetTotalMemory(true) forces a collection before measuring, so each log call pays
                // for a full GC; this prefix counts toward the length cap below.
                observation = System.GC.GetTotalMemory(true).ToString() + ":" + observation;
            }
                
           

            // Returns null when logging is off, settings are not loaded, or the severity is
            // disabled; a severity the settings have no switch for is always written.
            bool enabled;
            if (LogSetting != null)
                if (LogSetting.LoginEnabled)
                    if (!dictionary.TryGetValue(severity, out enabled) || enabled)
                    {
                        // Caps the text at 500000 characters and keeps the tail: a
                        // 600000-character observation goes through Substring(100001), which keeps
                        // the last 499999 characters, and adding the 27-character prefix "WARNING:
                        // Truncated (600000)" gives 500026; a memory prefix at the start is cut
                        // off.
                        if (observation.Length > 500000)
                        {
                            observation = "WARNING: Truncated (" + observation.Length.ToString() + ")" + observation.Substring(observation.Length - 499999);
                            // A truncated entry is stored as SystemError whatever its requested
                            // severity, which was already checked against its switch above.
                            severity = LogSeverity.SystemError;
                        }
                        result = new MWebLog() { ReceivedTime = timeStamp, Severity = severity, LogDataCustomer = customerName, Observation = observation };
                    }
            return result;
        }

    }
}
