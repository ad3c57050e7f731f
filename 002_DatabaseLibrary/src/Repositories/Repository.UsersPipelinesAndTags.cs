/*
 * Reads, saves and validates MLink emails, customer-user links, pipelines, zones, tags and probes
 * for the shared Repository class. Most methods open their own EFDbContext in a using block, so
 * each call is a separate unit of work and the entities it returns are no longer tracked once it
 * ends. Several GetPipeline and GetTag overloads take an IEFDbContext: when it is non-null they
 * run on it and leave it open, and when it is null they create their own. The save methods share
 * one pattern: an id of 0 means insert, otherwise the stored row is found by id and the incoming
 * fields are copied onto it. The validators return null on success or an error message, and they
 * check rules in a fixed order so only the first failed rule is reported.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Data.Entity;
using System.Data.Entity.Validation;
using System.Linq;
using ModelLibrary.DataClasses;
using DatabaseLibrary.ModelLibrary.Interfaces;
using ModelLibrary.Helpers;
using ModelLibrary.Models;
using System.Threading.Tasks;
using DatabaseLibrary.ModelLibrary; 

namespace DatabaseLibrary.Repositories
{
    public partial class Repository : ModelLibrary.Interfaces.IRepository
    {
        /// <summary>
        /// Inserts or updates an email for an MLink, first passing the MLink to AddMLink, which
        /// runs outside the context opened here.
        /// </summary>
        public void SaveEmailForMLink(MLinkEmail mLinkEmail, MLink mlink)
        {
            // The email's foreign key takes mlink's id as it is before AddMLink runs.
            mLinkEmail.MLinkId = mlink.MLinkId;
            AddMLink(mlink);
            using (EFDbContext eFDbContext = new EFDbContext())
            {
                // An id of 0 marks a new email, which is added, saved and returned from here
                // without the update path.
                if (mLinkEmail.MLinkEmailId == 0)
                {
                    eFDbContext.MLinkEmails.Add(mLinkEmail);
                    eFDbContext.SaveChanges();
                    return;
                }

                var mLinkEmailId = mLinkEmail.MLinkEmailId;
                // Find loads the stored row into this new context, so the field copy below changes
                // a tracked entity and SaveChanges writes those changes.
                var mailEntry = eFDbContext.MLinkEmails.Find(mLinkEmail.MLinkEmailId);

				// The incoming entity's key is cleared here, so the copy below reads the id saved in
				// mLinkEmailId beforehand and the stored row keeps the id that was looked up.
				mLinkEmail.MLinkEmailId = 0;
                // When no row has that id, nothing is inserted or saved and the method returns
                // quietly.
                if (mailEntry != null)
                {
                    mailEntry.EmailBody = mLinkEmail.EmailBody;
                    mailEntry.From = mLinkEmail.From;
                    mailEntry.MldFile = mLinkEmail.MldFile;
                    mailEntry.MldFileName = mLinkEmail.MldFileName;
                    mailEntry.MLinkEmailId = mLinkEmailId;
                    mailEntry.MLinkId = mLinkEmail.MLinkId;
                    mailEntry.Probe1SN = mLinkEmail.Probe1SN;
                    mailEntry.Probe2SN = mLinkEmail.Probe2SN;
                    mailEntry.Received = mLinkEmail.Received;
                    mailEntry.Subject = mLinkEmail.Subject;
                    // Only mailEntry is tracked; the incoming mLinkEmail object is never attached
                    // to this context.
                    eFDbContext.SaveChanges();
                }
            }
        }

        /// <summary>
        /// Returns null rather than an empty list when no MLink has the given id; otherwise returns
        /// its emails, newest Received first.
        /// </summary>
        public List<MLinkEmail> GetAllMLinkEmail(MLink mlink)
        {
            using (EFDbContext eFDbContext = new EFDbContext())
            {
                var mLinkEmails = eFDbContext.MLinks.Find(mlink.MLinkId);

                List<MLinkEmail> list = null;
                if (mLinkEmails != null) {
                    // Reload refreshes the found MLink from the database before its emails are
                    // queried.
                    eFDbContext.Entry(mLinkEmails).Reload();
                    list = eFDbContext.MLinkEmails.Where(p => p.MLinkId == mlink.MLinkId).OrderByDescending(p => p.Received).ToList();
                }

                return list;
            }
        }

        /// <summary>
        /// FirstOrDefault gives null when the user has no link; with several links, the first row
        /// the database returns is used.
        /// </summary>
        public CustomerUserRef GetCustomerUserRef(Guid userId)
        {
            CustomerUserRef ret;

            using (EFDbContext eFDbContext = new EFDbContext())
            {
                ret = eFDbContext.CustomerUserRefs.Where(p => p.UserId == userId).FirstOrDefault();
            }

            return ret;
        }

        /// <summary>
        /// customer must not be null, because its CustomerId is read before the query overload is
        /// called.
        /// </summary>
        public List<CustomerUserRef> GetAllCustomerUserRef(Customer customer)
        {
            return GetAllCustomerUserRef(customer.CustomerId);
        }

        public List<CustomerUserRef> GetAllCustomerUserRef(int customerId)
        {
            List<CustomerUserRef> ret;

            using (EFDbContext eFDbContext = new EFDbContext())
            {
                ret = eFDbContext.CustomerUserRefs.Where(p => p.CustomerId == customerId).ToList();
            }

            return ret;
        }

        /// <summary>
        /// First throws InvalidOperationException when no customer has obj.CustomerId. Only a ref
        /// with id 0 is added; for any other id SaveChanges runs with no changes. Every path
        /// returns null.
        /// </summary>
        public string AddCustomerUserRef(CustomerUserRef obj)
        {
            using (EFDbContext eFDbContext = new EFDbContext())
            {
                var cust = eFDbContext.Custumers.Where(p => p.CustomerId == obj.CustomerId).First();
                if (obj.CustomerUserRefId == 0)
                {
                    // Adding through the customer's CustomerUserRefs collection makes EF insert
                    // the ref as a child of that customer on save.
                    cust.CustomerUserRefs.Add(obj);
                }
                eFDbContext.SaveChanges();
                return null;
            }
        }

        /// <summary>
        /// A null obj does nothing; otherwise the row with obj's id is loaded into a new context
        /// and removed there.
        /// </summary>
        public void DelCustomerUserRef(CustomerUserRef obj)
        {
            using (EFDbContext eFDbContext = new EFDbContext())
            {
                if (obj != null)
                {
                    CustomerUserRef o = eFDbContext.CustomerUserRefs.Find(obj.CustomerUserRefId);
                    eFDbContext.CustomerUserRefs.Remove(o);
                    eFDbContext.SaveChanges();
                }
            }
        }

        /// <summary>
        /// Checks Emei in order: null gives the mandatory error, a length other than 15 reports the
        /// actual length, and any character outside '0'..'9' is rejected. Example: a 14-digit value
        /// returns "Error: IMEI number length is: 14, Expected length is: 15". Null means valid.
        /// </summary>
        public string ValidateMlink(MLink mLink)
        {
            if (mLink.Emei != null)
            {
                if (mLink.Emei.Length != 15)
                {
                    return "Error: IMEI number length is: " + mLink.Emei.Length + ", Expected length is: 15";
                }

                foreach (var obj in mLink.Emei.ToCharArray())
                {
                    // The comparison is on char codes, so only the ASCII digits '0' through '9'
                    // pass.
                    if ((obj > '9') || (obj < '0')) 
                    {
                        return "Error: IMEI contains non-digit characters";
                    }
                }

                // Uniqueness is checked only for a new MLink (id 0), so an existing one being
                // saved again does not clash with its own Emei.
                if (mLink.MLinkId == 0)
                {
                    var ret = IsEMeiUnique(mLink);
                    if (ret != null)
                        return ret;
                }
            }
            else
            {
                return "ERROR: IMEI number is mandatory and not defined. Expects a unique 15 digit number";
            }
            return null;
        }

        /// <summary>
        /// A non-null result from GetMLink(obj.Emei) counts as the value being taken. The message
        /// names the owning customer when GetCustomer finds one; otherwise a critical log entry is
        /// written and a generic message is returned. A free value gives null.
        /// </summary>
        private string IsEMeiUnique(MLink obj)
        {
            var internalMlink = GetMLink(obj.Emei);
            if (internalMlink != null)
            {
                string ret = null;
                var cust = GetCustomer(internalMlink.CustomerId);
                if (cust != null)
                {

                    ret = "ERROR: IMEI number must be unique. It is already in use for the Customer: " + cust.Name;
                }
                else
                {
                    var msg = "MLInk defined and found in DB but has no Customer, Should be related to 'Unknown'??, Mlink id = " + internalMlink.MLinkId;

                    MWebLogger.Log(this, DateTime.UtcNow, LogSeverity.Critical, Helper.System, msg);
                    return  "ERROR: IMEI number must be unique and is already in use";
                }
                return ret;
            }

            return null;
        }

        /// <summary>
        /// Forwards to ValidateMlink, so both spellings return the same result.
        /// </summary>
        public string ValidateMLink(MLink obj)
        {
            return ValidateMlink(obj);
        }

        /// <summary>
        /// Same check as IsEMeiUnique, for Ellanex MobileID, but it runs through the unitOfWork
        /// repositories instead of a new EFDbContext.
        /// </summary>
        private string IsEllanexMobileIDUnique(Ellanex obj)
        {
            var ellanex = unitOfWork.EllanexRepository.Get(p => p.MobileID == obj.MobileID);
            if (ellanex != null)
            {
                string ret = null;
                var cust = unitOfWork.CustomerRepository.GetById(ellanex.CustomerId);
                if (cust != null)
                {
                    ret = "ERROR: Mobile ID for EllaNex must be unique. It is already in use for the Customer: " + cust.Name;
                }
                else
                {
                    var msg = "Ellanex defined and found in DB but has no Customer, Should be related to 'Unknown'??, Mobile id = " + ellanex.MobileID;

                    MWebLogger.Log(DateTime.UtcNow, LogSeverity.Critical, Helper.System, msg);
                    return "ERROR: Mobile number must be unique and is already in use";
                }
                return ret;
            }

            return null;
        }

        /// <summary>
        /// An empty string returns true because the loop never runs; it is only called after the
        /// caller has checked for null.
        /// </summary>
        private bool IsDigitsOnly(string str)
        {
            foreach (var item in str)
            {
                if (item < '0' || item > '9')
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Rules in order: MobileID non-null with exactly 15 characters (digits are not checked);
        /// for a new Ellanex (id 0) MobileID unique; both deep sleep periods from 1 to 168
        /// inclusive; SimServiceNumber optional but, if set, exactly 8 digits. Example:
        /// DeepSleepPeriodForOK 0 fails the "at least '1'" rule and 169 fails the "must not exceed
        /// '168'" rule.
        /// </summary>
        public string ValidateEllanex(Ellanex ellanex)
        {
            // Count() here is LINQ over the string's characters and gives the same number as
            // Length.
            if (ellanex.MobileID != null && (ellanex.MobileID.Count() == 15))
            {
                if (ellanex.EllanexId == 0)
                {
                    var ret = IsEllanexMobileIDUnique(ellanex);
                    if (ret != null)
                        return ret;
                }
            }
            else
            {
                return "ERROR: Mobile number is mandatory and shall have a length on exactly 15 Characters";
            }

            // Both periods are checked together, so the message does not say which one is out of
            // range.
            if (ellanex.DeepSleepPeriodForFailure < 1 || ellanex.DeepSleepPeriodForOK < 1)
            {
                return "ERROR: Deep sleep periods must be at least '1'";
            }

            if (ellanex.DeepSleepPeriodForFailure > 168 || ellanex.DeepSleepPeriodForOK > 168)
            {
                return "ERROR: Deep sleep periods must not exceed '168'";
            }

            // A null SIM number skips both checks, while an empty string fails the length check.
            if (ellanex.SimServiceNumber != null )
            {
                if(ellanex.SimServiceNumber.Length != 8)
                {
                    return "ERROR: SIM Service number must be exacly '8' digits";
                }

                if(!IsDigitsOnly(ellanex.SimServiceNumber))
                {
                    return "ERROR: SIM Service number must only contains digits";
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the customer's pipelines in no set order, or an empty list when it has none.
        /// </summary>
        public List<Pipeline> GetAllPipelines(int customerId)
        {
            List<Pipeline> ret;
            using (EFDbContext eFDbContext = new EFDbContext())
            {
                ret = eFDbContext.Pipelines.Where(p => p.CustomerId == customerId).ToList();
            }

            return ret;
        }

        /// <summary>
        /// Only the names are selected, so no Pipeline entities are loaded.
        /// </summary>
        public List<string> GetPipelineNames(int customerId)
        {
            List<string> pipelsNames; 

            using (EFDbContext eFDbContext = new EFDbContext())
            {
                pipelsNames = eFDbContext.Pipelines.Where(p => p.CustomerId == customerId).Select(p =>p.Name).ToList();
            }

            return pipelsNames;
        }

        /// <summary>
        /// Looks up a pipeline by exact name within one customer, returning the first match or
        /// null. A supplied context is used and left open; with null a temporary context is created
        /// and disposed.
        /// </summary>
        public Pipeline GetPipeline(IEFDbContext myEFDbContext, int customerId, string name)
        {
            Pipeline ret;
            if (myEFDbContext == null)
            {
                using (EFDbContext eFDbContext = new EFDbContext())
                {
                    ret = eFDbContext.Pipelines.Where(p => p.Name == name && p.CustomerId == customerId).FirstOrDefault();
                }
            }
            else
            {
                return myEFDbContext.Pipelines.Where(p => p.Name == name && p.CustomerId == customerId).FirstOrDefault();
            }

            return ret;
        }

        /// <summary>
        /// Find first checks the entities the context already tracks and only queries the database
        /// when the key is not among them.
        /// </summary>
        public Pipeline GetPipeline(IEFDbContext eFDbContext, int pipelineId)
        {
            if(eFDbContext != null)
                return eFDbContext.Pipelines.Find(pipelineId); 
            else
            {
                using (EFDbContext context = new EFDbContext())
                {
                    return context.Pipelines.Find(pipelineId);
                }
            }
        }

        /// <summary>
        /// For id 0 the pipeline is added and null is returned, although obj then carries the
        /// generated key after SaveChanges. For any other id the tracked row is updated and
        /// returned, or null comes back when the id is not found.
        /// </summary>
        public Pipeline AddPipeline(Pipeline obj)
        {
            using (EFDbContext eFDbContext = new EFDbContext())
            {
                Pipeline ret = null;
                if (obj.PipelineId == 0)
                {
                    obj =  eFDbContext.Pipelines.Add(obj);
                }
                else
                {
                    var pipelineId = obj.PipelineId;
                    // The caller's object keeps PipelineId 0 after an update; the saved id is held
                    // in pipelineId.
                    obj.PipelineId = 0;

                    ret = eFDbContext.Pipelines.Find(pipelineId);

                    if (ret != null)
                    {
                        ret.CustomerId = obj.CustomerId;
                        ret.Name = obj.Name;
                        ret.MyCpId = obj.MyCpId;
                        ret.PipLength = obj.PipLength;
                        ret.PipDiameter = obj.PipDiameter;
                    }
                }
                // For an id that is not found nothing is tracked as changed, so this save writes
                // nothing.
                eFDbContext.SaveChanges();

                return ret;
            }
        }

        /// <summary>
        /// A null obj does nothing; otherwise the row is found by id in a new context and removed.
        /// </summary>
        public void DelPipeline(Pipeline obj)
        {
            if (obj != null)
            {
                using (EFDbContext eFDbContext = new EFDbContext())
                {
                    Pipeline pip = eFDbContext.Pipelines.Find(obj.PipelineId);
                    eFDbContext.Pipelines.Remove(pip);
                    eFDbContext.SaveChanges();
                }
            }
        }
        /// <summary>
        /// Validate the given Pipeline
        /// </summary>
        /// <param name="pipeline"></param>
        /// <returns>If successfull null is returned. Else a String containing the error message.</returns>
        public string ValidatePipeline(Pipeline pipeline)
        {

            // Pipelines with MyCpId above 0 must have both PipLength and PipDiameter set before
            // the other rules are checked.
            if (pipeline.MyCpId > 0)
            {
                if (!(pipeline.PipLength.HasValue && pipeline.PipDiameter.HasValue))
                {
                    return "Error: Pipeline Length and Surface are mandatory";
                };
            }
            // A CustomerId of 0 is treated as no customer.
            if (pipeline.CustomerId == 0)
            {
                 return "Error: Customer information is mandatory"; 
            }

            // Name rules run in order: null or empty, longer than 70 characters, then already
            // used. Example: a 70-character name passes the length check, while 71 characters fail
            // it.
            if (pipeline.Name != null )
            {
                if(pipeline.Name.Length == 0)
                {
                    return "Error: Pipeline must have a name";
                }

                else if(pipeline.Name.Length > 70)
                {
                    return "Error: The name is too long (Exceed 70 characters)"; 
                }

                else if (GetPipeline(null,pipeline.CustomerId,pipeline.Name) is Pipeline sameName && sameName.PipelineId != pipeline.PipelineId){
                    // Reached when a pipeline of the same customer with this name has a different
                    // id; a pipeline being edited matches itself, while a new one (id 0) clashes
                    // with any stored one.
                    return "Error: Pipeline with that name is already defined";
                }
            }
            else
            {
                return "Error: Pipeline must have a name";
            }


            return null;
        }

        /// <summary>
        /// Same rules as ValidatePipeline: a non-empty name of at most 70 characters, unique per
        /// customer; a zone being edited does not clash with its own name.
        /// </summary>
        public string ValidateZone(Zone zone)
        {
            // A null zone is rejected before any of its fields are read.
            if (zone == null)
            {
                return "Error: Invalid zone";
            }

            if (zone.CustomerId == 0)
            {
                return "Error: Customer information is mandatory";
            }

            if (zone.Name != null)
            {
                if (zone.Name.Length == 0)
                {
                    return "Error: Zone must have a name";
                }

                else if (zone.Name.Length > 70)
                {
                    // Length 70 passes and 71 fails, as for pipelines.
                    return "Error: The zone is too long (Exceed 70 characters)";
                }

                else if (GetZone(null, zone.CustomerId, zone.Name) is Zone sameName && sameName.ZoneId != zone.ZoneId)
                {
                    return "Error: Zone with that name is already defined";
                }
            }
            else
            {
                return "Error: Zone must have a name";
            }


            return null;
        }

        /// <summary>
        /// Returns the tags of one pipeline in no set order.
        /// </summary>
        public List<Tag> GetAllTags(int pipelineId)
        {
            List<Tag> ret;
            using (EFDbContext eFDbContext = new EFDbContext())
            {
                ret = eFDbContext.Tags.Where(t => t.PipelineId == pipelineId).ToList();
            }

            return ret;
        }

        /// <summary>
        /// Several tags in a pipeline can share a name, so all exact matches are returned.
        /// </summary>
        public List<Tag> GetAllTags(int pipelineId, string name)
        {
            List<Tag> ret;
            using (EFDbContext eFDbContext = new EFDbContext())
            {
                ret = eFDbContext.Tags
                    .Where(t => t.PipelineId == pipelineId && t.Name == name)
                    .ToList();
            }

            return ret;
        }

        /// <summary>
        /// Returns the first tag with this name in the pipeline, or null.
        /// </summary>
        public Tag GetTag(string name, int pipelineId)
        {
            Tag ret;
            using (EFDbContext eFDbContext = new EFDbContext())
            {
                ret = eFDbContext.Tags.Where(p => p.Name == name && p.PipelineId == pipelineId).FirstOrDefault();
            }

            return ret;
        } 

        /// <summary>
        /// Finds a tag by customer, pipeline name and tag name. The context is borrowed when
        /// supplied and created otherwise, and only one created here is disposed.
        /// </summary>
        public Tag GetTag(IEFDbContext myEFDbContext, int customerId, string pipelineName, string tagName)
        {
            IEFDbContext eFDbContext = null;
            Tag ret = null;

            if (myEFDbContext == null)
            {
               eFDbContext = new EFDbContext();
            }
            else
            {
                eFDbContext = myEFDbContext;
            }

            // The cross join of Pipelines and Tags, filtered on matching PipelineId, works as an
            // inner join; the query is deferred and runs when the loop enumerates it.
            var query = eFDbContext.Pipelines.SelectMany(pip => eFDbContext.Tags, (pip, tag) => new { pip, tag })
                .Where(t => t.pip.CustomerId == customerId && t.pip.Name == pipelineName && t.tag.Name == tagName && t.tag.PipelineId == t.pip.PipelineId)
                .Select(t => t.tag);

            // The loop takes the first result and stops; with no result, ret stays null.
            foreach (Tag tag in query)
            {
                ret = tag;
                break;
            }
            if (myEFDbContext == null)
            {
                eFDbContext.Dispose();
            }

            return ret;
        }

        /// <summary>
        /// Same lookup as the overload above, always on its own context; returning from inside the
        /// loop still disposes the context through the using block.
        /// </summary>
        public Tag GetTag(int customerId, string PipelineName, string TagName)
        {
            using (EFDbContext eFDbContext = new EFDbContext())
            {
                var query = eFDbContext.Pipelines.SelectMany(pip => eFDbContext.Tags, (pip, tag) => new { pip, tag })
                    .Where(t => t.pip.CustomerId == customerId && t.tag.Name == TagName && t.pip.Name == PipelineName  && t.tag.PipelineId == t.pip.PipelineId)
                    .Select(t => t.tag);

                foreach (Tag tag in query)
                {
                    return tag;
                    
                }
            }

            return null;
        }

        /// <summary>
        /// Retrieve the given Tag
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public Tag GetTag(int id)
        {

            // The cast selects the context overload, because GetTag(string, int) would also accept
            // a bare null with an int.
            return GetTag((IEFDbContext)null, id);
        }


        /// <summary>
        /// When eFDbContext is null, a new context is created and not disposed here, so the
        /// returned tag stays tracked by it.
        /// </summary>
        public Tag GetTag(IEFDbContext eFDbContext, int id)
        {
            if(eFDbContext == null)
                eFDbContext = new EFDbContext();

            Tag ret = eFDbContext.Tags.Find(id);
            Reload(eFDbContext, ret);
            return ret;
        }

        /// <summary>
        /// Inserts a tag with id 0; otherwise copies Name, PipelineId, PositionId, ZoneId and
        /// ChainagePosition onto the stored row. ret is never assigned, so every path returns null,
        /// and an unknown id saves nothing.
        /// </summary>
        public string AddTag(Tag obj)
        {
            using (EFDbContext eFDbContext = new EFDbContext())
            {
                string ret = null;
                if (obj.TagId == 0)
                {
                    eFDbContext.Tags.Add(obj);
                    eFDbContext.SaveChanges();
                }
                else
                {
                    var tagId = obj.TagId;

                    // As in AddPipeline, the caller's object comes back with TagId 0 after an
                    // update.
                    obj.TagId = 0;
                    Tag ta = eFDbContext.Tags.Find(tagId);

                    if (ta != null)
                    {
                        ta.Name = obj.Name;
                        ta.PipelineId = obj.PipelineId;
                        ta.PositionId = obj.PositionId;
                        ta.ZoneId = obj.ZoneId;
                        ta.ChainagePosition = obj.ChainagePosition;

                        eFDbContext.SaveChanges();

                        return ret;
                    }


                }

                return ret;
            }
        }


        /// <summary>
        /// Returns the probes of one tag in no set order.
        /// </summary>
        public List<Probe> GetAllProbes(int tagId)
        {
            List<Probe> ret;
            using (EFDbContext eFDbContext = new EFDbContext())
            {
                ret = eFDbContext.Probes.Where(p => p.TagId == tagId).ToList();
            }

            return ret;
        }


        /// <summary>
        /// The query runs synchronously; Task.FromResult wraps the finished list, so the await
        /// completes at once. myCustomer must not be null.
        /// </summary>
        public async Task<List<Probe>> GetAllProbesAsync(Customer myCustomer)
        {
            List<Probe> ret;
            using (EFDbContext eFDbContext = new EFDbContext())
            {
                // Probes are filtered through their Tag and its Pipeline to the customer.
                ret = await Task.FromResult(eFDbContext.Probes.Where(p => p.Tag.Pipeline.CustomerId == myCustomer.CustomerId).ToList());

            }
            return ret;
        }

        /// <summary>
        /// Returns null when no probe has the id; Reload is called only for a probe that was found.
        /// </summary>
        public Probe GetProbe(int id)
        {
            Probe ret;
            using (EFDbContext eFDbContext = new EFDbContext())
            {
                ret = eFDbContext.Probes.Where(p => p.ProbeId == id).FirstOrDefault();
                if(ret != null)
                {
                    Reload(eFDbContext, ret);

                }
            }
            return ret;
        }

        /// <summary>
        /// One row per probe in each tag of the customer's pipelines, and one row without a sensor
        /// (SensorId 0) for a tag that holds no probe; ordered by pipeline, tag and serial number.
        /// PipelineTagId is the tag's id, the position is the tag's, and ShowUntag is set for a
        /// probe that sits in a real tag rather than in the not-defined tag. A null customer gives
        /// null.
        /// </summary>
        public List<global::DatabaseLibrary.DataClasses.PipelineTagDataClass> GetAllPipelineTagDataClass(Customer customer)
        {
            if (customer == null)
            {
                return null;
            }

            var ret = new List<global::DatabaseLibrary.DataClasses.PipelineTagDataClass>();
            using (EFDbContext eFDbContext = new EFDbContext())
            {
                // ToList runs the join now, so the per-tag loop below works on an in-memory list
                // sorted by pipeline name, then tag name.
                var pipelineTags = eFDbContext.Pipelines.SelectMany(pip => eFDbContext.Tags, (pip, tag) => new { pip, tag })
                    .Where(t => t.pip.CustomerId == customer.CustomerId && t.tag.PipelineId == t.pip.PipelineId)
                    .OrderBy(t => t.pip.Name)
                    .ThenBy(t => t.tag.Name)
                    .ToList();
                // Zones and probes are loaded once for the whole customer and matched to each tag
                // in memory; only the position is still looked up per tag with Find.
                List<Zone> zones = eFDbContext.Zones.Where(z => z.CustomerId == customer.CustomerId).ToList();
                List<Probe> probes = eFDbContext.Probes.Where(p => p.Tag.Pipeline.CustomerId == customer.CustomerId).OrderBy(p => p.SerialNo).ToList();

                foreach (var pipelineTag in pipelineTags)
                {
                    Tag tag = pipelineTag.tag;
                    Position position = tag.PositionId == null ? null : eFDbContext.Positions.Find(tag.PositionId.Value);
                    Zone zone = zones.Where(z => z.ZoneId == tag.ZoneId).FirstOrDefault();
                    // The not-defined tag is the one whose pipeline and tag are both named
                    // Helper.DeFaultPipelineTag.
                    bool isNotDefTag = pipelineTag.pip.Name == Helper.DeFaultPipelineTag && tag.Name == Helper.DeFaultPipelineTag;

                    // Probes keep the SerialNo order they were loaded in, which gives the
                    // serial-number order within each tag.
                    List<Probe> probesInTag = probes.Where(p => p.TagId == tag.TagId).ToList();
                    // A null placeholder makes the inner loop run once, and each probe field then
                    // falls back to 0 or null.
                    if (probesInTag.Count == 0)
                    {
                        // A tag without a probe still gets its row.
                        probesInTag.Add(null);
                    }

                    foreach (Probe probe in probesInTag)
                    {
                        ret.Add(new global::DatabaseLibrary.DataClasses.PipelineTagDataClass()
                        {
                            // Example: a tag holding two probes gives two rows with the same tag,
                            // zone and position fields and different SensorId, SensorSN and
                            // comment values. ShowUntag is false both for placeholder rows and for
                            // rows in the not-defined tag.
                            PipelineTagId = tag.TagId,
                            PipelineId = pipelineTag.pip.PipelineId,
                            PipeLine = pipelineTag.pip.Name,
                            TagId = tag.TagId,
                            Tag = tag.Name,
                            ZoneId = zone != null ? zone.ZoneId : 0,
                            Zone = zone != null ? zone.Name : null,
                            ChainagePosition = tag.ChainagePosition,
                            Latitude1 = position != null ? (double?)position.Latitude : null,
                            Longitude1 = position != null ? (double?)position.Longitude : null,
                            SensorId = probe != null ? probe.ProbeId : 0,
                            SensorSN = probe != null ? probe.SerialNo : null,
                            SensorTagComment = probe != null ? probe.SensorTagComment : null,
                            ShowUntag = probe != null && !isNotDefTag,
                            MySensortype = global::ModelLibrary.Interfaces.Sensortype.Probe,
                            SensortypeAsString = global::ModelLibrary.Interfaces.Sensortype.Probe.ToString()
                        });
                    }
                }
            }
            // A customer with no tags gives an empty list, not null.
            return ret;
        }
    }
}
