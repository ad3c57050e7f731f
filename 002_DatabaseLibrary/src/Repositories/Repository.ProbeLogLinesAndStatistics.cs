/*
 * Provides the repository's data access for probe log lines, moves of probes between tags,
 * customer status snapshots and counts of raw data uploads. Apart from Reload, which works on a
 * context the caller passes in, each database method opens its own EFDbContext and disposes it
 * before returning. No change tracking is shared between calls, and returned entities are no
 * longer tracked by a live context. AddProbeLogLine keys each log line on probe and rounded
 * receive time, then inserts or overwrites it inside a transaction, retrying on update failures.
 * The status methods first pick the newest snapshot time at or before a cutoff and then read the
 * rows stamped with that exact time, while the upload counts come from a local REST service, with
 * only the not-processed total throttled and cached in shared fields guarded by a semaphore.
 */
using DatabaseLibrary.ModelLibrary.Interfaces;
using ModelLibrary.DataClasses;
using ModelLibrary.Helpers;
using ModelLibrary.Interfaces;
using ModelLibrary.Models;
using ModelLibrary.Search_Classes;
using ModelLibrary.SearchClasses;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Transactions;

namespace DatabaseLibrary.Repositories
{
    public partial class Repository : IRepository
    {
        #region ProbeLogLine
        /// <summary>
        /// Reassigns one probe to another tag, but only when both the probe and the target tag
        /// exist in the database; if either argument is null or either row is missing, nothing is
        /// written and no error is raised.
        /// </summary>
        public void MoveProbeToTag(global::ModelLibrary.Models.Probe probe, global::ModelLibrary.Models.Tag toTag)
        {
            if (probe != null && toTag != null)
            {
                using (EFDbContext eFDbContext = new EFDbContext())
                {

                    // The cross join is filtered on both ids, and ProbeId and TagId are the keys
                    // that Find uses elsewhere, so the list holds one pair when both rows exist
                    // and is empty otherwise.
                    var x = (from pr in eFDbContext.Probes from tag in eFDbContext.Tags where pr.ProbeId == probe.ProbeId && tag.TagId == toTag.TagId select new { pr, tag }).ToList();
                    Tag foundTag = null;
                    Probe foundPr = null;
                    // The loop only lifts the tracked entities out of the anonymous pair; with at
                    // most one pair, the found variables stay null when the list is empty.
                    foreach (var xn in x)
                    {
                        foundTag = xn.tag;
                        foundPr = xn.pr;
                    }
                    if (foundPr != null && foundTag != null)
                    {
                        // Only the entity tracked by this context is changed, so the probe object
                        // passed in keeps its old TagId.
                        foundPr.TagId = toTag.TagId;
                        eFDbContext.SaveChanges();
                    }
                }

            }
        }

        /// <summary>
        /// Moves every probe whose TagId equals fromTag's id over to toTag's id and saves all the
        /// moves in one SaveChanges call. Joining through Tags means probes move only when a tag
        /// row with fromTag's id exists. If either tag is null, SaveChanges still runs but has
        /// nothing to write.
        /// </summary>
        public void MovePropesToTag(global::ModelLibrary.Models.Tag fromTag, global::ModelLibrary.Models.Tag toTag)
        {
            using (EFDbContext eFDbContext = new EFDbContext())
            {
                if (fromTag != null && toTag != null)
                {

                    var x = (from tag in eFDbContext.Tags from pr in eFDbContext.Probes where tag.TagId == fromTag.TagId && pr.TagId == tag.TagId select pr).ToList();
                    Tag foundTag = eFDbContext.Tags.Find(toTag.TagId);
                    if (toTag != null)
                    {
                        foreach (Probe pr in x)
                        {
                            pr.TagId = toTag.TagId;
                        }
                    }
                }
                eFDbContext.SaveChanges();
            }
        }

        /// <summary>
        /// Unlike the other methods, this works on a context supplied by the caller and refreshes
        /// obj from the database through it; a null obj is ignored.
        /// </summary>
        public void Reload(IEFDbContext eFDbContext, object obj)
        {
            if (obj != null)
            {
                eFDbContext.Reload(obj);
            }
        }

        /// <summary>
        /// Looks the line up by primary key with Find and returns null when none exists. The
        /// context is disposed on return, so later edits to the returned entity need another
        /// context to be saved.
        /// </summary>
        public ProbeLogLine GetProbeLogLine(int id)
        {
            using (EFDbContext eFDbContext = new EFDbContext())
            {
                return (eFDbContext.ProbeLogLines.Find(id));
            }
        }
        /// <summary>
        /// Hämtar antalet loggrader som finns för sonden
        /// </summary>
        public int GetNumberOfProbeLogLinesLine(global::ModelLibrary.Models.Probe pr)
        {
            // This overload always counts the rows, whereas the id overload may return the probe's
            // cached NbOfLines; a null probe gives 0 without querying.
            using (EFDbContext eFDbContext = new EFDbContext())
            {
                if (pr != null)
                {
                    // Count is translated to a SQL COUNT, so the log lines themselves are not
                    // loaded into memory.
                    return (from pll in eFDbContext.ProbeLogLines where pll.ProbeId == pr.ProbeId select pll).Count();
                }
                else
                {
                    return 0;
                }
            }
        }
        /// <summary>
        /// Hämtar antalet loggrader som finns för sonden
        /// </summary>
        public int GetNumberOfProbeLogLinesLine(int probeId)
        {
            // Uses the probe's stored NbOfLines only when it is set and the probe's
            // NbOfLinesForPeriod mode is AlwaysUpdate. In every other case, including a probe id
            // that is not found, the rows are counted. Any exception during lookup or counting
            // yields 0, so a result of 0 can mean either no lines or a failed query.
            using (EFDbContext eFDbContext = new EFDbContext())
            {
                try
                {
                    global::ModelLibrary.Models.Probe pr = eFDbContext.Probes.Find(probeId);
                    if (pr != null)
                    {
                        if (pr.NbOfLines != null)
                        {
                            if (pr.NbOfLinesForPeriod == global::ModelLibrary.Interfaces.NbOfLoglinesForPeriod.AlwaysUpdate)
                            {
                                return (int)pr.NbOfLines;
                            }
                        }

                    }
                    return (from pll in eFDbContext.ProbeLogLines where pll.ProbeId == probeId select pll).Count();
                }
                catch
                {
                    return 0;
                }
            }
        }


        /// <summary>
        /// Lägger till en loggrad för sonden, eller ersätter den som redan finns för samma tidpunkt
        /// </summary>
        public String AddProbeLogLine(global::ModelLibrary.Models.ProbeLogLine myPll)
        {
            // Stays null when the line is stored; otherwise it receives the error text that is
            // returned to the caller.
            string sErr = null;
            using (EFDbContext eFDbContext = new EFDbContext())
            {

                // datum som kommer som Welmeren:s loggrad och som behöver ses som unikt till sond (probeLogLineid) behöver först ta bort millisekunder 
                // , för att det skall fungera med MySql()
                // vi antar att millisekunderna inte är relevanta att spara (om något skulle "skrivas över" pga att så var fallet, då är 
                // det inte sak som spelar någon roll.
                DateTime dtNew = myPll.ReceivedTime.RoundMilisecondsBeforeStoringInDb();

                // The lookup uses the rounded time, so two lines for the same probe whose times
                // the rounding makes equal map to the same row, and the later one overwrites the
                // earlier.
                var x = (from pr in eFDbContext.ProbeLogLines where pr.ProbeId == myPll.ProbeId && pr.ReceivedTime == (dtNew) select pr).FirstOrDefault();

                // Vi lägger in retries om flera trådar processar på samma gång och kommer in på kraschar, så ser jag inte hur det 
                // skall kunna uppstå annat. Har beslutat ändå att inte definera den typen av exception utan köra alla varianter av 
                // samtliga exceptions med ett retry-förfarande.
                bool bResult = false;
                // Five attempts in total. The counter i is declared outside the loop because its
                // final value is reported after the loop.
                int maxRetryCounts = 5;
                int i = 0;
                for (; i < maxRetryCounts; i++)
                {
                    // Denna metoden används för gateways som sänder mycket loggar in och ett fel i systemet skulle annars resultera i loggar 
                    // som försvinner och inte lagras. 
                    using (var scope = new TransactionScope())
                    {
                        // Each attempt runs in its own TransactionScope; if Complete is not
                        // reached, disposing the scope rolls that attempt back.
                        try
                        {
                            // The row for this probe and rounded time is looked up again on each
                            // retry, so the choice between inserting and replacing follows what
                            // another writer may have stored in the meantime.
                            if (i > 0)
                            {
                                x = (from pr in eFDbContext.ProbeLogLines where pr.ProbeId == myPll.ProbeId && pr.ReceivedTime == (dtNew) select pr).FirstOrDefault();
                            }
                            // Insert when no row exists for this probe and rounded time; otherwise
                            // overwrite the row that was found.
                            if (x == null) // Ny
                            {
                                // The caller's own object is added, and its ReceivedTime is
                                // replaced by the rounded value so that the stored time equals
                                // dtNew, the value used in the lookup.
                                myPll.ReceivedTime = myPll.ReceivedTime.RoundMilisecondsBeforeStoringInDb();
                                eFDbContext.ProbeLogLines.Add(myPll);
                                eFDbContext.SaveChanges();
                            }
                            else // ersätt
                            {
                                // Replace path: the measurement, warning, source, user, sensor and
                                // temperature fields of the found row are copied from the new
                                // line, while the row's own id, ProbeId and ReceivedTime are left
                                // as they are.
                                x.Edc = myPll.Edc;
                                x.Iac = myPll.Iac;
                                x.Idc = myPll.Idc;
                                x.Jac = myPll.Jac;
                                x.Jdc = myPll.Jdc;
                                x.Rc = myPll.Rc;
                                x.Rr = myPll.Rr;
                                x.Rs = myPll.Rs;
                                x.Thickness = myPll.Thickness;
                                x.Uac = myPll.Uac;
                                x.Power = myPll.Power;
                                x.Warning = myPll.Warning;
                                x.dataSource = myPll.dataSource;
                                x.DataSourceId = myPll.DataSourceId;
                                x.UserId = myPll.UserId;
                                x.Eoff = myPll.Eoff;
                                x.OriginalErrCode = myPll.OriginalErrCode;
                                x.SensorDetails = myPll.SensorDetails;
                                x.RSys = myPll.RSys;
                                x.MeasurementTypes = myPll.MeasurementTypes;
                                x.Temperature = myPll.Temperature;
                                eFDbContext.Entry(x).State = System.Data.Entity.EntityState.Modified; //att denna rad behövs har vi inte kunskap om vad värdet blir. 
                                eFDbContext.SaveChanges();
                            }
                            // i detta läget borde den ha sparat i databasen. 

                            scope.Complete();
                            // bResult is set only after Complete, so it reports a committed
                            // attempt, and break leaves i at the index of the successful attempt,
                            // e.g. 0 when the first attempt succeeds.
                            bResult = true;
                            break;
                        }
                        catch (Exception e) when ((e.GetType() == typeof(System.Data.Entity.Core.UpdateException)) ||
                                                  (e.GetType() == typeof(System.Data.Entity.Infrastructure.DbUpdateException)))
                        {
                            // Only these two exact exception types are retried, because GetType
                            // equality excludes derived types such as
                            // DbUpdateConcurrencyException, which falls to the general catch
                            // below. Every tracked entry, including the caller's line if it was
                            // just added, is detached so the next attempt starts with an empty
                            // change tracker and does not resend the failed insert or update.
                            foreach (var entry in eFDbContext.ChangeTracker.Entries().ToList())
                            {
                                entry.State = System.Data.Entity.EntityState.Detached;
                            }
                            // continue leaves the using block, which disposes the scope without
                            // Complete and so rolls the attempt back.
                            continue;
                        }
                        catch (Exception e)
                        {
                            // Any other exception ends the loop at once without a retry. bResult
                            // stays false, so the failure is also reported as an error below.
                            string s = "SERIOUS ERROR: COULD NOT STORE DATA: " + e.ToString();
                            DatabaseLibrary.ModelLibrary.MWebLogger.Log(this, DateTime.UtcNow, LogSeverity.Minor, Helper.System, s);
                            break;
                        }
                    }
                }
                // i holds the number of attempts that ended in a retried update failure before the
                // loop stopped. Example: two update failures and then a success give i = 2 and
                // this warning; five failures give i = 5; an unretried error on the third attempt
                // gives i = 2.
                if (i > 0)
                {
                    string s = "WARNING: Number of needed Retries (" + i.ToString() + "),  ";
                    DatabaseLibrary.ModelLibrary.MWebLogger.Log(this, DateTime.UtcNow, LogSeverity.Minor, Helper.System, s);
                }
                if (bResult == false)
                {
                    // The message states maxRetryCounts attempts even when the loop stopped early
                    // on an exception that was not retried.
                    string s = "SERIOUS ERROR: save operations could not be done in: " + maxRetryCounts.ToString() + " attempts";
                    DatabaseLibrary.ModelLibrary.MWebLogger.Log(this, DateTime.UtcNow, LogSeverity.Minor, Helper.System, s);
                    sErr = s;
                }
                return (sErr);
            }
        }

        /// <summary>
        /// Tar bort en probelogline
        /// </summary>
        /// <param name="obj"></param>
        public void DelProbeLogLine(ProbeLogLine obj)
        {
            // The line is found again by its id in a fresh context before removal, because Remove
            // works on an entity tracked by that context and the passed object is not.
            if (obj != null)
            {
                using (EFDbContext eFDbContext = new EFDbContext())
                {
                    ProbeLogLine pll = eFDbContext.ProbeLogLines.Find(obj.ProbeLogLineId);
                    eFDbContext.ProbeLogLines.Remove(pll);
                    eFDbContext.SaveChanges();
                }
            }
        }

        /// <summary>
        /// tar borten probelog rad baserad på unikaprobeLoglineid
        /// </summary>
        /// <param name="probeloglines"></param>
        public void DelProbeLogLinesWithIDs(List<int> probeloglines)
        {
            // Each id is found and marked for removal, and one SaveChanges call then deletes them
            // all together, which EF runs in a single transaction. A null or empty list does
            // nothing.
            if (probeloglines != null && probeloglines.Count() > 0)
            {
                using (EFDbContext eFDbContext = new EFDbContext())
                {
                    foreach (int id in probeloglines)
                    {
                        ProbeLogLine pll = eFDbContext.ProbeLogLines.Find(id);
                        eFDbContext.ProbeLogLines.Remove(pll);
                    }
                    eFDbContext.SaveChanges();
                }
            }
        }

        /// <summary>
        /// ReceivedTime is matched exactly. Lines stored through AddProbeLogLine carry the rounded
        /// time, so dt has to be rounded the same way to find them. Returns null when no line
        /// matches.
        /// </summary>
        public ProbeLogLine GetProbeLogLine(int probeId, DateTime dt)
        {
            using (EFDbContext eFDbContext = new EFDbContext())
            {
                ProbeLogLine pll = eFDbContext.ProbeLogLines.Where(p => p.ProbeId == probeId && p.ReceivedTime == dt).FirstOrDefault();
                return (pll);
            }
        }

        /// <summary>
        /// Returns the customer status rows from the newest snapshot time at or before
        /// fromBeforeTimeStamp, limited to the given modem type, and passes that time out. The time
        /// is chosen over all rows regardless of modem type, so the list can be empty when the
        /// newest snapshot has no rows of that type. With no snapshot at all, it returns null and
        /// sets ChoosentimeStamp to DateTime.MinValue.
        /// </summary>
        public List<EllanexsStatusCustomer> GetLatestStoredEllanexStatusForAllCustomers(DateTime fromBeforeTimeStamp, out DateTime ChoosentimeStamp, global::ModelLibrary.Models.ModemTypeInstatus modemTypeInstatus)
        {
            List<EllanexsStatusCustomer> sm = new List<EllanexsStatusCustomer>();

            DateTime? dt = GetEllanexStatus_LatestTimeStamp(fromBeforeTimeStamp);

            if (dt == null)
            {
                ChoosentimeStamp = DateTime.MinValue;
                return (null);
            }

            using (EFDbContext eFDbContext = new EFDbContext())
            {
                // Equality on TimeForCreation selects exactly the rows written with the chosen
                // snapshot time.
                sm = (from p in eFDbContext.EllanexsStatusCustomers where p.TimeForCreation == dt && p.ModemType == modemTypeInstatus select p).ToList();
            }
            ChoosentimeStamp = (DateTime)dt;
            return (sm);
        }

        /// <summary>
        /// Picks the snapshot the same way as the all-customers method, using the newest time
        /// across all customers rather than the customer-specific overload. If this customer has no
        /// row at that time, null is returned while ChoosentimeStamp still holds the snapshot time.
        /// </summary>
        public EllanexsStatusCustomer GetLatestStoredEllanexStatusForCustomer(int customerId,DateTime fromBeforeTimeStamp, out DateTime ChoosentimeStamp)
        {
            EllanexsStatusCustomer sm = new EllanexsStatusCustomer();

            DateTime? dt = GetEllanexStatus_LatestTimeStamp(fromBeforeTimeStamp);

            if (dt == null)
            {
                ChoosentimeStamp = DateTime.MinValue;
                return (null);
            }

            using (EFDbContext eFDbContext = new EFDbContext())
            {
                sm = (from p in eFDbContext.EllanexsStatusCustomers where p.TimeForCreation == dt && p.CustomerId == customerId select p).FirstOrDefault();
            }
            ChoosentimeStamp = (DateTime)dt;
            return (sm);
        }
        /// <summary>
        /// All rows are added and then written with one SaveChanges call. Each row keeps the
        /// TimeForCreation it carries, and the readers above treat rows sharing one value as one
        /// snapshot.
        /// </summary>
        public void AddEllanexsStatusCustomers(List<EllanexsStatusCustomer> svm)
        {
            using (EFDbContext eFDbContext = new EFDbContext())
            {
                foreach (EllanexsStatusCustomer sm in svm)
                {
                    eFDbContext.EllanexsStatusCustomers.Add(sm);

                }
                eFDbContext.SaveChanges();
            }
        }

        /// <summary>
        /// Finds the newest TimeForCreation at or before the cutoff over all customers, or returns
        /// null when no such row exists or the query throws. Example: rows at T1 &lt; T2 &lt; T3
        /// with a cutoff between T2 and T3 give T2.
        /// </summary>
        public DateTime? GetEllanexStatus_LatestTimeStamp(DateTime fromBeforeTimeStamp)
        {
            using (EFDbContext eFDbContext = new EFDbContext())
            {
                try
                {
                    // The existence check comes first because Max over an empty list of
                    // non-nullable DateTime values would throw.
                    if (eFDbContext.EllanexsStatusCustomers.Where(p => p.TimeForCreation <= fromBeforeTimeStamp).FirstOrDefault()!=null)
                    {
                        // The matching rows are loaded into memory and Max runs in LINQ to
                        // Objects, not in SQL.
                        List<EllanexsStatusCustomer> rtbi = eFDbContext.EllanexsStatusCustomers.Where(p =>p.TimeForCreation <= fromBeforeTimeStamp)
                        .ToList();
                        if (rtbi != null)
                        {
                            DateTime foundDate = rtbi.Max(p => p.TimeForCreation);
                            return (foundDate);
                        }
                    }
                    return (null);
                }
                catch(Exception e)
                {
                    // Errors are logged and turned into null, so callers see the same result for a
                    // failure as for no matching rows.
                    DatabaseLibrary.ModelLibrary.MWebLogger.Log(this, DateTime.UtcNow, LogSeverity.Minor, Helper.System, "GetEllanexStatus_LatestTimeStamp throw exception: ", e.ToString());
                    return (null);

                }
            }
        }

        /// <summary>
        /// In this customer-specific variant, Max runs in the database. When no row matches the
        /// customer and cutoff, the non-nullable Max throws, and the catch turns that into a logged
        /// null.
        /// </summary>
        public DateTime? GetEllanexStatus_LatestTimeStamp(int customerId,DateTime fromBeforeTimeStamp)
        {
            using (EFDbContext eFDbContext = new EFDbContext())
            {
                try
                {
                    DateTime foundDate=eFDbContext.EllanexsStatusCustomers.Where(p =>p.TimeForCreation <= fromBeforeTimeStamp && p.CustomerId==customerId)
                    .Max(p => p.TimeForCreation);
                    return (foundDate);
                }
                catch (Exception e)
                {
                    DatabaseLibrary.ModelLibrary.MWebLogger.Log(this, DateTime.UtcNow, LogSeverity.Minor, Helper.System, "GetEllanexStatus_LatestTimeStamp for customer throw exception: ", e.ToString());
                    return (null);

                }
            }
        }

        /// <summary>
        /// Returnerar antalet obearbetade uppladdningar av rådata, hämtat genom REST-anrop (högst ett anrop varannan sekund)
        /// </summary>
        public async Task<int> GetNbOfUploadsNotProcessed()
        {
            // The semaphore serialises callers, so only one at a time checks and refreshes the
            // shared timestamp and cached count; the finally block releases it even when the HTTP
            // call throws.
            await semaphoreSlim.WaitAsync();

            try
            {
                // A new request is made only when more than two seconds have passed since the last
                // one started; otherwise the cached value is returned. Example: calls at 0 s, 1.5
                // s and 2.1 s give a request, the cached value, and then a new request.
                if (getNbOfUploadsNotProcessedLastTime.AddSeconds(2) < DateTime.UtcNow)
                {
                    // The timestamp is set before the request, so a request that throws still
                    // starts a new two-second window and leaves the previous cached count in
                    // place.
                    getNbOfUploadsNotProcessedLastTime = DateTime.UtcNow;

                    // The processing state is sent as its integer value through the int cast.
                    string myUriString = $"http://localhost:5000/api/v1/RawDataUpload/Count?fileType={null}&processingState={(int)(global::ModelLibrary.Models.RawDataUpload.RawDataProcessingState.NotProcessed)}";
                    HttpClient h = new HttpClient();
                    if (int.TryParse(await h.GetStringAsync(myUriString), out int i))
                    {
                        resultFromGetNbOfUploadsNotProcessed = i;
                    }
                    else
                    {
                        // A response body that is not an integer is stored as 0, replacing any
                        // earlier cached count.
                        resultFromGetNbOfUploadsNotProcessed = 0;
                    }
                }

                return resultFromGetNbOfUploadsNotProcessed;
            }
            finally
            {
                semaphoreSlim.Release();
            }
        }

        /// <summary>
        /// Returnerar antalet obearbetade manuella acd-uppladdningar, hämtat genom REST-anrop
        /// </summary>
        public async Task<int> GetNbOfManualAcdUploads()
        {
            // Unlike GetNbOfUploadsNotProcessed, this is not throttled, so every call sends a
            // request. It counts not-processed uploads of the CircFile type from FileTypes. A body
            // that is not an integer gives 0, and a failing request throws to the caller.
            string myUriString = $"http://localhost:5000/api/v1/RawDataUpload/Count?fileType={(int)(global::ModelLibrary.Models.FileTypes.CircFile)}&processingState={(int)(global::ModelLibrary.Models.RawDataUpload.RawDataProcessingState.NotProcessed)}";
            HttpClient h = new HttpClient();
            if (int.TryParse(await h.GetStringAsync(myUriString), out int i))
            {
                return i;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Returnerar antalet uppladdningar som inte kan bearbetas, hämtat genom REST-anrop
        /// </summary>
        public async Task<int> GetNbOfFilesThatCannotBeProcessed()
        {
            // Counts uploads in the CannotBeProcessed state, with the file type parameter given no
            // value, as in GetNbOfUploadsNotProcessed.
            string myUriString = $"http://localhost:5000/api/v1/RawDataUpload/Count?fileType={null}&processingState={(int)(global::ModelLibrary.Models.RawDataUpload.RawDataProcessingState.CannotBeProcessed)}";
            HttpClient h = new HttpClient();
            if (int.TryParse(await h.GetStringAsync(myUriString), out int i))
            {
                return i;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Returnerar antalet redan bearbetade uppladdningar, hämtat genom REST-anrop
        /// </summary>
        public async Task<int> GetNbOfFilesAllreadyProcessed()
        {
            // Same request shape as the method above, but with the Processed state.
            string myUriString = $"http://localhost:5000/api/v1/RawDataUpload/Count?fileType={null}&processingState={(int)(global::ModelLibrary.Models.RawDataUpload.RawDataProcessingState.Processed)}";
            HttpClient h = new HttpClient();
            if (int.TryParse(await h.GetStringAsync(myUriString), out int i))
            {
                return i;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Returnerar antalet obearbetade prbcal-filer, hämtat genom REST-anrop
        /// </summary>
        public async Task<int> GetNbPrbCalFiles()
        {
            // Counts not-processed PrbCalFile uploads. Unlike GetNbOfManualAcdUploads, the file
            // type comes from RawDataUpload.RawDataFileType.
            string myUriString = $"http://localhost:5000/api/v1/RawDataUpload/Count?fileType={(int)(global::ModelLibrary.Models.RawDataUpload.RawDataFileType.PrbCalFile)}&processingState={(int)(global::ModelLibrary.Models.RawDataUpload.RawDataProcessingState.NotProcessed)}";
            HttpClient h = new HttpClient();
            if (int.TryParse(await h.GetStringAsync(myUriString), out int i))
            {
                return i;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Returnerar antalet obearbetade omräkningar av loggrader, hämtat genom REST-anrop
        /// </summary>
        public async Task<int> GetNbOfRecalcOfLoggerlines()
        {
            // Counts not-processed RecalcLogRows entries.
            string myUriString = $"http://localhost:5000/api/v1/RawDataUpload/Count?fileType={(int)(global::ModelLibrary.Models.RawDataUpload.RawDataFileType.RecalcLogRows)}&processingState={(int)(global::ModelLibrary.Models.RawDataUpload.RawDataProcessingState.NotProcessed)}";
            HttpClient h = new HttpClient();
            if (int.TryParse(await h.GetStringAsync(myUriString), out int i))
            {
                return i;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Returnerar antalet obearbetade base64-kodade filer, hämtat genom REST-anrop
        /// </summary>
        public async Task<int> GetNbOfBase64Files()
        {
            // Counts not-processed Base64EncodedFile uploads.
            string myUriString = $"http://localhost:5000/api/v1/RawDataUpload/Count?fileType={(int)(global::ModelLibrary.Models.RawDataUpload.RawDataFileType.Base64EncodedFile)}&processingState={(int)(global::ModelLibrary.Models.RawDataUpload.RawDataProcessingState.NotProcessed)}";
            HttpClient h = new HttpClient();
            if (int.TryParse(await h.GetStringAsync(myUriString), out int i))
            {
                return i;
            }
            else
            {
                return 0;
            }
        }
        /// <summary>
        /// Returnerar antalet obearbetade manuella ace-uppladdningar eller manuellt inmatade data, hämtat genom REST-anrop
        /// </summary>
        public async Task<int> GetNbOfManualAceUploadsOrManualEntered()
        {
            // Uses the two-type count endpoint to get one total over VolFromCircDataLog and
            // ManualData. These two enum values are interpolated without an int cast, so they are
            // sent as their names, while the processing state is sent as a number.
            string myUriString = $"http://localhost:5000/api/v1/RawDataUpload/Count2FileTypes?fileType1={(global::ModelLibrary.Models.FileTypes.VolFromCircDataLog)}&fileType2={(global::ModelLibrary.Models.FileTypes.ManualData)}&processingState={(int)(global::ModelLibrary.Models.RawDataUpload.RawDataProcessingState.NotProcessed)}";
            HttpClient h = new HttpClient();
            if (int.TryParse(await h.GetStringAsync(myUriString), out int i))
            {
                return i;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Returnerar antalet obearbetade manuella mld-uppladdningar, hämtat genom REST-anrop
        /// </summary>
        public async Task<int> GetNbOfManualMldUploads()
        {
            // Uses the same two-type endpoint for MldFile and MeasureLogData, whose values are
            // also sent by name rather than by number.
            string myUriString = $"http://localhost:5000/api/v1/RawDataUpload/Count2FileTypes?fileType1={(global::ModelLibrary.Models.FileTypes.MldFile)}&fileType2={(global::ModelLibrary.Models.FileTypes.MeasureLogData)}&processingState={(int)(global::ModelLibrary.Models.RawDataUpload.RawDataProcessingState.NotProcessed)}";
            HttpClient h = new HttpClient();
            if (int.TryParse(await h.GetStringAsync(myUriString), out int i))
            {
                return i;
            }
            else
            {
                return 0;
            }

        }

        /// <summary>
        /// Returnerar antalet obearbetade voldata inmatade via mail, hämtat genom REST-anrop
        /// </summary>
        public async Task<int> GetNbOfVolDataEntered()
        {
            // Counts not-processed VolDataEntryFromMail uploads.
            string myUriString 
                = $"http://localhost:5000/api/v1/RawDataUpload/Count?fileType={(int)(global::ModelLibrary.Models.RawDataUpload.RawDataFileType.VolDataEntryFromMail)}&processingState={(int)(global::ModelLibrary.Models.RawDataUpload.RawDataProcessingState.NotProcessed)}";
            HttpClient h = new HttpClient();
            if (int.TryParse(await h.GetStringAsync(myUriString), out int i))
            {
                return i;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Returnerar antalet obearbetade manuella vollog-uppladdningar, hämtat genom REST-anrop
        /// </summary>
        public async Task<int> GetNbOfVollogManualUploads()
        {
            // Counts not-processed uploads of the MldAndMldFileType1 type.
            string myUriString
= $"http://localhost:5000/api/v1/RawDataUpload/Count?fileType={(int)(global::ModelLibrary.Models.RawDataUpload.RawDataFileType.MldAndMldFileType1)}&processingState={(int)(global::ModelLibrary.Models.RawDataUpload.RawDataProcessingState.NotProcessed)}";
            HttpClient h = new HttpClient();
            if (int.TryParse(await h.GetStringAsync(myUriString), out int i))
            {
                return i;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Returnerar antalet obearbetade binära filer, hämtat genom REST-anrop
        /// </summary>
        public async Task<int> GetNbOfBinaryFiles()
        {
            // Uses the three-type endpoint to sum not-processed MldBinaryFile1, VolLogBinaryFile9
            // and VolLogBinaryFile8 uploads in a single request.
            string myUriString
= $"http://localhost:5000/api/v1/RawDataUpload/Count3FileTypes?fileType1={(int)(global::ModelLibrary.Models.RawDataUpload.RawDataFileType.MldBinaryFile1)}&fileType2={(int)(global::ModelLibrary.Models.RawDataUpload.RawDataFileType.VolLogBinaryFile9)}&fileType3={(int)(global::ModelLibrary.Models.RawDataUpload.RawDataFileType.VolLogBinaryFile8)}&processingState={(int)(global::ModelLibrary.Models.RawDataUpload.RawDataProcessingState.NotProcessed)}";
            HttpClient h = new HttpClient();
            if (int.TryParse(await h.GetStringAsync(myUriString), out int i))
            {
                return i;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Returnerar antalet obearbetade csv-filer, hämtat genom REST-anrop
        /// </summary>
        public async Task<int> GetNbOfCsvFiles()
        {
            // Counts not-processed CsvFile uploads.
            string myUriString
= $"http://localhost:5000/api/v1/RawDataUpload/Count?fileType={(int)(global::ModelLibrary.Models.RawDataUpload.RawDataFileType.CsvFile)}&processingState={(int)(global::ModelLibrary.Models.RawDataUpload.RawDataProcessingState.NotProcessed)}";
            HttpClient h = new HttpClient();
            if (int.TryParse(await h.GetStringAsync(myUriString), out int i))
            {
                return i;
            }
            else
            {
                return 0;
            }
        }

        #endregion
    }
}
