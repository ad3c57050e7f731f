using DatabaseLibrary.Logic;
using DatabaseLibrary.ModelLibrary;
using DatabaseLibrary.ModelLibrary.Interfaces;
using ModelLibrary.DataClasses;
using ModelLibrary.Helpers;
using ModelLibrary.Models;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Validation;
using System.Linq;


namespace DatabaseLibrary.Repositories
{
    /// <summary>
    /// Sets up all EntityFramework support methods.
    /// Primary keys are of "Nullable" https://stackoverflow.com/questions/23022527/how-can-i-set-a-dbset-primary-key-to-a-non-default-value-in-entity-framework
    /// </summary>
    public partial class Repository : IRepository {
        #region MWebLog1 methods
        /// <summary>
        /// Get the number of severe MWebLogs the last X minutes
        /// </summary>
        /// <param name="minutes"></param>
        /// <returns></returns>
        public int GetNumberOfSevereMweblogsTheLast(int minutes) {
            using (var context = new EFDbContext()) {
                DateTime dt = DateTime.UtcNow.AddMinutes(-minutes);
                // Only SystemError lines count. The window is measured back from UTC now, so
                // ReceivedTime is taken as UTC.
                return context.MWebLogs.Where(p => p.Severity == LogSeverity.SystemError && p.ReceivedTime >= dt).Count();
            }
        }

        /// <summary>
        /// Get the all MWebLog (= lines in the webLogger table)
        /// </summary>
        /// <param name="caseSensitive"></param>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <param name="strToSearchFor"></param>
        /// <returns></returns>
        public List<MWebLog> GetAllMWebLogDescending(bool caseSensitive, DateTime start, DateTime end, string strToSearchFor) {
            using (var context = new EFDbContext()) {
                List<MWebLog> lstAll = null;

                // Get all and sort desending 
                if (!string.IsNullOrEmpty(strToSearchFor)) {
                    if (caseSensitive) {
                        lstAll = context.MWebLogs
                            .Where(p => p.ReceivedTime >= start && p.ReceivedTime <= end
                                    && p.Severity != LogSeverity.DebugInfo
                                    && p.Observation.Contains(strToSearchFor))
                            .OrderByDescending(t => t.ReceivedTime)
                            .ThenByDescending(p => p.MWebLogId)
                            .ToList();
                    } else {
                        lstAll = context.MWebLogs
                            .Where(p => p.ReceivedTime >= start && p.ReceivedTime <= end
                                    && p.Severity != LogSeverity.DebugInfo
                                    && p.Observation.ToLower().Contains(strToSearchFor.ToLower()))
                            .OrderByDescending(t => t.ReceivedTime)
                            .ThenByDescending(p => p.MWebLogId)
                            .ToList();
                    }
                } else {
                    lstAll = context.MWebLogs
                        .Where(p => p.ReceivedTime >= start && p.ReceivedTime <= end 
                            && p.Severity != LogSeverity.DebugInfo)
                        .OrderByDescending(t => t.ReceivedTime)
                        .ThenByDescending(p => p.MWebLogId)
                        .ToList();
                }

                // If too much clear all rows and add a decriptive line only
                if (lstAll.Count > 20000) {
                    string tmpCount = lstAll.Count.ToString();
                    lstAll.Clear();
                    lstAll = new List<MWebLog>();
                    MWebLog mWebLog = new MWebLog() {
                        Observation = $"Too many lines to show ({tmpCount}). "
                                    + $"Max is 20000 lines"
                    };
                    lstAll.Add(mWebLog);
                }

                return lstAll;
            }
        }

        /// <summary>
        /// Get the number of MWebLogs (= lines in the webLogger table) received since a given time, for Diganostic overview
        /// </summary>
        /// <param name="time"></param>
        /// <returns></returns>
        public int GetNumbOfAllMWebLogDescending(DateTime time ) {
            using (var context = new EFDbContext()) {
                // The method name says descending, but it only counts lines at or after time.
                return context.MWebLogs.Where(p => p.ReceivedTime >= time).Count();
            }
        }

        /// <summary>
        /// Get the all MWebLog (= lines in the webLogger table)
        /// </summary>
        /// <param name="caseSensitive"></param>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <param name="strToSearchFor"></param>
        /// <param name="showSystemErrors"></param>
        /// <param name="showCustomerErrors"></param>
        /// <param name="showSatSystemErrors"></param>
        /// <param name="showSatInfoMessages"></param>
        /// <param name="showSocketInfoMessages"></param>
        /// <param name="showSocketSystemErrors"></param>
        /// <param name="showDebugInfo"></param>
        /// <param name="showUserActivity"></param>
        /// <returns></returns>
        public List<MWebLog> GetAllMWebLogSystemErrorsDescending(bool caseSensitive, DateTime start, DateTime end, string strToSearchFor, 
            bool showSystemErrors, bool showCustomerErrors, bool showSatSystemErrors, bool showSatInfoMessages, 
            bool showSocketInfoMessages, bool showSocketSystemErrors, bool showDebugInfo, bool showUserActivity)
        {
            using (var context = new EFDbContext()) {
                List<MWebLog> lstAll = null;

                // When no severity is selected, null is returned rather than an empty list.
                if (!showCustomerErrors && !showSystemErrors && !showSatSystemErrors && 
                    !showSatInfoMessages && !showSocketInfoMessages && !showSocketSystemErrors && !showDebugInfo && !showUserActivity)
                {
                    return lstAll;
                }

                if (!string.IsNullOrEmpty(strToSearchFor)) {
                    if (caseSensitive) {
                        lstAll = context.MWebLogs
                        .Where(p => p.ReceivedTime >= start && p.ReceivedTime <= end &&
                                 ((p.Severity == LogSeverity.SystemError && showSystemErrors) ||
                                (p.Severity == LogSeverity.CustomerError && showCustomerErrors) ||
                                (p.Severity == LogSeverity.SatelliteSystemError && showSatSystemErrors) ||
                                (p.Severity == LogSeverity.SatelliteInfo && showSatInfoMessages) ||
                                (p.Severity == LogSeverity.SocketSystemError && showSocketSystemErrors) ||
                                (p.Severity == LogSeverity.DebugInfo && showDebugInfo) ||
                                (p.Severity == LogSeverity.UserActivity && showUserActivity) ||
                                (p.Severity == LogSeverity.SocketInfo && showSocketInfoMessages)) &&
                                 p.Observation.Contains(strToSearchFor))
                            .OrderByDescending(t => t.ReceivedTime)
                            .ThenByDescending(p => p.MWebLogId)
                            .ToList();
                    } else {
                        lstAll = context.MWebLogs
                          .Where(p => p.ReceivedTime >= start && p.ReceivedTime <= end &&
                                 ((p.Severity == LogSeverity.SystemError && showSystemErrors) ||
                                (p.Severity == LogSeverity.CustomerError && showCustomerErrors) ||
                                (p.Severity == LogSeverity.SatelliteSystemError && showSatSystemErrors) ||
                                (p.Severity == LogSeverity.SatelliteInfo && showSatInfoMessages) ||
                                (p.Severity == LogSeverity.SocketSystemError && showSocketSystemErrors) ||
                                (p.Severity == LogSeverity.DebugInfo && showDebugInfo) ||
                                (p.Severity == LogSeverity.UserActivity && showUserActivity) ||
                                (p.Severity == LogSeverity.SocketInfo && showSocketInfoMessages)) &&
                                 p.Observation.ToLower().Contains(strToSearchFor.ToLower()))
                            .OrderByDescending(t => t.ReceivedTime)
                            .ThenByDescending(p => p.MWebLogId)
                            .ToList();
                    }
                }
                else {
                    lstAll = context.MWebLogs
                        .Where(p => p.ReceivedTime >= start && p.ReceivedTime <= end &&
                             ((p.Severity == LogSeverity.SystemError && showSystemErrors) ||
                            (p.Severity == LogSeverity.CustomerError && showCustomerErrors) ||
                            (p.Severity == LogSeverity.SatelliteSystemError && showSatSystemErrors) ||
                            (p.Severity == LogSeverity.SatelliteInfo && showSatInfoMessages) ||
                            (p.Severity == LogSeverity.SocketSystemError && showSocketSystemErrors) ||
                            (p.Severity == LogSeverity.DebugInfo && showDebugInfo) ||
                            (p.Severity == LogSeverity.UserActivity && showUserActivity) ||
                            (p.Severity == LogSeverity.SocketInfo && showSocketInfoMessages)))
                            .OrderByDescending(t => t.ReceivedTime)
                            .ThenByDescending(p => p.MWebLogId)
                            .ToList();
                }

                // If too much clear all rows and add a decriptive line only
                if (lstAll != null && lstAll.Count > 20000) {
                    string tmpCount = lstAll.Count.ToString();
                    lstAll.Clear();
                    lstAll = new List<MWebLog>();
                    MWebLog mWebLog = new MWebLog() {
                        Observation = $"Too many lines to show ({tmpCount}). "
                                    + $"Max is 20000 lines"
                    };
                    lstAll.Add(mWebLog);
                }


                return lstAll;
            }

        }

        /// <summary>
        /// Get the MWebLog with all columns (= lines in the webLogger table) from the Id
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public MWebLog GetMWebLog(int id) {
            using (var context = new EFDbContext()) {
                return context.MWebLogs.Where(p => p.MWebLogId == id).FirstOrDefault();
            }
        }

        /// <summary>
        /// Get the MWebLog with all columns (= lines in the webLogger table) from the MWebLog timestamp (on times we know that only one exists)
        /// </summary>
        /// <param name="timeStamp"></param>
        /// <returns></returns>
        public MWebLog GetMWebLog(DateTime timeStamp) {
            using (var context = new EFDbContext()) {
                // Only the first line with this exact timestamp is returned. Other lines that
                // share it are not returned.
                return context.MWebLogs.Where(p => p.ReceivedTime == timeStamp).FirstOrDefault();
            }
        }

        /// <summary>
        /// Add a new MWebLog (= line to the webLogger table)
        /// </summary>
        /// <param name="obj"></param>
        public int AddMWebLog(MWebLog obj) {
            if (obj == null) {
                return -1;
            }

            using (var context = new EFDbContext()) {
                // A zero id means a new row, added as given. Any other id only copies Comment onto
                // the stored row; every other field of obj is ignored.
                if (obj.MWebLogId == 0) {
                    obj = context.MWebLogs.Add(obj);
                } 
                else {
                    int tmpMWebLogId = obj.MWebLogId;
                    // Zeroing the id before Find keeps the caller's object from carrying the key
                    // of the tracked row. As a result the method returns 0 on the edit path, not
                    // the edited id.
                    obj.MWebLogId = 0;  // avoid changing PK in Obj
                    var editObj = context.MWebLogs.Find(tmpMWebLogId);
                    if (editObj != null) {
                        editObj.Comment = obj.Comment;
                    }
                }

                context.SaveChanges();
                // After an insert, SaveChanges fills in the id generated by the database, so this
                // is the new key. A null obj returns -1 instead.
                return obj.MWebLogId;
            }
        }

        /// <summary>
        /// Delete a MWebLog (= line in the webLogger table)
        /// </summary>
        /// <param name="obj"></param>
        public void DelMWebLog(MWebLog obj) {
            using (var context = new EFDbContext()) {
                // If the id is not found, Find returns null and Remove then throws.
                var mWeLog = context.MWebLogs.Find(obj.MWebLogId);
                context.MWebLogs.Remove(mWeLog);
                context.SaveChanges();
            }
        }

        /// <summary>
        /// Does an archive delete operation of old dataa
        /// </summary>
        /// <param name="days">All older than this (a value a 0 is todays date) will be deleted</param>
        /// <param name="maxNumberOfLoggerlines">Delete also the oldest entries if this value is passed and we have more than this number of rows</param>
        public void DelAllMWebLogsOlderThan(int days, int? maxNumberOfLoggerlines) {
            try {
                // Do days delete
                using (var context = new EFDbContext()) {
                    // A days value of 0 gives the current UTC time, so every line received before
                    // now is selected.
                    DateTime dt = DateTime.UtcNow - new TimeSpan(days, 0, 0, 0);
                    DateTime dtOldest = new DateTime(1990, 1, 1);
                    var list = context.MWebLogs
                        .Where(p => p.ReceivedTime < dt && dt > dtOldest)
                        .Take(25000);
                    // Count() runs its own query, and RemoveRange then loads the same rows again.
                    // The list is an IQueryable, so it is never null here.
                    if (list != null && list.Count() > 0) {
                        context.MWebLogs.RemoveRange(list);
                        context.SaveChanges();
                    }
                }
            } catch { }

            // Do maximns number oof keptr lines
            if (maxNumberOfLoggerlines != null) {
                try {
                    using (var context = new EFDbContext()) {
                        // The table count is compared with the int? limit. Even one row over the
                        // limit removes up to 25000 of the oldest rows, so the table can end up
                        // well under the limit.
                        if (context.MWebLogs.Count() > maxNumberOfLoggerlines) {
                            var list = context.MWebLogs
                                .OrderBy(p => p.ReceivedTime)
                                .Take(25000);

                            if (list != null && list.Count() > 0) {
                                context.MWebLogs.RemoveRange(list);
                                context.SaveChanges();
                            }
                        }
                    }
                } catch { }
            }
        }
        #endregion

        #region LogSettings methods
        /// <summary>
        /// Get all the LogSetting record
        /// </summary>
        /// <returns>If null then no LogSetting is found, record should alway exist</returns>
        private List<LogSetting> GetAllLogSetting() {
            using (var context = new EFDbContext()) {
                var list = context.LogSettings.ToList();
                return list;
            }
        }

        /// <summary>
        /// Get the newly created LogSetting, but will not contain PK value
        /// </summary>
        /// <returns></returns>
        public LogSetting GetLogSettingInstance() {
            using (var context = new EFDbContext()) {
                return new LogSetting();
            }
        }

        /// <summary>
        /// Get the LogSetting record
        /// </summary>
        /// <returns>If null then no LogSetting is found, record should alway exist</returns>
        public LogSetting GetLogSetting(int id) {
            using (var context = new EFDbContext()) {
                // The id argument is ignored. The first LogSetting row is returned, whatever its
                // key.
                var obj = context.LogSettings.FirstOrDefault();
                if (obj == null) {
                    // When the table is empty, AddLogSetting(null) inserts the defaults through
                    // its own context. Find(1) then reads the row, which assumes the new key is 1.
                    AddLogSetting(null);
                    obj = context.LogSettings.Find(1);
                }
                return obj;
            }
        }

        public string AddLogSetting(LogSetting obj) {
            using (var context = new EFDbContext()) {
                string result = null;
                // The count is read through a separate context. Zero rows means insert, one row
                // means update row 1, and more than one only logs an error.
                int numb = GetAllLogSetting().Count();

                if (numb == 0) {
                    // A null obj is accepted only when the table is empty. On the update path obj
                    // must not be null.
                    if (obj == null) {
                        obj = new LogSetting() {
                            DeleteDataOlderThan = 0,
                            LogCustomerError = true,
                            LogDebug = false,
                            LoginEnabled = true,
                            LogInfo = true,
                            LogSettingId = 0,
                            LogSystemError = true,
                            LogUserActivity = true,
                            LogSatelliteInfo = true,
                            LogSatelliteSystemError = true,
                        };
                    }
                    obj = context.LogSettings.Add(obj);
                } 
                else {
                    if (numb == 1) {
                        // The key is cleared so that the caller's object never carries the key of
                        // the tracked row. The update always targets id 1.
                        obj.LogSettingId = 0;   // avoid changing PK in Obj
                        var existingObj = context.LogSettings.Find(1);
                        if (existingObj != null) {
                            existingObj.DeleteDataOlderThan = obj.DeleteDataOlderThan;
                            existingObj.LogCustomerError = obj.LogCustomerError;
                            existingObj.LogDebug = obj.LogDebug;
                            existingObj.LoginEnabled = obj.LoginEnabled;
                            existingObj.LogInfo = obj.LogInfo;
                            existingObj.LogSystemError = obj.LogSystemError;
                            existingObj.LogUserActivity = obj.LogUserActivity;
                            existingObj.LogSatelliteInfo = obj.LogSatelliteInfo;
                            existingObj.LogSatelliteSystemError = obj.LogSatelliteSystemError;
                            existingObj.LogSocketInfo = obj.LogSocketInfo;
                            existingObj.LogSocketSystemError = obj.LogSocketSystemError;
                        } else {
                            MWebLogger.Log(this, DateTime.UtcNow, LogSeverity.SystemError, Helper.System, "LogSetting[1] does not exist");
                        }
                    } else {
                        MWebLogger.Log(this, DateTime.UtcNow, LogSeverity.SystemError, Helper.System, "More than 1 instance of LogSetting");
                    }

                }

                context.SaveChanges();
                // result is never assigned, so this method always returns null.
                return result;
            }
        }
        #endregion

        #region EwsSetting methods
        /// <summary>
        /// Get the newly created EwsSetting, but will not contain PK value
        /// </summary>
        /// <returns></returns>
        public EwsSetting GetEwsSettingInstance() {
            return new EwsSetting();
        }
        /// <summary>
        /// Get the EwsSetting record
        /// </summary>
        /// <returns>If null then no EwsSetting is found, record should alway exist</returns>
        public EwsSetting GetEwsSetting() {
            using (var context = new EFDbContext()) {
                // A duplicate is only logged. The first row is still used below.
                if (context.EwsSettings.Count() > 1) {
                    string str = $"More than 1 instance of EwsSetting. Totally found: {context.EwsSettings.Count()}";
                    MWebLogger.Log(this, DateTime.UtcNow, LogSeverity.SystemError, Helper.System, str);
                }

                var obj = context.EwsSettings.FirstOrDefault();
                if (obj == null) {

                    // Create new instance and set default values
                    obj = new EwsSetting() {
                        DeleteEmails = false,
                        EMailAddress = "test@company.example",
                        Password = "<password>",
                        FeatureEnabled = false,
                        Frequency = 30,
                        TimeforLastRead = Helper.SecondsSinceRefTime(DateTime.UtcNow)
                    };
                    // The defaults are saved through another context. The object returned has its
                    // generated id set by that save.
                    AddEwsSetting(obj);
                } else {
                    // Reload fetches the current database values for the row, overwriting anything
                    // already cached for it.
                    context.Entry(obj).Reload();
                }

                return obj;
            }
        }

        /// <summary>
        /// Save the EwsSetting (PK defined inside obj)
        /// </summary>
        /// <param name="obj"></param>
        public string AddEwsSetting(EwsSetting obj) {
            using (var context = new EFDbContext()) {
                // An id of 0 inserts a new row. Any other id updates the first row in the table,
                // whatever that row's key is.
                if (obj.EwsSettingId == 0) {
                    context.EwsSettings.Add(obj);
                } else {
                    obj.EwsSettingId = 0;   // avoid changing PK in Obj
                    var objC = context.EwsSettings.FirstOrDefault();
                    if (objC != null) {
                        objC.DeleteEmails = obj.DeleteEmails;
                        objC.EMailAddress = obj.EMailAddress;
                        objC.FeatureEnabled = obj.FeatureEnabled;
                        objC.Frequency = obj.Frequency;
                        objC.Password = obj.Password;
                        objC.TimeforLastRead = obj.TimeforLastRead;
                    }
                }

                context.SaveChanges();
            }
            return null;
        }
        #endregion

        #region MLink methods
        /// <summary>
        /// For Debug test only
        /// </summary>
        /// <returns></returns>
        public List<MLink> GetAllMLink1() {
            using (var context = new EFDbContext()) {
                var list = context.MLinks.ToList();
                return list;
            }
        }

        /// <summary>
        /// Get all the MLinks for a certain customer, assumption: all gives from Edit View
        /// </summary>
        /// <param name="customer"></param>
        /// <returns></returns>
        public List<MLink> GetAllMLinks(Customer customer) {
            // A null customer returns null, not an empty list.
            if (customer != null) {
                using (var context = new EFDbContext()) {
                    var list = context.MLinks.Where(p => p.CustomerId == customer.CustomerId).ToList();
                    return list;
                }
            }
            return null;
        }

        /// <summary>
        /// Get all the MLinks for a certain customer, assumption: all gives from Edit View
        /// </summary>
        /// <param name="customerId"></param>
        /// <returns></returns>
        public List<MLink> GetAllMLinks(int customerId) {
            using (var context = new EFDbContext()) {
                var list = context.MLinks.Where(p => p.CustomerId == customerId).ToList();
                return list;
            }
        }

        /// <summary>
        /// Get the newly created MLink, but will not contain PK value
        /// </summary>
        /// <returns></returns>
        public MLink GetMLinkInstance() {
            return new MLink();
        }

        public MLink GetMLink(int id) {
            using (var context = new EFDbContext()) {
                var obj = context.MLinks.Where(p => p.MLinkId == id).FirstOrDefault();
                // Reload refreshes the entity from the database before it leaves the context.
                Reload(context, obj);
                return obj;
            }
        }

        public string AddMLink(MLink obj) {
            using (var context = new EFDbContext()) {
                // A link is stored only when CustomerId is positive. Otherwise nothing happens,
                // and null is still returned.
                if (obj.CustomerId > 0) {
                    if (obj.MLinkId == 0) {
                        // Added to avoid changing RapidSos Emei types in existing MLinks since this changed to unique constraint column
                        string validateError = ValidateMLink(obj);
                        if (validateError == null) {
                            context.MLinks.Add(obj);
                            context.SaveChanges();
                        } else {
                            string error = $"ERROR: Cannot store new MLINK: {validateError}";
                            // MLinkId is always 0 on this path, so the logged id carries no
                            // information.
                            MWebLogger.Log(this, DateTime.UtcNow, LogSeverity.SystemError, Helper.System, error, obj.MLinkId.ToString());
                        }
                    } else {
                        // Find runs before the key is cleared, so it uses the caller's id.
                        var objCustomer = context.MLinks.Find(obj.MLinkId);
                        obj.MLinkId = 0;    // avoid changing PK in Obj
                        if (objCustomer != null) {
                            // CustomerId is copied too, so an update can move the link to another
                            // customer.
                            objCustomer.CustomerId = obj.CustomerId;                            
                            objCustomer.Emei = obj.Emei;
                            objCustomer.LastActivity = obj.LastActivity;
                            objCustomer.Note = obj.Note;
                            objCustomer.PhoneNb = obj.PhoneNb;
                            objCustomer.SmtpUserName = obj.SmtpUserName;
                            objCustomer.ActivationDate = obj.ActivationDate;
                            objCustomer.SimServiceNumber = obj.SimServiceNumber;

                            context.SaveChanges();
                        }
                    }
                }
            }
            // The method returns null on every path, so callers cannot tell whether the link was
            // saved.
            return null;
        }

        public void DelMLink(MLink obj) {
            using (var context = new EFDbContext()) {
                var objMLink = context.MLinks.Where(p => p.MLinkId == obj.MLinkId).FirstOrDefault();
                if (objMLink != null) {
                    context.MLinks.Remove(objMLink);
                } else {
                    MWebLogger.Log(this, DateTime.UtcNow, LogSeverity.SystemError, Helper.System,
                        "Could not find MLink to delete in DB: ", obj.MLinkId.ToString());
                }
                // SaveChanges runs even when nothing was found. In that case it saves nothing.
                context.SaveChanges();
            }
        }

        #endregion

        #region MLinkEmail methods
        /// <summary>
        /// For Debug test only
        /// </summary>
        /// <returns></returns>
        public List<MLinkEmail> GetAllMLinkEmail1() {
            using (var context = new EFDbContext()) {
                var list = context.MLinkEmails.ToList();
                return list;
            }
        }

        /// <summary>
        /// Retieve a MLinkEmail form the PK
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public MLinkEmail GetMLinkEmail(int id) {
            using (var context = new EFDbContext()) {
                var obj = context.MLinkEmails.Find(id);
                return obj;
            }
        }

        /// <summary>
        /// Deletes a MLinkEmail and removes it from the parent MLink
        /// </summary>
        /// <param name="obj"></param>
        public void DelMLinkEmail(MLinkEmail obj) {
            using (var context = new EFDbContext()) {
                // remove from MLink parent-to avoid sql error when deleting MLink
                var objMLink = context.MLinks.Where(p => p.MLinkId ==  obj.MLinkId).FirstOrDefault();
                if (objMLink != null) {
                    // obj comes from outside this context. Remove on the collection only matches
                    // it if the collection's equality treats it as the same entity.
                    objMLink.MLinkEmails.Remove(obj);
                } else {
                    MWebLogger.Log(this, DateTime.UtcNow, LogSeverity.SystemError, Helper.System,
                        "Could not find MLink for MlinkEmail to delete: ", obj.MLinkId.ToString());
                }

                // delete the MLinkEmail
                var objEmail = context.MLinkEmails.Where(p => p.MLinkEmailId == obj.MLinkEmailId).FirstOrDefault();
                if (objEmail != null) {
                    context.MLinkEmails.Remove(objEmail);
                } else {
                    MWebLogger.Log(this, DateTime.UtcNow, LogSeverity.SystemError, Helper.System,
                        "Could not find MLinkEmail to delete in DB: ", obj.MLinkEmailId.ToString());
                }

                context.SaveChanges();
            }
        }

        public bool HasEmailMLinkBeenReceivedBefore(int mLinkId, DateTime emailTimeStampUtc) {
            // The timestamp is turned into seconds since the reference time, the same form that
            // Received is stored in. Two mails in the same second therefore compare as equal.
            long timeAsLong = Helper.SecondsSinceRefTime(emailTimeStampUtc);

            using (var context = new EFDbContext()) {
                int numOfResult = context.MLinkEmails
                .Where(p => p.MLinkId == mLinkId && p.Received == timeAsLong).Count();
                // Exactly one match returns false. Zero matches, or two or more, return true.
                if (numOfResult == 1) {
                    return false;
                }
                return true;
            }
        }
        #endregion
    }
}
