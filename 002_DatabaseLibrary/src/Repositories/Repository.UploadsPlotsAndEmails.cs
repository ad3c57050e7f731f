/*
 * Counts and records raw data uploads through a local HTTP web service. Through Entity Framework
 * it also stores and reads time plots, calculated probe data, admin emails, email contents,
 * activity records, the Lua update row, logon events and FTP services. Most database methods open
 * their own EFDbContext in a using block, so the entities they return are no longer tracked once
 * the method ends; DelAllEmailContents instead works on a context the caller passes in and owns.
 * Most Add methods share one upsert shape: an id of zero inserts the passed object, while a
 * nonzero id finds the stored row, copies chosen fields onto it, saves, and writes the stored id
 * back. MarkRawDataUploadAsBeingProcessed reuses AddRawDataUpload, GetLuaUpdate reuses
 * AddLuaUpdate, and GetCustomerKeyData relies on GetAllProbes.
 */
using DatabaseLibrary.DataClasses;
using DatabaseLibrary.ModelLibrary.Interfaces;
using ModelLibrary.DataClasses;
using ModelLibrary.Helpers;
using ModelLibrary.Models;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Formatting;
using DatabaseLibrary.ModelLibrary;
using CommonNetCode;
using System.Threading.Tasks;

namespace DatabaseLibrary.Repositories
{
    public partial class Repository : IRepository
    {
       //==================================================================================
        #region Web
        //==================================================================================
        public async Task<int> GetNbOf3GEllanexFiles()
        {
            // Int32.TryParse always overwrites this out value, and sets it to 0 when parsing
            // fails, so this start value is never what gets returned.
            int nbofFiles = 0;


            // The enums are sent as their underlying integer values via Convert.ToInt32, not as
            // names, so the service must expect numeric fileType and processingState parameters.
            string method = "http://localhost:5000/api/v1/RawDataUpload/Count?fileType="
                + Convert.ToInt32(FileType.Ellanex3GLogger).ToString()
                + "&processingState="
                + Convert.ToInt32(ProcessingState.ToBeProcessed).ToString();

            HttpClient client = new HttpClient();

            

            // GetStringAsync throws HttpRequestException on a non-success status code, so a failed
            // request reaches the caller as an exception rather than as a count of 0.
            string stringResponse = await client.GetStringAsync(method);

            // Only a body that isn't a plain integer yields 0: a body of 12 gives 12, and
            // surrounding whitespace is allowed by the default integer style, but a JSON-quoted
            // "12" fails to parse and returns 0.
            bool b1 = Int32.TryParse(stringResponse, out nbofFiles);
            if (b1)
                return nbofFiles;
            else
                return 0;

        }


        //==================================================================================
        public async Task<int> GetNbOfMasterlinkFiles()
        {
            int nbofFiles = 0;

            // Same query as the Ellanex 3G count, only the file type differs.
            string method = "http://localhost:5000/api/v1/RawDataUpload/Count?fileType="
                + Convert.ToInt32(FileType.Masterlink).ToString()
                + "&processingState="
                + Convert.ToInt32(ProcessingState.ToBeProcessed).ToString();

            HttpClient client = new HttpClient();



            // Failures behave as in the Ellanex 3G count: HTTP errors throw, and an unparsable
            // body gives 0.
            string stringResponse = await client.GetStringAsync(method);

            bool b1 = Int32.TryParse(stringResponse, out nbofFiles);
            if (b1)
                return nbofFiles;
            else
                return 0;
        }
        //==================================================================================
        public async Task<int> GetNbOfDelLoggerLines()
        {
            int nbofFiles = 0;

            // Unlike the two file counts, this endpoint takes no query parameters, so any
            // filtering is left to the service.
            string method = "http://localhost:5000/api/v1/RawDataUpload/GetNbOfDelLoggerLines";

            HttpClient client = new HttpClient();



            string stringResponse = await client.GetStringAsync(method);

            // A successful parse returns the service's count of DelLogger lines, even though the
            // local variable is named for files.
            bool b1 = Int32.TryParse(stringResponse, out nbofFiles);
            if (b1)
                return nbofFiles;
            else
                return 0;
        }


        //==================================================================================
        public async Task AddRawDataUploadAsync(RawDataUpload mul, bool createStatistic)
        {
            // The using block disposes the client once the PUT has completed or thrown.
            using (HttpClient client = new HttpClient())
            {
                // This is the same endpoint the synchronous AddRawDataUpload uses, but this path
                // sends only the upload object and reads no id back.
                string SubPath = "http://localhost:5000/api/v1/RawDataUpload/AddRawDataUpload"
                                ;

                // A failed status code throws; createStatistic goes unused on this path.
                using (HttpResponseMessage response = await client.PutAsJsonAsync(SubPath, mul))
                    response.EnsureSuccessStatusCode();
            }

        }
        /// <summary>
        /// The synchronous variant sends the upload together with the createStatistic flag through
        /// PutJson, and returns the id that DoPutJson yields.
        /// </summary>
        public int AddRawDataUpload(RawDataUpload mul, bool createStatistic)
        {
            int id = 0;

            try
            {

                string SubPath = "http://localhost:5000/api/v1/RawDataUpload/AddRawDataUpload";

                // PutJson bundles the endpoint, the upload and the flag; how the body is built
                // from them is left to that class.
                PutJson pj = new PutJson(SubPath, mul, createStatistic);

                // Task.Run starts the async PUT on a thread pool thread, and .Result blocks the
                // calling thread until it ends. Because the await runs off the caller's
                // synchronization context, it does not need to resume on the blocked thread. Any
                // failure surfaces here wrapped in an AggregateException.
                var r = Task.Run(async () => { return await pj.DoPutJson(); });
                id = r.Result;

                // The returned id is echoed to the console for every successful call.
                System.Console.WriteLine("AddRawDataUpload returned id = " + id.ToString()); 
            }
            catch (Exception ex)
            {

                // The log entry carries the upload's ToString and the full exception text, so a
                // failed upload can be traced before the exception goes back to the caller.
                MWebLogger.Log(UniqueInstance, DateTime.UtcNow, LogSeverity.Error, "-",
                "AddRawDataUpload failed: rawdata = " + mul.ToString()
                + ", ex = '" + ex + "',   "

                ); ;
                // The exception leaves the method after logging, so the id below is returned only
                // when the PUT succeeded.
                throw ex;
            }
            return id;

        }
        #endregion Web
        
        //==================================================================================
        public void MarkRawDataUploadAsBeingProcessed(RawDataUpload mul)
        {
            // The state is set on the caller's object before sending, so that object reads
            // BeingProcessed even if the PUT then throws. The upload is then sent with
            // createStatistic false.
            mul.MyProcessingState = ProcessingState.BeingProcessed;
            AddRawDataUpload(mul, false);

        }
        //==================================================================================
        public List<TimePlot> GetAllTimePlotsForProbe(int probeId)
        {
            // Include loads each plot's KeyDataView in the same query; the context is disposed on
            // return, so the view could not be loaded afterwards. A probe with no plots gives an
            // empty list.
            using (EFDbContext edbc = new EFDbContext())
                return edbc.TimePlots.Include(p => p.KeyDataView).Where(p => p.ProbeId == probeId).ToList();


        }
        //==================================================================================
        public List<TimePlot> GetAllTimePlotsForProbe(Probe probe)
        {
            // The type pattern is false for null, so a null probe returns null rather than an
            // empty list; otherwise this defers to the id overload.
            if (probe is Probe p)
                return GetAllTimePlotsForProbe(p.ProbeId);
            else
                return null;
        }
        //==================================================================================
        public TimePlot GetTimePlot(int timePlotId)

        {
            // Find returns null when no row has this id, and unlike the list query it does not
            // include KeyDataView.
            using (EFDbContext edbc = new EFDbContext())
                return edbc.TimePlots.Find(timePlotId);

        }
        //==================================================================================
        public void AddTimePlot(TimePlot tp)
        {
            // Upsert for time plots: an id of 0 inserts, and any other id edits the stored row
            // with that id.
            using (EFDbContext edbc = new EFDbContext())
            {
                // A null plot fails this type test, so the method does nothing for null.
                if (tp is TimePlot)
                {
                    // Add
                    if (tp.TimePlotId == 0)
                    {
                        // After SaveChanges, Entity Framework writes the database-generated key
                        // into the added entity, so the caller's object ends up holding its new
                        // TimePlotId.
                        tp = edbc.TimePlots.Add(tp);
                        edbc.SaveChanges();
                        return;
                    }


                    // Edit
                    int oldTimePlotId = tp.TimePlotId;
                    // The caller's id is cleared before the lookup and restored only after a
                    // successful save, so a plot whose id matches no row comes back with id 0 and
                    // nothing is written.
                    tp.TimePlotId = 0;
                    // Find uses the saved old id, because tp no longer holds it.
                    TimePlot timePlot = edbc.TimePlots.Find(oldTimePlotId);

                    if (timePlot is TimePlot)
                    {

                        // The fields are copied onto the tracked row one by one, so only the
                        // properties assigned here change. The KeyDataView link is changed through
                        // KeyDataViewId alone.
                        timePlot.CheckBoxes = tp.CheckBoxes;

                        timePlot.Comment = tp.Comment;
                        timePlot.EndTime = tp.EndTime;
                        timePlot.Name = tp.Name;
                        timePlot.ProbeId = tp.ProbeId;
                        timePlot.StartTime = tp.StartTime;
                        timePlot.RangeSettings = tp.RangeSettings;
                        timePlot.DoesSensorContIntensMeas = tp.DoesSensorContIntensMeas;
                        timePlot.FirstTimeIntensive = tp.FirstTimeIntensive;
                        timePlot.KeyDataViewId = tp.KeyDataViewId;



                        // One SaveChanges writes all copied fields as a single update of the found
                        // row.
                        edbc.SaveChanges();
                        // Restores the caller's id from the stored row, which equals the id that
                        // was passed in.
                        tp.TimePlotId = timePlot.TimePlotId;
                    }
                }

            }
        }
        //==================================================================================
        public void DelTimePlot(int TimePlotId)
        {
            using (EFDbContext edbc = new EFDbContext())
            {
                // An id with no matching row leaves the method without deleting or saving
                // anything.
                TimePlot TimePlotToRemove = edbc.TimePlots.Find(TimePlotId);
                if (TimePlotToRemove is TimePlot)
                {
                    // When the plot has a KeyDataView, the view is removed as well, and both
                    // deletions go out in the one SaveChanges below.
                    if (TimePlotToRemove.KeyDataView is KeyDataView)
                        edbc.KeyDataViews.Remove(TimePlotToRemove.KeyDataView);

                    edbc.TimePlots.Remove(TimePlotToRemove);
                    edbc.SaveChanges();

                }
            }
        }
        //==================================================================================
        public void AddCalculatedDataForProbe(CalculatedDataForProbe cal)
        {

            using (EFDbContext edbc = new EFDbContext())
            {
                // A null argument fails this test and the method does nothing.
                if (cal is CalculatedDataForProbe)
                {
                    // Add
                    if (cal.CalculatedDataForProbeId == 0)
                    {
                        // On insert the passed object itself is added, so after SaveChanges its
                        // generated CalculatedDataForProbeId is set on it.
                        edbc.CalculatedDataForProbes.Add(cal);
                        edbc.SaveChanges();
                        return;
                    }


                    // Edit
                    int oldCalculatedDataForProbeId = cal.CalculatedDataForProbeId;
                    // As with time plots, the caller's id is cleared and restored only once the
                    // row is found and saved, so otherwise the passed object looks unsaved.
                    cal.CalculatedDataForProbeId = 0;
                    // Find uses the id saved before clearing, since cal no longer holds it.
                    CalculatedDataForProbe calculatedDataForProbeToEdit = edbc.CalculatedDataForProbes.Find(oldCalculatedDataForProbeId);

                    if (calculatedDataForProbeToEdit is CalculatedDataForProbe)
                    {
                        // Each measured value is copied next to its companion field, such as Edc
                        // with Edc1 and the Date fields further down, so a value and its timestamp
                        // are updated together.
                        calculatedDataForProbeToEdit.Edc = cal.Edc;
                        calculatedDataForProbeToEdit.Edc1 = cal.Edc1;

                        calculatedDataForProbeToEdit.EirFree = cal.EirFree;
                        calculatedDataForProbeToEdit.EirFree1 = cal.EirFree1;

                        calculatedDataForProbeToEdit.Iac = cal.Iac;
                        calculatedDataForProbeToEdit.Idc = cal.Idc;
                        calculatedDataForProbeToEdit.Jac = cal.Jac;
                        calculatedDataForProbeToEdit.Jdc = cal.Jdc;
                        calculatedDataForProbeToEdit.Jdc1 = cal.Jdc1;
                        calculatedDataForProbeToEdit.ProbeId = cal.ProbeId;

                        calculatedDataForProbeToEdit.Rc = cal.Rc;

                        calculatedDataForProbeToEdit.Rr = cal.Rr;

                        calculatedDataForProbeToEdit.Rs = cal.Rs;

                        calculatedDataForProbeToEdit.Thickness = cal.Thickness;


                        calculatedDataForProbeToEdit.Uac = cal.Uac;

                        calculatedDataForProbeToEdit.Vcorr = cal.Vcorr;

                        // LatestAsDateTime is copied like the other dates; nothing here recomputes
                        // it from the individual dates.
                        calculatedDataForProbeToEdit.LatestAsDateTime = cal.LatestAsDateTime;
                        calculatedDataForProbeToEdit.EdcDate = cal.EdcDate;
                        calculatedDataForProbeToEdit.EirFreeDate = cal.EirFreeDate;

                        calculatedDataForProbeToEdit.IacDate = cal.IacDate;
                        calculatedDataForProbeToEdit.IdcDate = cal.IdcDate;
                        calculatedDataForProbeToEdit.JacDate = cal.JacDate;
                        calculatedDataForProbeToEdit.JdcDate = cal.JdcDate;

                        calculatedDataForProbeToEdit.RcDate = cal.RcDate;
                        calculatedDataForProbeToEdit.RrDate = cal.RrDate;

                        calculatedDataForProbeToEdit.RsDate = cal.RsDate;
                        calculatedDataForProbeToEdit.ThicknessDate = cal.ThicknessDate;

                        calculatedDataForProbeToEdit.UacDate = cal.UacDate;
                        calculatedDataForProbeToEdit.VcorrDate = cal.VcorrDate;

                        calculatedDataForProbeToEdit.Eoff = cal.Eoff;
                        calculatedDataForProbeToEdit.EoffDate = cal.EoffDate;

                        calculatedDataForProbeToEdit.TooManyLogLines = cal.TooManyLogLines;

                        // Both dataSource and DataSourceId are copied, so the stored row takes
                        // whatever pair the caller set, even if the two disagree.
                        calculatedDataForProbeToEdit.dataSource = cal.dataSource;

                        calculatedDataForProbeToEdit.DataSourceId = cal.DataSourceId;

                        calculatedDataForProbeToEdit.UserId = cal.UserId;                        

                        calculatedDataForProbeToEdit.SetupText = cal.SetupText;

                        calculatedDataForProbeToEdit.SetUpTime = cal.SetUpTime;

                        calculatedDataForProbeToEdit.SetupTextError = cal.SetupTextError;

                        calculatedDataForProbeToEdit.ShowLinkToRmu = cal.ShowLinkToRmu;

                        calculatedDataForProbeToEdit.Latitude = cal.Latitude;
                        calculatedDataForProbeToEdit.Longitude = cal.Longitude;
                        // Saves every copied field of the found row in one update.
                        edbc.SaveChanges();
                        // Restores the caller's id; if no row was found, cal keeps id 0.
                        cal.CalculatedDataForProbeId = calculatedDataForProbeToEdit.CalculatedDataForProbeId;

                        


                    }
                }

            }

        }
        //==================================================================================
        public CalculatedDataForProbe GetCalculatedDataForProbe(int id)
        {
            // Returns null when no row has this id.
            using (EFDbContext edbc = new EFDbContext())

                return edbc.CalculatedDataForProbes.Find(id);
        }
        //==================================================================================
        /// <summary>
        /// Called to remove the last available data for a specific probe - before re-running the statistic
        /// </summary>
        /// <param name="calculatedDataForProbeId"></param>
        private void DelCalculatedDataForProbe(int calculatedDataForProbeId)
        {

            using (EFDbContext edbc = new EFDbContext())
            {
                // An id with no matching row is ignored, so deleting twice does not throw.
                CalculatedDataForProbe calculatedDataForProbesToRemove = edbc.CalculatedDataForProbes.Find(calculatedDataForProbeId);
                if (calculatedDataForProbesToRemove is CalculatedDataForProbe)
                {
                    edbc.CalculatedDataForProbes.Remove(calculatedDataForProbesToRemove);

                    edbc.SaveChanges();

                }
            }
        }
        //==================================================================================
        public List<AdminEmail> GetAllAdminEmails()
        {
            // The list is sorted by EmailAddress under the database's string ordering.
            using (EFDbContext edbc = new EFDbContext())
                return edbc.AdminEmails.OrderBy(p => p.EmailAddress).ToList();

        }
        //==================================================================================
        public void AddAdminEmail(AdminEmail adminEmail)
        {

            using (EFDbContext edbc = new EFDbContext())
            {
                // Add
                if (adminEmail.AdminEmailsId == 0)
                {
                    edbc.AdminEmails.Add(adminEmail);
                    edbc.SaveChanges();
                    return;

                }

                int oldAdminEmailsId = adminEmail.AdminEmailsId;
                AdminEmail adminEmailsToEdit = edbc.AdminEmails.Find(oldAdminEmailsId);
                // Here the id is cleared after Find rather than before, but the effect matches the
                // other upserts: it is restored only when the row exists and the save succeeds.
                adminEmail.AdminEmailsId = 0;

                if (adminEmailsToEdit is AdminEmail)
                {
                    // All flag fields are copied onto the stored row, so one save both changes the
                    // address and sets which kinds of mail this admin receives.
                    adminEmailsToEdit.EmailAddress = adminEmail.EmailAddress;
                    adminEmailsToEdit.TooManyloggerLines = adminEmail.TooManyloggerLines;
                    adminEmailsToEdit.TooManySystemErrors = adminEmail.TooManySystemErrors;
                    adminEmailsToEdit.EllanexStatus = adminEmail.EllanexStatus;
                    adminEmailsToEdit.AlarmEmail = adminEmail.AlarmEmail;
                    adminEmailsToEdit.MasterlinkError = adminEmail.MasterlinkError;

                    adminEmailsToEdit.BbcOfAlarmEmailSentToCust = adminEmail.BbcOfAlarmEmailSentToCust;



                    edbc.SaveChanges();
                    // Restores the caller's id from the updated row.
                    adminEmail.AdminEmailsId = adminEmailsToEdit.AdminEmailsId;


                }
            }

        }
        //==================================================================================
        public void DelAdminEmail(int id)
        {
            using (EFDbContext edbc = new EFDbContext())
            {
                // An unknown id is ignored and nothing is saved.
                AdminEmail itemToRemove = edbc.AdminEmails.Find(id);
                if (itemToRemove is AdminEmail)
                {
                    edbc.AdminEmails.Remove(itemToRemove);
                    edbc.SaveChanges();

                }
            }
        }
        //==================================================================================
        public AdminEmail GetAdminEmail(int id)

        {
            // Returns null when no row has this id.
            using (EFDbContext edbc = new EFDbContext())
                return edbc.AdminEmails.Find(id);

        }
        //==================================================================================
        public void AddEmailContent(EmailContent emailContent)
        {

            using (EFDbContext edbc = new EFDbContext())
            {
                // Add
                if (emailContent.EmailContentId == 0)
                {
                    // On insert, the generated EmailContentId is written into the passed object by
                    // SaveChanges.
                    edbc.EmailContents.Add(emailContent);
                    edbc.SaveChanges();
                    return;

                }

                int oldEmailContentId = emailContent.EmailContentId;
                EmailContent itemToEdit = edbc.EmailContents.Find(oldEmailContentId);
                // The caller's id stays 0 unless the row is found and saved below.
                emailContent.EmailContentId = 0;

                if (itemToEdit is EmailContent)
                {

                    // Subject, Body and TypeOfContent are the only fields updated on an edit.
                    itemToEdit.Subject = emailContent.Subject;
                    itemToEdit.Body = emailContent.Body;
                    itemToEdit.TypeOfContent = emailContent.TypeOfContent;

                    edbc.SaveChanges();
                    emailContent.EmailContentId = itemToEdit.EmailContentId;


                }
            }

        }
        //==================================================================================
        public void DelEmailContent(int id)
        {
            using (EFDbContext edbc = new EFDbContext())
            {
                // An unknown id is ignored and nothing is saved.
                EmailContent itemToRemove = edbc.EmailContents.Find(id);
                if (itemToRemove is EmailContent)
                {
                    edbc.EmailContents.Remove(itemToRemove);
                    edbc.SaveChanges();

                }
            }
        }
        //==================================================================================
        public EmailContent GetEmailContent(int id)

        {
            using (EFDbContext edbc = new EFDbContext())
                return edbc.EmailContents.Find(id);

        }
        //==================================================================================
        public List<EmailContent> GetAllEmailContents()
        {
            // Returns every stored email content with no ordering.
            using (EFDbContext edbc = new EFDbContext())
                return edbc.EmailContents.ToList();

        }
        //==================================================================================
        public void DelAllEmailContents(IEFDbContext eFDbContext, List<EmailContent> itemsToDelete)
        {
            // The caller supplies and owns the context, and the items must be tracked by that same
            // context, because Entity Framework cannot remove entities it does not track. An empty
            // list saves nothing.
            eFDbContext.EmailContents.RemoveRange(itemsToDelete);
            eFDbContext.SaveChanges();
        }
        //==================================================================================
        public string AddActivityRecord(ActivityRecord activityRecord)
        {
            using (EFDbContext edbc = new EFDbContext())
            {
                // Records with a CustomerId of zero or less are dropped without saving. Every path
                // returns null, so the string result carries no message.
                if (activityRecord.CustomerId <= 0) return null;

                // Add
                if (activityRecord.ActivityRecordId == 0)
                {
                    // On insert, SaveChanges writes the generated ActivityRecordId into the passed
                    // record.
                    edbc.ActivityRecords.Add(activityRecord);
                    edbc.SaveChanges();
                    return null;

                }

                int oldActivityRecordId = activityRecord.ActivityRecordId;
                // Find reads the id before it is cleared on the next line, so it is the same value
                // as oldActivityRecordId.
                ActivityRecord activityRecordToEdit = edbc.ActivityRecords.Find(activityRecord.ActivityRecordId);
                activityRecord.ActivityRecordId = 0;

                if (activityRecordToEdit is ActivityRecord)
                {
                    // Every stored field, CustomerId included, is replaced from the passed record.
                    activityRecordToEdit.CustomerId = activityRecord.CustomerId;
                    activityRecordToEdit.Integer1 = activityRecord.Integer1;
                    activityRecordToEdit.Integer2 = activityRecord.Integer2;
                    activityRecordToEdit.ModemName = activityRecord.ModemName;
                    activityRecordToEdit.ProbeName1 = activityRecord.ProbeName1;
                    activityRecordToEdit.ProbeName2 = activityRecord.ProbeName2;
                    activityRecordToEdit.MyDataSource = activityRecord.MyDataSource;
                    activityRecordToEdit.MyEventType = activityRecord.MyEventType;
                    activityRecordToEdit.MyReason = activityRecord.MyReason;
                    activityRecordToEdit.ReceivedTime = activityRecord.ReceivedTime;
                    activityRecordToEdit.UserName = activityRecord.UserName;
                    edbc.SaveChanges();
                    // Restores the caller's id; if no row matched, the record keeps id 0.
                    activityRecord.ActivityRecordId = activityRecordToEdit.ActivityRecordId;


                }
            }
            return null;
        }
        //==================================================================================
        public List<ActivityRecord> GetAllActivityRecords(int customerId, DateTime start, DateTime end)
        {
            // Both ends of the time window are inclusive, and the result is sorted by
            // ActivityRecordId rather than by ReceivedTime.
            using (EFDbContext edbc = new EFDbContext())
                return edbc.ActivityRecords.Where(p => p.CustomerId == customerId && (p.ReceivedTime >= start && p.ReceivedTime <= end)).OrderBy(t => t.ActivityRecordId).ToList();

        }
        //==================================================================================
        public LuaUpdate GetLuaUpdate()
        {
            using (EFDbContext edbc = new EFDbContext())
            {
                // The table is expected to hold a single row. Extra rows are only logged, not
                // removed, and Count runs as a separate query each time it is read.
                if (edbc.LuaUpdates.Count() > 1)
                {
                    string s = "More than 1 instance of LuaUpdates. Totally found: " + edbc.LuaUpdates.Count().ToString();
                    MWebLogger.Log(this, DateTime.UtcNow, LogSeverity.Error, Helper.System, s);
                }

                // FirstOrDefault has no ordering, so when several rows exist, which one is
                // returned is up to the database.
                LuaUpdate luaUpdateToFind = edbc.LuaUpdates.FirstOrDefault();

                if (luaUpdateToFind == null)
                {
                    // An empty table gets a default row with placeholder text and the current UTC
                    // time, so callers always receive a LuaUpdate.
                    luaUpdateToFind = new LuaUpdate()
                    {
                        LuaUpdateId = 0,
                        LuaCmdString = "Not defined",
                        TimeForUpdate = DateTime.UtcNow
                    };
                    // AddLuaUpdate saves through its own context; the id of 0 sends it down the
                    // insert path, and the generated id is then set on the returned object.
                    AddLuaUpdate(luaUpdateToFind);

                }
                return luaUpdateToFind;
            }
        }
        //==================================================================================
        public void AddLuaUpdate(LuaUpdate luaup)
        {
            using (EFDbContext edbc = new EFDbContext())
            {
                // An id of 0 inserts. Any other id edits the first row found, whatever the id's
                // value, which fits a table kept to one row.
                if (luaup.LuaUpdateId == 0)
                {
                    edbc.LuaUpdates.Add(luaup);
                }
                else
                {
                    // The passed object's id is cleared and not restored, so after an edit it
                    // reads 0.
                    luaup.LuaUpdateId = 0;
                    LuaUpdate luaUpdateToEdit = edbc.LuaUpdates.FirstOrDefault();

                    if (luaUpdateToEdit is LuaUpdate)
                    {

                        luaUpdateToEdit.LuaCmdString = luaup.LuaCmdString;
                        luaUpdateToEdit.TimeForUpdate = luaup.TimeForUpdate;

                    }

                }
                // A single save covers both the insert and the edit. When the edit path finds no
                // row, there is nothing to write.
                edbc.SaveChanges();
            }

        }
        //==================================================================================
        public List<UnitInfoFromDb> GetUnitInfoForMLink(int customerId)
        {
            // The projection runs inside the query, so only these columns are read. Any exception
            // returns null, while a customer with no units gives an empty list.
            try
            {

                using (EFDbContext edbc = new EFDbContext())

                    return edbc.MLinks.Where(mlink => mlink.CustomerId == customerId)
                        .Select(mlink => new UnitInfoFromDb { ActivationDate = mlink.ActivationDate, Name = mlink.Emei, SimServiceNumber = mlink.SimServiceNumber, IsDataFromDB = true })
                        .ToList();
            }
            catch
            {
                return null;
            }
        }
        //==================================================================================
        public List<UnitInfoFromDb> GetUnitInfoForMasterlink(int customerId)
        {
            try
            {

                using (EFDbContext edbc = new EFDbContext())

                    return edbc.Masterlinks.Where(ml => ml.CustomerId == customerId)
                        .Select(ml => new UnitInfoFromDb { ActivationDate = ml.ActivationDate, Name = ml.MobileID, SimServiceNumber = ml.SimServiceNumber, IsDataFromDB = true })
                        .ToList();
            }
            catch
            {
                return null;
            }
        }
        //==================================================================================
        public List<UnitInfoFromDb> GetUnitInfoForEllanex(int customerId)
        {
            try
            {

                using (EFDbContext edbc = new EFDbContext())

                    return edbc.Ellanexs.Where(sky => sky.CustomerId == customerId)
                        .Select(sky => new UnitInfoFromDb {ActivationDate = sky.ActivationDate,
                            Name = sky.MobileID, SimServiceNumber = sky.SimServiceNumber, IsUsedForSatelliteCon = sky.UsedWithSatComm, IsDataFromDB = true })
                        .ToList();
            }
            catch
            {
                return null;
            }

        }
        //==================================================================================
        public void GetCustomerKeyData(Customer myCustomer, out int numberOfProbes, out int numberOfEllanexs, out int numberOfMlinks, out int numberOfMasterlinks, out int numberOfVoltageSensorTags)
        {
            // A null customer sets every count to -1, so callers can tell "no customer" apart from
            // a customer with zero units.
            if (myCustomer == null)
            {
                numberOfProbes = -1;
                numberOfEllanexs = -1;
                numberOfMlinks = -1;
                numberOfMasterlinks = -1;
                numberOfVoltageSensorTags = -1;

            }
            else
            {
                using (EFDbContext edbc = new EFDbContext())
                {

                    // Each unit count is its own COUNT query for this customer.
                    numberOfEllanexs = edbc.Ellanexs.Where(p => p.CustomerId == myCustomer.CustomerId).Count();
                    numberOfMlinks = edbc.MLinks.Where(p => p.CustomerId == myCustomer.CustomerId).Count();
                    numberOfMasterlinks = edbc.Masterlinks.Where(p => p.CustomerId == myCustomer.CustomerId).Count();
                    numberOfVoltageSensorTags = edbc.VoltageSensorTags.Where(p => p.CustomerId == myCustomer.CustomerId).Count();
                    // Probes are counted through GetAllProbes rather than by a query here, and a
                    // null result gives 0. For a non-null customer the probe count is therefore
                    // never -1.
                    List<Probe> probes = GetAllProbes(myCustomer);
                    if (probes != null)
                    {
                        numberOfProbes = probes.Count();
                    }
                    else
                    {
                        numberOfProbes = 0;
                    }

                }
            }
        }
        //==================================================================================
        public void AddLogonEvent(LogonEvent logEvnt)
        {
            using (EFDbContext edbc = new EFDbContext())
            {
                // Add
                if (logEvnt.LogonEventId == 0)
                {
                    // On insert, SaveChanges writes the generated LogonEventId into the passed
                    // event.
                    edbc.LogonEvents.Add(logEvnt);
                    edbc.SaveChanges();
                    return;

                }

                int oldLogonId = logEvnt.LogonEventId;
                LogonEvent logonEventToEdit = edbc.LogonEvents.Find(oldLogonId);
                // The caller's id stays 0 unless the row is found and saved below.
                logEvnt.LogonEventId = 0;

                if (logonEventToEdit is LogonEvent)
                {
                    logonEventToEdit.CustomerId = logEvnt.CustomerId;
                    logonEventToEdit.LoginName = logEvnt.LoginName;
                    logonEventToEdit.LogonActivityTime = logEvnt.LogonActivityTime;
                    logonEventToEdit.LogonHandling = logEvnt.LogonHandling;

                    edbc.SaveChanges();
                    // Restores the caller's id from the updated row.
                    logEvnt.LogonEventId = logonEventToEdit.LogonEventId;


                }
            }

        }
        //==================================================================================
        public List<LogonEvent> GetLogonEvents(int customerId, DateTime start, DateTime end)
        {
            // Both ends of the window are inclusive, and the events are returned in no particular
            // order.
            using (EFDbContext edbc = new EFDbContext())
                return edbc.LogonEvents.Where(p => p.LogonActivityTime >= start && p.LogonActivityTime <= end && p.CustomerId == customerId).ToList();

        }
        //==================================================================================
        public FtpService GetFtpService(int customerId)
        {
            // Only the first service for the customer is returned, and null if there is none.
            // Without ordering, which one comes back when there are several is up to the database.
            using (EFDbContext edbc = new EFDbContext())
                return edbc.FtpServices.Where(p => p.CustomerId == customerId).FirstOrDefault();

        }
        //==================================================================================
        public FtpService GetFtpService(Customer cust)
        {
            // A null customer returns null without touching the database.
            if (cust is Customer)
            {
                return GetFtpService(cust.CustomerId);
            }

            return null;

        }
        //==================================================================================
        public FtpService AddFtpService(FtpService ftpService)
        {
            // Unlike the other upserts, this one returns an entity: the inserted object, the
            // updated row, or null when no row has the given id.
            using (EFDbContext edbc = new EFDbContext())
            {
                // Add
                if (ftpService.FtpServiceId == 0)
                {
                    edbc.FtpServices.Add(ftpService);
                    edbc.SaveChanges();
                    return ftpService;
                }
                int fs = ftpService.FtpServiceId;

                FtpService FtpServiceToEdit = edbc.FtpServices.Find(fs);
                // The passed object's id is cleared and not restored, so after an edit, callers
                // should use the returned object, which holds the stored id.
                ftpService.FtpServiceId = 0;


                if (FtpServiceToEdit is FtpService)
                {

                    FtpServiceToEdit.AskforTempData = ftpService.AskforTempData;
                    FtpServiceToEdit.CustomerId = ftpService.CustomerId;

                    FtpServiceToEdit.EndDate = ftpService.EndDate;
                    FtpServiceToEdit.LastTimeDataWasGenerated = ftpService.LastTimeDataWasGenerated;

                    FtpServiceToEdit.SelectedDay = ftpService.SelectedDay;
                    FtpServiceToEdit.SelectedHour = ftpService.SelectedHour;
                    FtpServiceToEdit.SelectedHour1 = ftpService.SelectedHour1;
                    FtpServiceToEdit.SelectedHour2 = ftpService.SelectedHour2;
                    FtpServiceToEdit.SelectedHour3 = ftpService.SelectedHour3;
                    FtpServiceToEdit.SelectedService = ftpService.SelectedService;

                    FtpServiceToEdit.ServiceIsEnabledForCust = ftpService.ServiceIsEnabledForCust;

                    FtpServiceToEdit.StartDate = ftpService.StartDate;
                    FtpServiceToEdit.FilePath = ftpService.FilePath;

                    edbc.SaveChanges();
                    // The returned row is no longer tracked once the context is disposed, so later
                    // changes to it are not saved unless it goes through this method again.
                    return FtpServiceToEdit;

                }
            }
            return null;

        }
        //==================================================================================
        public List<FtpService> GetAllFtpServices()
        {
            using (EFDbContext edbc = new EFDbContext())
                return edbc.FtpServices.ToList();


        }
        //==================================================================================
        public void DeleteFtpService(int customerId)
        {
            // The lookup is by customer id, so this deletes that customer's first FTP service. A
            // customer without one is left alone.
            FtpService ftpService = GetFtpService(customerId);

            if (ftpService == null)
            {
                // Do nothing
            }
            else
            {
                using (EFDbContext edbc = new EFDbContext())
                {
                    // The row is fetched again inside this context because the entity from
                    // GetFtpService belongs to a disposed context and cannot be removed here.
                    FtpService ftpServiceToDelete = edbc.FtpServices.Where(p => p.FtpServiceId == ftpService.FtpServiceId).FirstOrDefault();
                    edbc.FtpServices.Remove(ftpServiceToDelete);
                    edbc.SaveChanges();
                }
            }

        }
        //==================================================================================
        public string ValidateFtpService(FtpService obj)
        {
            using (EFDbContext edbc = new EFDbContext())
            {
                // Validate runs the FtpService's own validation rules and yields one result per
                // failed rule.
                System.Collections.Generic.IEnumerable<System.ComponentModel.DataAnnotations.ValidationResult> ie = obj.Validate(new System.ComponentModel.DataAnnotations.ValidationContext(obj));
                string s = null;
                foreach (var v in ie)

                {
                    // The result stays null when no rule fails, so null means valid.
                    if (s == null)
                        s = "";

                    // Messages are joined with no separator: failures "A." and "B." give "A.B.".
                    s += v.ErrorMessage;

                }
                return s;

            }

        }
        //==================================================================================



    }
}
