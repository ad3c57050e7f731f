/*
 * Declares the application's main data access contract. It adds, fetches, validates and deletes
 * customers, pipelines, tags, probes, calculated probe data, time plots, positions, MLinks,
 * Ellanex status, FTP services, EWS settings, web logs, activity records and zones, and it offers
 * asynchronous counters over raw data uploads. Overloads that take an IEFDbContext let the caller
 * pick the context the query uses. This matters in EF6 because an entity tracked by one context
 * cannot be attached to another, so a result meant for later edits should come from the context
 * that will save it.
 */
using ModelLibrary.ConfigurationModule.ConnectionConfig;
using ModelLibrary.PostOfficeModel;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Utilities;
using ModelLibrary.Interfaces;
using ModelLibrary.DataClasses;
using ModelLibrary.Helpers;

namespace DatabaseLibrary.ModelLibrary.Interfaces
{
    using Models = global::ModelLibrary.Models;

    /// <summary>
    /// Entity types are written Models.X through the alias declared just inside the namespace. The
    /// alias uses global:: so that ModelLibrary does not resolve to DatabaseLibrary.ModelLibrary.
    /// </summary>
    public interface IRepository
    {
        bool IsUnitTestRunning { get;  }
        int AddMWebLog(Models.MWebLog obj);
        Models.Pipeline GetPipeline(IEFDbContext myEFDbContext, int customerId, string name);
        Models.Pipeline GetPipeline(IEFDbContext eFDbContext, int pipelineId);
        Models.Pipeline AddPipeline(Models.Pipeline obj);
        string AddTag(Models.Tag obj);
        void AddProbeToTag(Models.Tag tag, Models.Probe probe);
        Models.Probe GetProbeFromNotDefList(int CustomerId, string selectedProbe);
        /// <summary>
        /// The GetTag overloads are chosen by argument types alone. (int, string, string) takes a
        /// customer id, pipeline name and tag name, and the IEFDbContext forms take the same names
        /// or an id within a given context. (string, int) takes a tag name and pipeline id, and
        /// (int) takes an id.
        /// </summary>
        Models.Tag GetTag(int customerId, string PipelineName, string TagName);
        Models.Tag GetTag(IEFDbContext eFDbContext, int id);
        Models.Tag GetTag(IEFDbContext myEFDbContext, int customerId, string pipelineName, string tagName);
        Models.Tag GetTag(string name, int pipelineId);
        Models.Tag GetTag(int id);
        void RemoveProbeFromTag(Models.Tag tag, Models.Probe probe);
        string AddCustomer(Models.Customer obj);
        /// <summary>
        /// Three overloads keyed by int id, string name or Guid user id. A Guid argument always
        /// selects the user-based overload, the same key GetCustomerUserRef takes.
        /// </summary>
        Models.Customer GetCustomer(int id);
        Models.Customer GetCustomer(string name);
        Models.Customer GetCustomer(Guid userId);
        List<Models.Customer> GetAllCustomers();
        int GetCustomerId(string name);
        void DelCustomer(IMsgBrokerStoredConfig msgBrokerStoredConfig, Models.Customer customer);
        List<Models.CustomerUserRef> GetAllCustomerUserRef(Models.Customer customer);
        void DelCustomerUserRef(Models.CustomerUserRef obj);
        Models.CustomerUserRef GetCustomerUserRef(Guid userId);
        void AddCalculatedDataForProbe(Models.CalculatedDataForProbe cal);
        /// <summary>
        /// Probe lookups by serial number accept either a customer id or a Customer object, both
        /// within a caller-supplied context, while GetProbe(int) takes no context.
        /// </summary>
        Models.Probe GetProbe(IEFDbContext eFDbContext, int customerId, string serialNumber);
        Models.Probe GetProbe(IEFDbContext eFDbContext, Models.Customer customer, string serialNumber);
        Models.Probe GetProbe(int id);
        Models.ProbeLogLine GetProbeLogLine(int id);
        void DelProbeLogLine(Models.ProbeLogLine obj);
        List<Models.Probe> GetAllProbes(Models.Customer myCustomer);
        Models.CalculatedDataForProbe GetCalculatedDataForProbe(int id);
        /// <summary>
        /// C# requires the implementation to assign every out parameter before returning, but these
        /// reference values may still be null, so check each one. This form gives cAlarm, cSetAlarm
        /// and c0. The longer overload adds c7, c30, cAll and an ISensorAlarm.
        /// </summary>
        void GetCalculatedDataForProbe(Models.Probe probe, out Models.CalculatedDataForProbe cAlarm, out Models.CalculatedDataForProbe cSetAlarm, out Models.CalculatedDataForProbe c0);
        void GetCalculatedDataForProbe(Models.Probe probe, out Models.CalculatedDataForProbe c0, out Models.CalculatedDataForProbe c7, out Models.CalculatedDataForProbe c30, out Models.CalculatedDataForProbe cAll, out Models.CalculatedDataForProbe cAlarm, out Models.CalculatedDataForProbe cSetAlarm, out global::ModelLibrary.Interfaces.ISensorAlarm probeAlarm);
        List<Models.Probe> GetAllProbesFromNotDefTag(Models.Customer myCustomer);
        List<Models.TimePlot> GetAllTimePlotsForProbe(int probeId);
        List<global::ModelLibrary.SensorTagAndCertificate.ProbeAndCertificate> GetAllProbeAndCertificates(Models.Customer myCustomer);
        int AddRawDataUpload(Models.RawDataUpload mul, bool createStatistic);
        void AddTimePlot(Models.TimePlot tp);
        void DelTimePlot(int TimePlotId);
        Models.TimePlot GetTimePlot(int timePlotId);
        Models.Position AddPosition(Models.Position obj);
        Models.Position GetPosition(int id);
        /// <summary>
        /// Overloaded on the key type: an int selects the lookup by id, and a string selects the
        /// lookup by IMEI.
        /// </summary>
        Models.MLink GetMLink(int id);
        Models.MLink GetMLink(string imei);
        void DelMLink(Models.MLink obj);
        string ValidateMLink(Models.MLink obj);
        /// <summary>
        /// Each counter returns a Task&lt;int&gt; to await. If an implementation runs them on one
        /// shared EF6 context, await them one after another, since EF6 rejects a second
        /// asynchronous operation on a context while one is still running.
        /// </summary>
        Task<int> GetNbOfUploadsNotProcessed();
        Task<int> GetNbOfManualAcdUploads();
        Task<int> GetNbOfManualMldUploads();
        Task<int> GetNbOfVolDataEntered();
        Task<int> GetNbOfVollogManualUploads();
        Task<int> GetNbOfBinaryFiles();
        Task<int> GetNbOfCsvFiles();
        Task<int> GetNbOf3GEllanexFiles();
        Task<int> GetNbOfMasterlinkFiles();
        Task<int> GetNbOfDelLoggerLines();
        Task<int> GetNbOfManualAceUploadsOrManualEntered();
        Task<int> GetNbOfRecalcOfLoggerlines();
        Task<int> GetNbOfFilesThatCannotBeProcessed();
        Task<int> GetNbOfFilesAllreadyProcessed();
        Task<int> GetNbOfBase64Files();
        Task<int> GetNbPrbCalFiles();
        void MarkRawDataUploadAsBeingProcessed(Models.RawDataUpload mul);
        /// <summary>
        /// Returns the newest stored Ellanex status time before the given time, or null if there is
        /// none.
        /// </summary>
        Nullable<DateTime> GetEllanexStatus_LatestTimeStamp(DateTime fromBeforeTimeStamp);
        /// <summary>
        /// Like the overload above, but with a customer id. The result is nullable, so check
        /// HasValue before use.
        /// </summary>
        Nullable<DateTime> GetEllanexStatus_LatestTimeStamp(int customerId, DateTime fromBeforeTimeStamp);
        string ValidateEllanex(Models.Ellanex obj);
        void DelAllMWebLogsOlderThan(int days, int? maxSize);
        void AddEllanexsStatusCustomers(List<Models.EllanexsStatusCustomer> svm);
        List<Models.FtpService> GetAllFtpServices();
        Models.FtpService AddFtpService(Models.FtpService ftpService);
        /// <summary>
        /// Besides the list, reports through ChoosentimeStamp the timestamp that was picked. As a
        /// DateTime out parameter it is always assigned, so it cannot signal absence by null.
        /// </summary>
        List<Models.EllanexsStatusCustomer> GetLatestStoredEllanexStatusForAllCustomers(DateTime fromBeforeTimeStamp, out DateTime ChoosentimeStamp, Models.ModemTypeInstatus modemTypeInstatus);
        Models.EwsSetting GetEwsSettingInstance();
        Models.EwsSetting GetEwsSetting();
        /// <summary>
        /// Dispose is declared directly rather than by extending IDisposable, so a variable typed
        /// IRepository cannot appear in a using statement. Callers must call Dispose themselves, in
        /// a finally block where the work can throw.
        /// </summary>
        void Dispose();

        /// <summary>
        /// Adds a EWS setting to the database
        /// </summary>
        string AddEwsSetting(Models.EwsSetting obj);

        /// <summary>
        /// Adds a MLink to the database
        /// </summary>
        string AddMLink(Models.MLink obj);
        /// <summary>
        /// adds a database that stores information of who we are going to send information about a new incoming EMail
        /// </summary>
        void SaveEmailForMLink(Models.MLinkEmail mLinkEmail, Models.MLink mlink);
        /// <summary>
        /// Adds a RawHandlingResult Object to the database
        /// </summary>
        /// <returns>returns the added raw handling result as an object</returns>
        Models.RawHandlingResult AddRawHandlingResult(Models.RawHandlingResult rawHandlingResult);
        /// <summary>
        /// Deltes a position with a specific id
        /// </summary>
        void DelPosition(int positionId);
        /// <summary>
        /// Add a sendable email
        /// </summary>
        void AddEmailContent(Models.EmailContent emailContent);
        /// <summary>
        /// Returns a list of objects with the latest result
        /// </summary>
        List<Models.MWebLog> GetAllMWebLogDescending(bool caseSensitive, DateTime start, DateTime end, string strToSearchFor);
        /// <summary>
        /// Returns a list of objects with the latest result
        /// </summary>
        List<Models.MWebLog> GetAllMWebLogSystemErrorsDescending(bool caseSensitive, DateTime start, DateTime end, string strToSearchFor, bool showSystemErrors, bool showCustomerErrors,
            bool showSatSystemErrors, bool showSatInfoMessages, bool showSocketInfoMessages, bool showSocketSystemErrors, bool showDebugInfo, bool showUserActivity);
        /// <summary>
        /// based on  the incoming customer, get a list
        /// </summary>
        List<global::DatabaseLibrary.DataClasses.PipelineTagDataClass> GetAllPipelineTagDataClass(Models.Customer customer);

        string AddActivityRecord(Models.ActivityRecord activityRecord);

        bool HasEmailMLinkBeenReceivedBefore(int mLinkId, DateTime emailTimeStampUtc);
        /// <summary>
        /// Zone lookups by id, or by customer id and name, run in a caller-supplied context, while
        /// GetAllZones takes only a customer id.
        /// </summary>
        Models.Zone GetZone(IEFDbContext eFDbContext, int zoneId);
        Models.Zone GetZone(IEFDbContext myEFDbContext, int customerId, string name);
        List<Models.Zone> GetAllZones(int customerId);

         
    }    
}
