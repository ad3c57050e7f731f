/*
 * Sets up an Entity Framework 6 Code First context with one DbSet per mapped entity type, which
 * together define the database model, and small helpers for entry state and change detection. The
 * constructor keeps the context's Database in ObjDatabase and gives every command issued through
 * this context a 60 second timeout. OnModelCreating makes three navigations optional on top of the
 * default conventions. The explicit IEFDbContext.Configuration hands out the same configuration
 * object that DisableAutoDetect and EnableAutoDetect switch. Because auto detection stays off
 * until it is turned back on, callers that disable it should flag updated entities with Modified
 * or turn detection back on before saving.
 */
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using ModelLibrary;
using ModelLibrary.Models;
using ModelLibrary.DataClasses;
using DatabaseLibrary.ModelLibrary.Interfaces;
using System.Data.Entity.ModelConfiguration.Conventions;

namespace DatabaseLibrary.Repositories
{
    /// <summary>
    /// Each instance tracks its own loaded entities, so entities from one instance must not be
    /// passed to Modified or Reload on another.
    /// </summary>
    public class EFDbContext : DbContext, IEFDbContext
    {
        /// <summary>
        /// Holds the same Database object as the inherited Database property once the constructor
        /// has run. The setter is public, so code holding the property can replace the reference.
        /// </summary>
        public Database ObjDatabase
        {
            get;set;
        }

        /// <summary>
        /// The timeout is set through the underlying ObjectContext and is in seconds. It covers
        /// queries and SaveChanges run by this instance, so a statement running longer than 60
        /// seconds fails with a timeout exception.
        /// </summary>
        public EFDbContext()
        {
            ObjDatabase = Database;
            ((System.Data.Entity.Infrastructure.IObjectContextAdapter) this).ObjectContext.CommandTimeout = 60;
        }

        /// <summary>
        /// Every public DbSet property registers its entity type with the model, so adding or
        /// removing one here changes the mapped schema. Each property name is only the accessor
        /// callers use.
        /// </summary>
        public DbSet<Customer> Custumers { get; set; }
        public DbSet<CustomerUserRef> CustomerUserRefs { get; set; }

        public DbSet<MLink> MLinks { get; set; }
        public DbSet<MWebLog> MWebLogs { get; set; }
        public DbSet<LogSetting> LogSettings { get; set; }
        public DbSet<EwsSetting> EwsSettings { get; set; }
        public DbSet<MLinkEmail> MLinkEmails { get; set; }


        public DbSet<Pipeline> Pipelines { get; set; }

        public DbSet<Position> Positions { get; set; }

        public DbSet<Probe> Probes { get; set; }
        public DbSet<ProbeDataLog> ProbeDataLogs { get; set; }

        public DbSet<Tag> Tags { get; set; }

        public DbSet<ProbeLogLine> ProbeLogLines { get; set; }
        /// <summary>
        /// OnModelCreating configures Ellanex's Icl navigation as optional.
        /// </summary>
        public DbSet<Ellanex> Ellanexs { get; set; }
        public DbSet<RawDataUpload> RawDataUploads { get; set; }


        /// <summary>
        /// TimePlot's KeyDataView navigation is configured as optional in OnModelCreating, so a
        /// TimePlot row can exist without a KeyDataView.
        /// </summary>
        public DbSet<TimePlot> TimePlots { get; set; }

        public DbSet<CalculatedDataForProbe> CalculatedDataForProbes { get; set; }

        public DbSet<AdminEmail> AdminEmails { get; set; }
        public DbSet<EmailContent> EmailContents { get; set; }
        public DbSet<ActivityRecord> ActivityRecords { get; set; }
        public DbSet<LuaUpdate> LuaUpdates { get; set; }
        public DbSet<LogonEvent> LogonEvents { get; set; }
        public DbSet<FtpService> FtpServices { get; set; }
        public DbSet<EllanexsStatusCustomer> EllanexsStatusCustomers { get; set; }
        public DbSet<RawHandlingResult> RawHandlingResults { get; set; }
        public DbSet<ProbeAlarm> ProbeAlarms { get; set; }


        public DbSet<AdminEmailSetting> AdminEmailSettings { get; set; }

        public DbSet<SystemSetting> SystemSettings { get; set; }

        public DbSet<SatelliteState> SatelliteStates { get; set; }
        public DbSet<Icl> Icls { get; set; }
        public DbSet<Masterlink> Masterlinks { get; set; }
        public DbSet<MasterlinkSessionLog> MasterlinkSessionLogs { get; set; }
       
        public DbSet<MasterlinkFtpSrv> MasterlinkFtpSrvs { get; set; }
        public DbSet<MasterlinkSocket> MasterlinkSockets { get; set; }
        public DbSet<MasterlinkHist> MasterlinkHists { get; set; }

        public DbSet<VoltLogline> VoltLoglines { get; set; }
        public DbSet<VoltageLogger> VoltageLoggers { get; set; }
        public DbSet<IclModule> IclModules { get; set; }
        public DbSet<VoltageSensorTag> VoltageSensorTags { get; set; }
        /// <summary>
        /// Its KeyDataView navigation is optional, as configured in OnModelCreating.
        /// </summary>
        public DbSet<TimePlotForVoltageLogger> TimePlotForVoltageLoggers { get; set; }
        public DbSet<CalculatedDataForVoltSensorTag> CalculatedDataForVoltSensorTags { get; set; }
        public DbSet<VoltageSensorTagAlarm> VoltageSensorTagAlarms { get; set; }

        public DbSet<AcmSensorTag> AcmSensorTags { get; set; }
        public DbSet<AcmLogline> AcmLoglines { get; set; }
        public DbSet<CalculatedDataForAcmSensorTag> CalculatedDataForAcmSensorTags { get; set; }
        public DbSet<AcmSensorTagAlarm> AcmSensorTagAlarms { get; set; }
        public DbSet<NwkUpdate> NwkUpdates { get; set; }
        public DbSet<TestPost> TestPosts { get; set; }
        public DbSet<ManMeasurement> ManMeasurements { get; set; }
        public DbSet<History> Historys { get; set; }
        public DbSet<KeyDataView> KeyDataViews { get; set; }
        public DbSet<Statistic> Statistics { get; set; }
        public DbSet<ProbeCertificate> ProbeCertificates { get; set; }
        public DbSet<LcsSensorTag> LcsSensorTags { get; set; }
        public DbSet<LcsCertificate> LcsCertificates { get; set; }
        public DbSet<CalculatedDataForLcsSensorTag> CalculatedDataForLcsSensorTags { get; set; }
        public DbSet<LcsSensorTagAlarm> LcsSensorTagAlarms { get; set; }
        public DbSet<LcsLogline> LcsLoglines { get; set; }
        public DbSet<TimePlotForLcs> TimePlotForLcss { get; set; }
        public DbSet<SpecificResitivity> SpecificResitivities { get; set; }
        public DbSet<HeavyTrace> HeavyTraces { get; set; }

        public DbSet<TrSensorTag> TrSensorTags { get; set; }
        public DbSet<TrCertificate> TrCertificates { get; set; }
        public DbSet<CalculatedDataForTrSensorTag> CalculatedDataForTrSensorTags { get; set; }
        public DbSet<TrSensorTagAlarm> TrSensorTagAlarms { get; set; }
        public DbSet<TrLogline> TrLoglines { get; set; }
        public DbSet<TimePlotForTr> TimePlotForTrs { get; set; }

        public DbSet<IjSensorTag> IjSensorTags { get; set; }
        public DbSet<CalculatedDataForIjSensorTag> CalculatedDataForIjSensorTags { get; set; }
        public DbSet<IjLogline> IjLoglines { get; set; }
        public DbSet<IjSensorTagAlarm> IjSensorTagAlarms { get; set; }
        public DbSet<TimePlotForIj> TimePlotForIjs { get; set; }

        public DbSet<ScSensorTag> ScSensorTags { get; set; }
        public DbSet<ReSensorTag> ReSensorTags { get; set; }
        public DbSet<ReLogline> ReLoglines { get; set; }
        public DbSet<ScLogline> ScLoglines { get; set; }

        public DbSet<ErSensorTag> ErSensorTags { get; set; }
        public DbSet<ErLogline> ErLoglines { get; set; }

        public DbSet<License> Licenses { get; set; }

        public DbSet<GaSensorTag> GaSensorTags { get; set; }
        public DbSet<CalculatedDataForGaSensorTag> CalculatedDataForGaSensorTags { get; set; }
        public DbSet<GaCertificate> GaCertificates { get; set; }
        public DbSet<GaSensorTagAlarm> GaSensorTagAlarms { get; set; }
        public DbSet<GaLogline> GaLoglines { get; set; }
        public DbSet<TimePlotForGa> TimePlotForGas { get; set; }

        public DbSet<TcSensorTag> TcSensorTags { get; set; }
        public DbSet<TcLogline> TcLoglines { get; set; }

        public DbSet<CaSensorTag> CaSensorTags { get; set; }
        public DbSet<CalculatedDataForCaSensorTag> CalculatedDataForCaSensorTags { get; set; }
        public DbSet<CaLogline> CaLoglines { get; set; }
        public DbSet<CaSensorTagAlarm> CaSensorTagAlarms { get; set; }
        public DbSet<TimePlotForCa> TimePlotForCas { get; set; }

        public DbSet<Client> Clients { get; set; }
        public DbSet<RefreshToken> RefreshTokens { get; set; }
        public DbSet<DocumentForDownload> DocumentForDownloads { get; set; }
        public DbSet<UserSetting> UserSettings { get; set; }
        public DbSet<IridiumSatellite> IridiumSatellites { get; set; }
        public DbSet<AlarmEmail> AlarmEmails { get; set; }

        public DbSet<SubscriptionCategory> SubscriptionCategories { get; set; }
        public DbSet<EthernetCableCom> EthernetCableComs { get; set; }
        public DbSet<CurrentStatusSocketSrv> CurrentStatusSocketSrvs { get; set; }
 

        public DbSet<TrMonitorModule> TrMonitorModules { get; set; }

        public DbSet<Campaign> Campaign { get; set; }
        public DbSet<CampaignMasterlink> CampaignMasterlink { get; set; }

        public DbSet<InstantLogLine> InstantLogLines { get; set; }

        public DbSet<PacketsForFwUpdate> PacketsForFwUpdates { get; set; }
        public DbSet<ApplicationVer> ApplicationVers { get; set; }
        public DbSet<PathInformation> PathInformations { get; set; }
        public DbSet<DfuUpdateGeneral> DfuUpdateGenerals { get; set; }
        public DbSet<Zone> Zones { get; set; }
        public DbSet<StatusDfuUpdate> StatusDfuUpdates { get; set; }

        public DbSet<MasterlinkAlarm> MasterlinkAlarms { get; set; }
        public DbSet<BillEvent> BillEvents { get; set; }
        public DbSet<StatusHistForMasterlink> StatusHistForMasterlinks { get; set; }
        public DbSet<CustPeriodBill> CustPeriodBills { get; set; }
        public DbSet<BillSupervising> BillSupervisings { get; set; }
        public DbSet<MasterlinkStatusMessage> MasterlinkStatusMessages { get; set; }
        public DbSet<MasterlinkFailing> MasterlinkFailings { get; set; }

        public DbSet<HmcSurveyTest> HmcSurveyTests { get; set; }
        public DbSet<FailingMLStat> FailingMLStats { get; set; }
        public DbSet<HistoryLatestEvent> HistoryLatestEvents { get; set; }
        public DbSet<MatSpec> MatSpecs { get; set; }
        public DbSet<ReceivedPwrIsoValue> ReceivedPwrIsoValues { get; set; }
        public DbSet<TrmStatusAndSetting> TrmStatusAndSettings { get; set; }

        /// <summary>
        /// Entry attaches a detached entity first, and setting the state to Modified flags every
        /// scalar property. The next SaveChanges therefore writes all columns of that row, not only
        /// the ones that changed. With auto detection off, this is how an edited tracked entity
        /// gets saved.
        /// </summary>
        public void Modified(object entity)
        {
            Entry(entity).State = EntityState.Modified;
        }

        /// <summary>
        /// Replaces the entity's property values with the current database values and discards its
        /// unsaved edits. Its state returns to Unchanged.
        /// </summary>
        public void Reload(object entity)
        {
            Entry(entity).Reload();
        }

        /// <summary>
        /// With detection off, Add, Attach and the queries no longer scan all tracked entities,
        /// which speeds up bulk inserts. SaveChanges also stops detecting edits to tracked
        /// entities, so those edits are lost unless Modified is called or detection is turned back
        /// on. The setting lasts for the life of this instance.
        /// </summary>
        public void DisableAutoDetect()
        {
            this.Configuration.AutoDetectChangesEnabled = false;
        }

        /// <summary>
        /// Turns detection back on, so the next SaveChanges, or any call that detects changes,
        /// picks up edits made while it was off.
        /// </summary>
        public void EnableAutoDetect()
        {
            this.Configuration.AutoDetectChangesEnabled = true;
        }

        /// <summary>
        /// EF6 runs this once per context type and caches the resulting model. Changes here affect
        /// every instance and show up only after the application restarts.
        /// </summary>
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // Makes the Icl navigation optional, so a Ellanex row may exist with no Icl and the
            // foreign key column is nullable.
            modelBuilder.Entity<Ellanex>().HasOptional(p => p.Icl);
            // Like Ellanex's Icl, TimePlot's and TimePlotForVoltageLogger's KeyDataView
            // navigations become optional with nullable foreign keys. Without these calls,
            // convention or model attributes decide whether the relation is required.
            modelBuilder.Entity<TimePlot>().HasOptional(p => p.KeyDataView);
            modelBuilder.Entity<TimePlotForVoltageLogger>().HasOptional(p => p.KeyDataView);
        }

        /// <summary>
        /// The explicit implementation returns the base DbContext configuration, so settings
        /// changed through the interface and through the class's own Configuration are the same
        /// object.
        /// </summary>
        DbContextConfiguration IEFDbContext.Configuration
        {
            get { return base.Configuration; }
        }
    }
}
