/*
 * Declares the database context contract the data layer works against. It has one EF6 DbSet
 * property per stored entity type, generic set access, reload and modified marking for single
 * entities, the underlying Database and DbContextConfiguration, a pair of calls that turn
 * automatic change detection off and on, and synchronous and asynchronous save. Repositories and
 * services get an IEFDbContext, query and change entities through its sets, and then call
 * SaveChanges or SaveChangesAsync to write the pending work. Callers see only this interface, so
 * any class that implements it can stand in for the concrete context.
 */
namespace DatabaseLibrary.ModelLibrary.Interfaces
{
    using System;
    using System.Data.Entity;
    using System.Data.Entity.Infrastructure;
    
    using global::ModelLibrary.Models;

    /// <summary>
    /// Extends IDisposable because an EF6 context holds a database connection and a cache of
    /// tracked entities. The owner should dispose it, usually in a using block. Entities loaded
    /// through it should not later be saved through a different context.
    /// </summary>
    public interface IEFDbContext : IDisposable
    {
        /// <summary>
        /// Each property is an EF6 DbSet. LINQ against it is translated to a database query.
        /// Entities added to or removed from it are only tracked in memory until SaveChanges or
        /// SaveChangesAsync runs.
        /// </summary>
        System.Data.Entity.DbSet<Customer> Custumers { get; set; }
        System.Data.Entity.DbSet<CustomerUserRef> CustomerUserRefs { get; set; }
        System.Data.Entity.DbSet<MLink> MLinks { get; set; }
        System.Data.Entity.DbSet<MWebLog> MWebLogs { get; set; }
        System.Data.Entity.DbSet<LogSetting> LogSettings { get; set; }
        System.Data.Entity.DbSet<EwsSetting> EwsSettings { get; set; }
        System.Data.Entity.DbSet<MLinkEmail> MLinkEmails { get; set; }
        System.Data.Entity.DbSet<Pipeline> Pipelines { get; set; }
        System.Data.Entity.DbSet<Position> Positions { get; set; }
        System.Data.Entity.DbSet<Probe> Probes { get; set; }
        System.Data.Entity.DbSet<ProbeDataLog> ProbeDataLogs { get; set; }
        System.Data.Entity.DbSet<Tag> Tags { get; set; }
        System.Data.Entity.DbSet<ProbeLogLine> ProbeLogLines { get; set; }
        System.Data.Entity.DbSet<Ellanex> Ellanexs { get; set; }
        System.Data.Entity.DbSet<RawDataUpload> RawDataUploads { get; set; }
        System.Data.Entity.DbSet<TimePlot> TimePlots { get; set; }
        System.Data.Entity.DbSet<CalculatedDataForProbe> CalculatedDataForProbes { get; set; }
        System.Data.Entity.DbSet<AdminEmail> AdminEmails { get; set; }
        System.Data.Entity.DbSet<EmailContent> EmailContents { get; set; }
        System.Data.Entity.DbSet<ActivityRecord> ActivityRecords { get; set; }
        System.Data.Entity.DbSet<LuaUpdate> LuaUpdates { get; set; }
        System.Data.Entity.DbSet<LogonEvent> LogonEvents { get; set; }
        System.Data.Entity.DbSet<FtpService> FtpServices { get; set; }
        System.Data.Entity.DbSet<EllanexsStatusCustomer> EllanexsStatusCustomers { get; set; }
        System.Data.Entity.DbSet<RawHandlingResult> RawHandlingResults { get; set; }
        System.Data.Entity.DbSet<ProbeAlarm> ProbeAlarms { get; set; }
        System.Data.Entity.DbSet<AdminEmailSetting> AdminEmailSettings { get; set; }
        System.Data.Entity.DbSet<SystemSetting> SystemSettings { get; set; }
        System.Data.Entity.DbSet<SatelliteState> SatelliteStates { get; set; }
        System.Data.Entity.DbSet<Icl> Icls { get; set; }
        System.Data.Entity.DbSet<Masterlink> Masterlinks { get; set; }
        System.Data.Entity.DbSet<MasterlinkSessionLog> MasterlinkSessionLogs { get; set; }
        System.Data.Entity.DbSet<MasterlinkFtpSrv> MasterlinkFtpSrvs { get; set; }
        System.Data.Entity.DbSet<MasterlinkSocket> MasterlinkSockets { get; set; }
        System.Data.Entity.DbSet<MasterlinkHist> MasterlinkHists { get; set; }
        System.Data.Entity.DbSet<VoltLogline> VoltLoglines { get; set; }
        System.Data.Entity.DbSet<VoltageLogger> VoltageLoggers { get; set; }
        System.Data.Entity.DbSet<IclModule> IclModules { get; set; }
        System.Data.Entity.DbSet<VoltageSensorTag> VoltageSensorTags { get; set; }
        System.Data.Entity.DbSet<TimePlotForVoltageLogger> TimePlotForVoltageLoggers { get; set; }
        System.Data.Entity.DbSet<CalculatedDataForVoltSensorTag> CalculatedDataForVoltSensorTags { get; set; }
        System.Data.Entity.DbSet<VoltageSensorTagAlarm> VoltageSensorTagAlarms { get; set; }
        System.Data.Entity.DbSet<AcmSensorTag> AcmSensorTags { get; set; }
        System.Data.Entity.DbSet<AcmLogline> AcmLoglines { get; set; }
        /// <summary>
        /// Fully qualified because this entity type lives in ModelLibrary.DataClasses, not in the
        /// ModelLibrary.Models namespace imported above. The global:: prefix is needed because,
        /// inside DatabaseLibrary.ModelLibrary, an unqualified ModelLibrary would resolve to the
        /// enclosing namespace first.
        /// </summary>
        System.Data.Entity.DbSet<global::ModelLibrary.DataClasses.CalculatedDataForAcmSensorTag> CalculatedDataForAcmSensorTags { get; set; }
        System.Data.Entity.DbSet<AcmSensorTagAlarm> AcmSensorTagAlarms { get; set; }
        System.Data.Entity.DbSet<NwkUpdate> NwkUpdates { get; set; }
        System.Data.Entity.DbSet<TestPost> TestPosts { get; set; }
        System.Data.Entity.DbSet<ManMeasurement> ManMeasurements { get; set; }
        System.Data.Entity.DbSet<History> Historys { get; set; }
        System.Data.Entity.DbSet<Statistic> Statistics { get; set; }
        System.Data.Entity.DbSet<ProbeCertificate> ProbeCertificates { get; set; }
        System.Data.Entity.DbSet<LcsSensorTag> LcsSensorTags { get; set; }
        System.Data.Entity.DbSet<LcsCertificate> LcsCertificates { get; set; }
        System.Data.Entity.DbSet<CalculatedDataForLcsSensorTag> CalculatedDataForLcsSensorTags { get; set; }
        System.Data.Entity.DbSet<LcsSensorTagAlarm> LcsSensorTagAlarms { get; set; }
        System.Data.Entity.DbSet<LcsLogline> LcsLoglines { get; set; }
        System.Data.Entity.DbSet<TimePlotForLcs> TimePlotForLcss { get; set; }
        System.Data.Entity.DbSet<SpecificResitivity> SpecificResitivities { get; set; }
        System.Data.Entity.DbSet<HeavyTrace> HeavyTraces { get; set; }
        System.Data.Entity.DbSet<TrSensorTag> TrSensorTags { get; set; }
        System.Data.Entity.DbSet<TrCertificate> TrCertificates { get; set; }
        System.Data.Entity.DbSet<CalculatedDataForTrSensorTag> CalculatedDataForTrSensorTags { get; set; }
        System.Data.Entity.DbSet<TrSensorTagAlarm> TrSensorTagAlarms { get; set; }
        System.Data.Entity.DbSet<TrLogline> TrLoglines { get; set; }
        System.Data.Entity.DbSet<TimePlotForTr> TimePlotForTrs { get; set; }
        System.Data.Entity.DbSet<IjSensorTag> IjSensorTags { get; set; }
        System.Data.Entity.DbSet<CalculatedDataForIjSensorTag> CalculatedDataForIjSensorTags { get; set; }
        System.Data.Entity.DbSet<IjLogline> IjLoglines { get; set; }
        System.Data.Entity.DbSet<IjSensorTagAlarm> IjSensorTagAlarms { get; set; }
        System.Data.Entity.DbSet<TimePlotForIj> TimePlotForIjs { get; set; }
        System.Data.Entity.DbSet<GaSensorTag> GaSensorTags { get; set; }
        System.Data.Entity.DbSet<CalculatedDataForGaSensorTag> CalculatedDataForGaSensorTags { get; set; }
        System.Data.Entity.DbSet<GaCertificate> GaCertificates { get; set; }
        System.Data.Entity.DbSet<GaSensorTagAlarm> GaSensorTagAlarms { get; set; }
        System.Data.Entity.DbSet<GaLogline> GaLoglines { get; set; }
        System.Data.Entity.DbSet<TimePlotForGa> TimePlotForGas { get; set; }
        System.Data.Entity.DbSet<TrMonitorModule> TrMonitorModules { get; set; }
        System.Data.Entity.DbSet<TcSensorTag> TcSensorTags { get; set; }
        System.Data.Entity.DbSet<TcLogline> TcLoglines { get; set; }
        System.Data.Entity.DbSet<CaSensorTag> CaSensorTags { get; set; }
        System.Data.Entity.DbSet<CalculatedDataForCaSensorTag> CalculatedDataForCaSensorTags { get; set; }
        System.Data.Entity.DbSet<CaLogline> CaLoglines { get; set; }
        System.Data.Entity.DbSet<CaSensorTagAlarm> CaSensorTagAlarms { get; set; }
        System.Data.Entity.DbSet<TimePlotForCa> TimePlotForCas { get; set; }
        System.Data.Entity.DbSet<ScSensorTag> ScSensorTags { get; set; }
        System.Data.Entity.DbSet<ReSensorTag> ReSensorTags { get; set; }
        System.Data.Entity.DbSet<ReLogline> ReLoglines { get; set; }
        System.Data.Entity.DbSet<ScLogline> ScLoglines { get; set; }
        System.Data.Entity.DbSet<ErSensorTag> ErSensorTags { get; set; }
        System.Data.Entity.DbSet<ErLogline> ErLoglines { get; set; }
        System.Data.Entity.DbSet<License> Licenses { get; set; }
        System.Data.Entity.DbSet<Client> Clients { get; set; }
        System.Data.Entity.DbSet<RefreshToken> RefreshTokens { get; set; }
        System.Data.Entity.DbSet<UserSetting> UserSettings { get; set; }
        System.Data.Entity.DbSet<DocumentForDownload> DocumentForDownloads { get; set; }
        System.Data.Entity.DbSet<IridiumSatellite> IridiumSatellites { get; set; }
        System.Data.Entity.DbSet<AlarmEmail> AlarmEmails { get; set; }
        /// <summary>
        /// Also qualified with global::, here because SubscriptionCategory sits directly in the
        /// ModelLibrary namespace rather than in Models.
        /// </summary>
        System.Data.Entity.DbSet<global::ModelLibrary.SubscriptionCategory> SubscriptionCategories { get; set; }
        System.Data.Entity.DbSet<EthernetCableCom> EthernetCableComs { get; set; }
        System.Data.Entity.DbSet<CurrentStatusSocketSrv> CurrentStatusSocketSrvs { get; set; }
        /// <summary>
        /// Campaign and CampaignMasterlink are reached under these singular property names, unlike
        /// the plural names of the other sets.
        /// </summary>
        System.Data.Entity.DbSet<Campaign> Campaign { get; set; }
        System.Data.Entity.DbSet<CampaignMasterlink> CampaignMasterlink { get; set; }
        System.Data.Entity.DbSet<InstantLogLine> InstantLogLines { get; set; }
        System.Data.Entity.DbSet<PacketsForFwUpdate> PacketsForFwUpdates { get; set; }
        System.Data.Entity.DbSet<ApplicationVer> ApplicationVers { get; set; }
        System.Data.Entity.DbSet<PathInformation> PathInformations { get; set; }
        System.Data.Entity.DbSet<DfuUpdateGeneral> DfuUpdateGenerals { get; set; }
        System.Data.Entity.DbSet<Zone> Zones { get; set; }
        System.Data.Entity.DbSet<StatusDfuUpdate> StatusDfuUpdates { get; set; }
        System.Data.Entity.DbSet<MasterlinkAlarm> MasterlinkAlarms { get; set; }
        System.Data.Entity.DbSet<BillEvent> BillEvents { get; set; }
        System.Data.Entity.DbSet<CustPeriodBill> CustPeriodBills { get; set; }
        System.Data.Entity.DbSet<BillSupervising> BillSupervisings { get; set; }
        System.Data.Entity.DbSet<StatusHistForMasterlink> StatusHistForMasterlinks { get; set; }
        System.Data.Entity.DbSet<MasterlinkStatusMessage> MasterlinkStatusMessages { get; set; }
        System.Data.Entity.DbSet<MasterlinkFailing> MasterlinkFailings { get; set; }
        System.Data.Entity.DbSet<HmcSurveyTest> HmcSurveyTests { get; set; }
        System.Data.Entity.DbSet<FailingMLStat> FailingMLStats { get; set; }
        System.Data.Entity.DbSet<HistoryLatestEvent> HistoryLatestEvents { get; set; }
        System.Data.Entity.DbSet<ReceivedPwrIsoValue> ReceivedPwrIsoValues { get; set; }
        System.Data.Entity.DbSet<TrmStatusAndSetting> TrmStatusAndSettings { get; set; }
        System.Data.Entity.DbSet<MatSpec> MatSpecs { get; set; }
    
        /// <summary>
        /// Reload and Modified take the entity as object rather than as a type parameter, so one
        /// method serves every entity type listed above. The entity passed should be one this
        /// context tracks, since EF6 change tracking is kept per context.
        /// </summary>
        void Reload(object entity);

        void Modified(object entity);

        /// <summary>
        /// Generic route to a set when the entity type is only known as a type parameter, as in a
        /// repository over T. The class constraint matches EF6's DbContext.Set&lt;TEntity&gt;. It
        /// reaches the same entity types as the named properties without naming them.
        /// </summary>
        DbSet<TEntity> Set<TEntity>() where TEntity : class;

        /// <summary>
        /// Exposes the EF6 Database object, which carries the connection, raw SQL execution and
        /// explicit transactions, for work the entity sets cannot express.
        /// </summary>
        Database ObjDatabase { get; }

        /// <summary>
        /// EF6's DbContextConfiguration holds per-context switches such as
        /// AutoDetectChangesEnabled, LazyLoadingEnabled, ProxyCreationEnabled and
        /// ValidateOnSaveEnabled. Changes made through it apply to this context instance only.
        /// </summary>
        DbContextConfiguration Configuration { get; }
        /// <summary>
        /// These come as a pair. Code that disables automatic detection should enable it again
        /// afterwards, in a finally block when the work in between can throw, so that later users
        /// of the same context get edits detected.
        /// </summary>
        void DisableAutoDetect();
        void EnableAutoDetect();
        /// <summary>
        /// On an EF6 context, both save methods write all pending tracked changes and return the
        /// number of state entries written, which is 0 when nothing is pending. Do not start
        /// another operation on the same context before the async save completes, because EF6 does
        /// not allow overlapping operations on one context.
        /// </summary>
        System.Threading.Tasks.Task<int> SaveChangesAsync();
        int SaveChanges();

    }
}
