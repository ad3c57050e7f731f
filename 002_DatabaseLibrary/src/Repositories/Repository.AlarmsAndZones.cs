/*
 * Persistence helpers over Entity Framework for the shared Repository: raw-upload handling
 * results, probe alarms, the single-row admin e-mail and satellite-state records, and zones, plus
 * a helper that sends an upload as JSON by HTTP PUT. Most methods open a short-lived EFDbContext
 * of their own. The getters that accept a context use it instead, so the entities they return stay
 * tracked and a later SaveChanges on that context persists edits, which the setters rely on. The
 * two Add methods share one pattern: key 0 means insert, otherwise the stored row is loaded by key
 * and its fields are copied over.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity.Validation;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Formatting;
using System.Threading;
using System.Threading.Tasks;
using DatabaseLibrary.DataClasses;
using DatabaseLibrary.ModelLibrary;
using DatabaseLibrary.ModelLibrary.Interfaces;
using ModelLibrary.DataClasses;
using ModelLibrary.Helpers;
using ModelLibrary.Models;
using Newtonsoft.Json;

namespace DatabaseLibrary.Repositories
{

    /// <summary>
    /// the repository is universal to all uses and is therefore synglenton
    /// or wrapped in  new EfDbContex()
    /// </summary>
    public partial class Repository : IRepository
    {

        /// <summary>
        /// Single instance created when the type is initialized.
        /// </summary>
        private static readonly Repository repos = new Repository();
        private static DateTime getNbOfUploadsNotProcessedLastTime = DateTime.MinValue;
        private static int resultFromGetNbOfUploadsNotProcessed = 0;
        /// <summary>
        /// Initial and maximum count are both 1, so at most one caller holds it at a time.
        /// </summary>
        private static SemaphoreSlim semaphoreSlim = new SemaphoreSlim(1, 1);



        private static object threadLockFiredTimer = new object();


        #region rawhandlingresults
        public RawHandlingResult AddRawHandlingResult(RawHandlingResult rawHandlingResult)
        {
            // Each call uses its own context, so the returned entity is no longer tracked by a
            // live context once this block ends.
            using (var myEFDbContext = new EFDbContext())
            {
                // Do we have a new object?
                if (rawHandlingResult.RawHandlingResultId == 0)
                {
                    // Insert path: the caller's own object is added, saved and returned.
                    myEFDbContext.RawHandlingResults.Add(rawHandlingResult);
                    myEFDbContext.SaveChanges();
                    return rawHandlingResult;
                }
                else   // We are updating..
                {
                    // Find the object to update (can not be NULL)
                    int rawhandlingResultID = rawHandlingResult.RawHandlingResultId;
                    // Find returns null when no row has this key; the argument's id is still reset
                    // to 0 on the next lines, and the method then returns null.
                    var myObject = myEFDbContext.RawHandlingResults.Find(rawhandlingResultID);
                    // To guard against accidential changes of the database by the C# kode, we prevent primery key cange in the repositoryr.
                    // All the work for that should be in the WebApi code only.
                    rawHandlingResult.RawHandlingResultId = 0;
                    if (myObject != null)
                    {
                        // Every column except the key is copied; the tracked row is returned, so
                        // the result carries the stored id while the argument now has id 0.
                        myObject.CustomerId = rawHandlingResult.CustomerId;
                        myObject.fileType = rawHandlingResult.fileType;
                        myObject.MyDateTime = rawHandlingResult.MyDateTime;
                        myObject.Name = rawHandlingResult.Name;
                        myObject.ResultText = rawHandlingResult.ResultText;
                        myObject.uploadResult = rawHandlingResult.uploadResult;
                        myObject.UserId = rawHandlingResult.UserId;

                        myEFDbContext.SaveChanges();
                        return myObject;
                    }
                }
                // Reached only when an update found no row with the given id.
                return (RawHandlingResult)null;
            }
        }

        public List<RawHandlingResult> GetRawHandlingResult(int customerId)
        {
            using (EFDbContext myEFDbContext = new EFDbContext())
            {
                try
                {  
                    // Newest first by MyDateTime; a customer with no rows gets an empty list, and
                    // null comes back only when the query throws.
                    return myEFDbContext.RawHandlingResults.Where(p => p.CustomerId == customerId).OrderByDescending(q => q.MyDateTime).ToList();
                }
                catch
                {
                    return (List<RawHandlingResult>)null;
                }

            }

        }
        #endregion

        #region ProbeAlarm

        public ProbeAlarm GetProbeAlarm_kan_slettes(int probealarmId)
        {
            // Find gives null for an unknown id; the entity comes from a context that is disposed
            // on return.
            using (EFDbContext eFDbContext = new EFDbContext())
              return  eFDbContext.ProbeAlarms.Find(probealarmId);
        }

        // To be deprikated
       public ProbeAlarm AddProbeAlarm_Kan_slettes(ProbeAlarm probeAlarm)
        {
            // Same insert-or-update pattern as AddRawHandlingResult: id 0 inserts; otherwise the
            // stored alarm is overwritten and returned, and the argument's id is reset to 0 even
            // when nothing matches.
            using (EFDbContext eFDbContext = new EFDbContext())
            {
                // Do we have a new object?
                if (probeAlarm.ProbeAlarmId == 0)
                {
                    eFDbContext.ProbeAlarms.Add(probeAlarm);
                    eFDbContext.SaveChanges();
                    return probeAlarm;
                }
                else   // We are updating..
                {
                    // Find the object to update (can not be NULL)
                    int PAID = probeAlarm.ProbeAlarmId;
                    var myProbeAlarm = eFDbContext.ProbeAlarms.Find(PAID);
                    probeAlarm.ProbeAlarmId = 0;
                    if (myProbeAlarm != null)
                    {
                        // Copies the probe link, each alarm value and, further down, each matching
                        // Enabled flag; a field added to ProbeAlarm must be added here too, or
                        // updates keep its old value.
                        myProbeAlarm.EdcAlarm = probeAlarm.EdcAlarm;
                        myProbeAlarm.EirFreeAlarm = probeAlarm.EirFreeAlarm;
                        myProbeAlarm.IdcAlarm = probeAlarm.IdcAlarm;
                        myProbeAlarm.JacAlarm = probeAlarm.JacAlarm;
                        myProbeAlarm.JdcAlarm = probeAlarm.JdcAlarm;
                        myProbeAlarm.ProbeId = probeAlarm.ProbeId;
                        myProbeAlarm.RsAlarm = probeAlarm.RsAlarm;
                        myProbeAlarm.ThicknessAlarm = probeAlarm.ThicknessAlarm;
                        myProbeAlarm.UacAlarm = probeAlarm.UacAlarm;
                        myProbeAlarm.VCorrAlarm = probeAlarm.VCorrAlarm;

                        myProbeAlarm.EdcAlarmEnabled = probeAlarm.EdcAlarmEnabled;
                        myProbeAlarm.EirFreeAlarmEnabled = probeAlarm.EirFreeAlarmEnabled;
                        myProbeAlarm.IdcAlarmEnabled = probeAlarm.IdcAlarmEnabled;
                        myProbeAlarm.JacAlarmEnabled = probeAlarm.JacAlarmEnabled;
                        myProbeAlarm.JdcAlarmEnabled = probeAlarm.JdcAlarmEnabled;
                        myProbeAlarm.RsAlarmEnabled = probeAlarm.RsAlarmEnabled;
                        myProbeAlarm.ThicknessAlarmEnabled = probeAlarm.ThicknessAlarmEnabled;
                        myProbeAlarm.UacAlarmEnabled = probeAlarm.UacAlarmEnabled;
                        myProbeAlarm.VCorrAlarmEnabled = probeAlarm.VCorrAlarmEnabled;


                        eFDbContext.SaveChanges();
                        return myProbeAlarm;
                    }
                }
                return (ProbeAlarm)null;
            }

        }

#endregion

        #region adminEmailSettings

        /// <summary>
        /// Returns the single settings row, creating and saving a default when the table is empty;
        /// with a null context the row comes from a private context disposed on return, otherwise
        /// it stays tracked by the caller's context.
        /// </summary>
        public AdminEmailSetting GetAdminEmailSettings(EFDbContext myEFDbContext)
        {
            if (myEFDbContext == null)
                using (var myEFDbContext2 = new EFDbContext())
                {
                   
                    AdminEmailSetting adminEmailSetting = myEFDbContext2.AdminEmailSettings.FirstOrDefault();
                    if (adminEmailSetting == null)
                    {
                        adminEmailSetting = new AdminEmailSetting();
                        // A default row gets both timestamps one year before the current UTC time,
                        // so both read as a year old on first use.
                        adminEmailSetting.TimeForLastSystemErrorReading = DateTime.UtcNow.AddYears(-1);
                        adminEmailSetting.LastSendingOfSkyStatusMail = DateTime.UtcNow.AddYears(-1);
                        myEFDbContext2.AdminEmailSettings.Add(adminEmailSetting);
                        myEFDbContext2.SaveChanges();
                    }
                    return adminEmailSetting;


                }
            else
            {
               // Same lookup on the caller's context, which the default row is also saved through.
               AdminEmailSetting adminEmailSetting = myEFDbContext.AdminEmailSettings.FirstOrDefault();
                if (adminEmailSetting == null)
                {
                    adminEmailSetting = new AdminEmailSetting();
                    adminEmailSetting.TimeForLastSystemErrorReading = DateTime.UtcNow.AddYears(-1);
                    adminEmailSetting.LastSendingOfSkyStatusMail = DateTime.UtcNow.AddYears(-1);
                    myEFDbContext.AdminEmailSettings.Add(adminEmailSetting);
                    myEFDbContext.SaveChanges();
                }
                return adminEmailSetting;
            }
        }

        public void SetAdminEmailSetting(AdminEmailSetting myAdminEmailSetting)
        {
            using (var EFDbContext = new EFDbContext())
            {
                // Passing this method's own context keeps the returned row tracked, so the
                // SaveChanges below updates it; only the two timestamps are copied.
                var defineAdminEmailSetting = GetAdminEmailSettings(EFDbContext);
                defineAdminEmailSetting.TimeForLastSystemErrorReading = myAdminEmailSetting.TimeForLastSystemErrorReading;
                defineAdminEmailSetting.LastSendingOfSkyStatusMail = myAdminEmailSetting.LastSendingOfSkyStatusMail;
                EFDbContext.SaveChanges();
            }
        }

        #endregion

        #region SatelliteState

        /// <summary>
        /// Same single-row pattern as GetAdminEmailSettings; a missing row is created with
        /// NextReturnID 0.
        /// </summary>
        public SatelliteState GetSatelliteStates(EFDbContext myEFDbContext)
        {
            if (myEFDbContext ==null)
            {
                // Note: The return id is an Unix timestamp (that is UTC based dateTime)
                using (var ctx = new EFDbContext())
                {
                    SatelliteState satelliteState = ctx.SatelliteStates.FirstOrDefault();
                    if (satelliteState == null)
                    {
                        satelliteState = new SatelliteState() { NextReturnID = 0 };
                        ctx.SatelliteStates.Add(satelliteState);
                        ctx.SaveChanges();

                    }
                    return satelliteState;
                }
            }
            else
            {
                SatelliteState satelliteState = myEFDbContext.SatelliteStates.FirstOrDefault();
                if (satelliteState == null)
                {
                    satelliteState = new SatelliteState() { NextReturnID = 0 };
                    myEFDbContext.SatelliteStates.Add(satelliteState);
                    myEFDbContext.SaveChanges();

                }
                return satelliteState;
            }
        }

        public void SetSatelliteState(SatelliteState satelliteState)
        {
            // Note: The return id is an Unix timestamp (that is UTC based dateTime)
            using (var myEFDbContext = new EFDbContext())
            {
               // Loads or creates the row in this context so it is tracked; only NextReturnID is
               // copied before saving.
               SatelliteState s = GetSatelliteStates(myEFDbContext);
               s.NextReturnID = satelliteState.NextReturnID;
                myEFDbContext.SaveChanges();

            }
        }


        #endregion
        #region Zones

        /// <summary>
        /// With a context, Find can answer from entities that context already tracks without
        /// querying; without one, a private context is opened and disposed. Returns null when the
        /// id is unknown.
        /// </summary>
        public Zone GetZone(IEFDbContext eFDbContext, int zoneId)
        {
            if (eFDbContext != null)
            {
                return eFDbContext.Zones.Find(zoneId);
            }
            else
            {
                using (var myEFDbContext = new EFDbContext())
                {
                    return myEFDbContext.Zones.Find(zoneId);
                }
            }
            
        }

        /// <summary>
        /// Matches name and customer exactly; if several zones share both, FirstOrDefault picks one
        /// with no ordering applied, and it returns null when none match.
        /// </summary>
        public Zone GetZone(IEFDbContext myEFDbContext, int customerId, string name)
        {
            if (myEFDbContext == null)
            {
                using (var myEFDbContext2 = new EFDbContext())
                {
                    return myEFDbContext2.Zones.Where(p => p.Name == name && p.CustomerId == customerId).FirstOrDefault();
                }
            }
            else
                return myEFDbContext.Zones.Where(p => p.Name == name && p.CustomerId == customerId).FirstOrDefault();
        }

        public List<Zone> GetAllZones(int customerId)
        {
            using (var myEFDbContext = new EFDbContext())
            {
                // ToList runs the query before the context closes; a customer without zones gets
                // an empty list.
                return myEFDbContext.Zones.Where(p => p.CustomerId == customerId).ToList();
            }
        }

        #endregion


        /// <summary>
        /// Pair of a probe id and a name.
        /// </summary>
        private class MyDataClass
        {
            public int ProbeId { get; set; }
            public string Name { get; set; }
        }

        /// <summary>
        /// Sends one upload to an HTTP endpoint; the constructor only stores the endpoint, the
        /// upload and whether to create a Statistic row first.
        /// </summary>
        private class PutJson
        {

            private RawDataUpload mul;
            private string endPoint;
            private bool createStatistic;

            public PutJson(string endPoint, RawDataUpload mul, bool createStatistic)
            {
                this.endPoint = endPoint;
                this.mul = mul;
                this.createStatistic = createStatistic;
            }

            /// <summary>
            /// The function shall return the MulID as a reference if the upload was accepted N.B. the statistics object (beside what was in the mul) may be deleted by a
            /// backwork batch robot. You should not use the statistiscs object afterwards
            /// </summary>
            /// <returns></returns>
            public async Task<int> DoPutJson()
            {   HttpClient client = new HttpClient();

                // Optional first step: a Statistic row is saved for the upload's customer, and its
                // new id is written into mul.MyStatisticId before the PUT, so the JSON sent
                // carries the link.
                if (createStatistic)
                {
                    try
                    {
                        // GetCustomer goes through the shared repository, outside the context
                        // opened below.
                        Customer cu = Repository.UniqueInstance.GetCustomer(mul.CustomerId);
                        using (EFDbContext myEFDbContext = new EFDbContext())
                        {
                        
                            UnitOfWork unitOfWork = new UnitOfWork(myEFDbContext);
                            Statistic st = new Statistic
                            {   
                                MyCustomerId = mul.CustomerId,
                                MyCustomerName = cu.Name,
                                FileType = mul.FileType,
                                ReceivedTime = DateTime.UtcNow,
                                StatisticId = 0
                            };
                            
                            // Saved through its own UnitOfWork and context; StatisticId 0 marks
                            // the row as new, and st.StatisticId is read back after Save.
                            unitOfWork.StatisticRepository.Create(st);
                            unitOfWork.Save();
                            // The FK from the statistics to the mul (upload)
                            if (mul != null)
                                mul.MyStatisticId = st.StatisticId;
                            
                        }
                     

                    }
                    catch (Exception ex)
                    {
                        // Any failure while creating the statistic is logged as SystemError and
                        // the upload is still sent, without a fresh statistic id.
                        string text = "Cannot store Statistics: " + ex;
                        MWebLogger.Log(Repository.UniqueInstance, DateTime.UtcNow, LogSeverity.SystemError, Helper.System, text);
                    }
                }

               

                // Serializes mul as JSON and sends it with PUT to the stored endpoint.
                HttpResponseMessage response = await client.PutAsJsonAsync<RawDataUpload>(endPoint, mul);
                string result = await response.Content.ReadAsStringAsync();
                // The body is parsed as a JSON integer before the status is checked, so "42" gives
                // 42; a body that is not an integer makes this line throw before the status check
                // below.
                int clientID = JsonConvert.DeserializeObject<int>(result);
                // Any status other than 200 throws with the response text, even when an id was
                // parsed, so callers must handle that exception.
                if (response.StatusCode != System.Net.HttpStatusCode.OK)
                {
                    throw new Exception(response.ToString());
                }
                else

                    return clientID;
            }

        }
    }
}
