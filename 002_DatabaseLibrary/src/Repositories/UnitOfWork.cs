/*
 * Groups data access over one Entity Framework context: each property lazily creates a
 * GenericRepository for one model type, and every repository is handed the same context held in
 * _eFDbContext. Because they share that context, changes made through any number of repositories
 * are tracked together and written in one call to Save, which returns null on success or a text
 * report when validation fails. DisableAutoDetect and EnableAutoDetect switch automatic change
 * detection on that shared context, and Dispose disposes it, after which the cached repositories
 * still point at a disposed context. A static counter numbers each instance as it is constructed.
 */
using DatabaseLibrary.ModelLibrary;
using DatabaseLibrary.ModelLibrary.Interfaces;
using ModelLibrary.DataClasses;
using ModelLibrary.Models;
using System;
using System.Data.Entity.Validation;

namespace DatabaseLibrary.Repositories
{
    /// <summary>
    /// Each instance owns the context passed to its constructor: Dispose disposes it, so the caller
    /// should not keep using that context once the unit of work is disposed.
    /// </summary>
    public class UnitOfWork : IUnitOfWork
    {
        #region Private data

        /// <summary>
        /// Shared by every UnitOfWork in the process and only ever incremented, in the constructor;
        /// it is never reset, so it counts all instances created so far, not how many are alive.
        /// </summary>
        public static int unitOfWorkCounterStatic = 0;

        /// <summary>
        /// Set once in the constructor from the static counter, so the first instance built gets 1,
        /// the second 2, and so on. It has a public setter, so other code can change it afterwards.
        /// </summary>
        public int MyUnitOfWorkCounter { get; set; }

        /// <summary>
        /// The one context that every repository below is built on; readonly, so it cannot be
        /// swapped after construction and all repositories created later still share it.
        /// </summary>
        protected readonly IEFDbContext _eFDbContext;
        /// <summary>
        /// Each of these backing fields stays null until its property is first read. The global::
        /// prefix makes ModelLibrary.Models resolve from the root namespace; inside namespace
        /// DatabaseLibrary, a bare ModelLibrary would first match the DatabaseLibrary.ModelLibrary
        /// namespace named in the using directives.
        /// </summary>
        private IGenericRepository<global::ModelLibrary.Models.Ellanex> _ellanexRepository;
        private IGenericRepository<global::ModelLibrary.Models.Probe> _probeRepository;
        private IGenericRepository<global::ModelLibrary.Models.SystemSetting> _systemSettingRepository;
        private IGenericRepository<global::ModelLibrary.Models.ProbeAlarm> _ProbeAlarmRepository;
        private IGenericRepository<global::ModelLibrary.Models.Icl> _IclRepository;
        private IGenericRepository<global::ModelLibrary.Models.Masterlink> _MasterLinkRepository;
        private IGenericRepository<global::ModelLibrary.Models.MasterlinkSessionLog> _MasterlinkSessionLogRepository;
        private IGenericRepository<global::ModelLibrary.Models.MasterlinkFtpSrv> _MasterlinkFtpSrvRepository;
        private IGenericRepository<global::ModelLibrary.Models.MasterlinkSocket> _MasterlinkSocketRepository;
        private IGenericRepository<global::ModelLibrary.Models.MasterlinkHist> _MasterlinkHistRepository;
        private IGenericRepository<global::ModelLibrary.Models.VoltageLogger> _VoltageLoggerRepository;
        private IGenericRepository<global::ModelLibrary.Models.VoltLogline> _VoltLoglineRepository;
        private IGenericRepository<global::ModelLibrary.Models.VoltageSensorTag> _VoltageSensorTagRepository;
        private IGenericRepository<global::ModelLibrary.Models.TimePlotForVoltageLogger> _TimePlotForVoltageLoggerRepository;
        private IGenericRepository<global::ModelLibrary.Models.CalculatedDataForVoltSensorTag> _CalculatedDataForVoltSensorTagRepository;
        private IGenericRepository<global::ModelLibrary.Models.VoltageSensorTagAlarm> _VoltageSensorTagAlarmRepository;
        private IGenericRepository<global::ModelLibrary.Models.IclModule> _IclModuleRepository;
        private IGenericRepository<global::ModelLibrary.Models.AcmSensorTag> _AcmSensorTagRepository;
        private IGenericRepository<global::ModelLibrary.Models.AcmLogline> _AcmLoglineRepository;
        /// <summary>
        /// Written without global::, so CalculatedDataForAcmSensorTag is found through the using
        /// directives at the top rather than by a fully qualified path.
        /// </summary>
        private IGenericRepository<CalculatedDataForAcmSensorTag> _CalculatedDataForAcmSensorTagRepository;
        private IGenericRepository<global::ModelLibrary.Models.AcmSensorTagAlarm> _AcmSensorTagAlarmRepository;
        private IGenericRepository<global::ModelLibrary.Models.NwkUpdate> _NwkUpdatesRepository;
        private IGenericRepository<global::ModelLibrary.Models.History> _HistoryRepository;
        private IGenericRepository<global::ModelLibrary.Models.LogSetting> _LogSettingRepository;
        private IGenericRepository<global::ModelLibrary.Models.MWebLog> _MWebLogRepository;
        private IGenericRepository<global::ModelLibrary.Models.Customer> _CustomerRepository;
        private IGenericRepository<global::ModelLibrary.Models.Position> _PositionRepository;
        private IGenericRepository<global::ModelLibrary.Models.Tag> _TagRepository;
        private IGenericRepository<global::ModelLibrary.Models.KeyDataView> _KeyDataViewRepository;
        private IGenericRepository<global::ModelLibrary.Models.ActivityRecord> _ActivityRecordRepository;
        private IGenericRepository<global::ModelLibrary.Models.Statistic> _StatisticRepository;
        private IGenericRepository<global::ModelLibrary.Models.ProbeCertificate> _ProbeCertificateRepository;
        private IGenericRepository<global::ModelLibrary.Models.LcsCertificate> _LcsCertificateRepository;
        private IGenericRepository<global::ModelLibrary.Models.LcsSensorTag> _LcsSensorTagRepository;
        private IGenericRepository<global::ModelLibrary.Models.CalculatedDataForLcsSensorTag> _CalculatedDataForLcsSensorTagRepository;
        private IGenericRepository<global::ModelLibrary.Models.LcsSensorTagAlarm> _LcsSensorTagAlarmRepository;
        private IGenericRepository<global::ModelLibrary.Models.LcsLogline> _LcsLoglineRepository;
        private IGenericRepository<global::ModelLibrary.Models.TimePlotForLcs> _TimePlotForLcsRepository;
        private IGenericRepository<global::ModelLibrary.Models.TrSensorTag> _TrSensorTagRepository;
        private IGenericRepository<global::ModelLibrary.Models.TrCertificate> _TrCertificateRepository;
        private IGenericRepository<global::ModelLibrary.Models.TrSensorTagAlarm> _TrSensorTagAlarmRepository;
        private IGenericRepository<global::ModelLibrary.Models.TrLogline> _TrLoglineRepository;
        private IGenericRepository<global::ModelLibrary.Models.TimePlotForTr> _TimePlotForTrRepository;
        private IGenericRepository<global::ModelLibrary.Models.IjSensorTag> _IjSensorTagRepository;
        private IGenericRepository<global::ModelLibrary.Models.CaSensorTag> _CaSensorTagRepository;
        private IGenericRepository<global::ModelLibrary.Models.TimePlotForIj> _TimePlotForIjRepository;
        private IGenericRepository<global::ModelLibrary.Models.TimePlotForCa> _TimePlotForCaRepository;
        private IGenericRepository<global::ModelLibrary.Models.IjLogline> _IjLoglineRepository;
        private IGenericRepository<global::ModelLibrary.Models.IjSensorTagAlarm> _IjSensorTagAlarmRepository;
        private IGenericRepository<global::ModelLibrary.Models.GaSensorTag> _GaSensorTagRepository;
        private IGenericRepository<global::ModelLibrary.Models.GaSensorTagAlarm> _GaSensorTagAlarmRepository;
        private IGenericRepository<global::ModelLibrary.Models.CaSensorTagAlarm> _CaSensorTagAlarmRepository;
        private IGenericRepository<global::ModelLibrary.Models.TimePlotForGa> _TimePlotForGaRepository;
        private IGenericRepository<global::ModelLibrary.Models.TcSensorTag> _TcSensorTagRepository;

        #endregion /Private data

        #region CTor
        /// <summary>
        /// Takes the context without checking it for null; a null context is stored as is, and only
        /// DisableAutoDetect, EnableAutoDetect and Dispose guard against it.
        /// </summary>
        public UnitOfWork(IEFDbContext eFDbContext)
        {
            _eFDbContext = eFDbContext;
            // The static value is raised first and then copied, so this instance's number equals
            // the count including itself, for example 3 for the third instance built.
            unitOfWorkCounterStatic++;
            MyUnitOfWorkCounter = unitOfWorkCounterStatic;
        }
        #endregion /CTor

        #region Repository instantiations
        public IGenericRepository<global::ModelLibrary.Models.Ellanex> EllanexRepository
          {
            get {
                // Creates the repository only on first access and caches it, so every later read
                // returns the same instance on the same context.
                if (_ellanexRepository == null) {
                    _ellanexRepository = new GenericRepository<global::ModelLibrary.Models.Ellanex>(_eFDbContext);
                  }
                return _ellanexRepository;
                }
            }

        public IGenericRepository<global::ModelLibrary.Models.Probe> ProbeRepository
        {
            get {
                // Same lazy pattern as above: the first read builds a GenericRepository around
                // _eFDbContext, later reads return the cached object.
                if (_probeRepository == null) {
                    _probeRepository = new GenericRepository<global::ModelLibrary.Models.Probe>(_eFDbContext);
                    }
                return _probeRepository;
                }
            }

        public IGenericRepository<global::ModelLibrary.Models.SystemSetting> SystemSettingRepository
        {
            get
            {
                if (_systemSettingRepository == null)
                {
                    // A repository built here lives as long as this unit of work; it is not
                    // rebuilt if the context's state changes.
                    _systemSettingRepository = new GenericRepository<global::ModelLibrary.Models.SystemSetting>(_eFDbContext);
                }
                return _systemSettingRepository;
            }
        }

        public IGenericRepository<global::ModelLibrary.Models.ProbeAlarm> ProbeAlarmRepository
        {
            get
            {
                if (_ProbeAlarmRepository == null)
                {
                    _ProbeAlarmRepository = new GenericRepository<global::ModelLibrary.Models.ProbeAlarm>(_eFDbContext);
                }
                return _ProbeAlarmRepository;
            }
        }

        public IGenericRepository<global::ModelLibrary.Models.Icl> IclRepository
        {
            get {
                if (_IclRepository == null)
                {
                    // Later reads skip this branch because the field is now non-null, so creation
                    // happens at most once per property in single-threaded use.
                    _IclRepository = new GenericRepository<global::ModelLibrary.Models.Icl>(_eFDbContext);
                }
                return _IclRepository;
            }
        }

        public IGenericRepository<global::ModelLibrary.Models.Masterlink> MasterlinkRepository
        {
            get {
                if (_MasterLinkRepository == null)
                {
                    // The field is named _MasterLinkRepository while the property is
                    // MasterlinkRepository; both refer to the same cached repository.
                    _MasterLinkRepository = new GenericRepository<global::ModelLibrary.Models.Masterlink>(_eFDbContext);
                }
                return _MasterLinkRepository;
            }
        }

        public IGenericRepository<global::ModelLibrary.Models.MasterlinkSessionLog> MasterlinkSessionLogRepository
        {
            get {
                if (_MasterlinkSessionLogRepository == null)
                {
                    _MasterlinkSessionLogRepository = new GenericRepository<global::ModelLibrary.Models.MasterlinkSessionLog>(_eFDbContext);
                }
                return _MasterlinkSessionLogRepository;
            }
        }

        public IGenericRepository<global::ModelLibrary.Models.MasterlinkFtpSrv> MasterlinkFtpSrvRepository
        {
            get
            {
                if (_MasterlinkFtpSrvRepository == null)
                {
                    _MasterlinkFtpSrvRepository = new GenericRepository<global::ModelLibrary.Models.MasterlinkFtpSrv>(_eFDbContext);
                }
                return _MasterlinkFtpSrvRepository;
            }
        }

        public IGenericRepository<global::ModelLibrary.Models.MasterlinkSocket> MasterlinkSocketRepository
        {
            get
            {
                if (_MasterlinkSocketRepository == null)
                {
                    // Unlike the other properties, this one also writes to the console: one
                    // message when the repository is first created.
                    _MasterlinkSocketRepository = new GenericRepository<global::ModelLibrary.Models.MasterlinkSocket>(_eFDbContext);
                    Console.WriteLine("\\nnFenmetor***: Create MasterlinkSocketRepository Repository");
                }
                // Written on every read of this property, not just the first, so frequent access
                // produces one console line per read.
                Console.WriteLine("Fenmetor***: Get MasterlinkSocketRepository Repository");
                return _MasterlinkSocketRepository;
            }
        }

        public IGenericRepository<global::ModelLibrary.Models.MasterlinkHist> MasterlinkHistRepository
        {
            get
            {
                if (_MasterlinkHistRepository == null)
                {
                    _MasterlinkHistRepository = new GenericRepository<global::ModelLibrary.Models.MasterlinkHist>(_eFDbContext);
                }
                return _MasterlinkHistRepository;
            }
        }

        public IGenericRepository<global::ModelLibrary.Models.VoltageLogger> VoltageLoggerRepository
        {
            get
            {
                if (_VoltageLoggerRepository == null)
                {
                    _VoltageLoggerRepository = new GenericRepository<global::ModelLibrary.Models.VoltageLogger>(_eFDbContext);
                }
                return _VoltageLoggerRepository;
            }
        }

        public IGenericRepository<global::ModelLibrary.Models.VoltLogline> VoltLoglineRepository
        {
            get
            {
                if (_VoltLoglineRepository == null)
                {
                    _VoltLoglineRepository = new GenericRepository<global::ModelLibrary.Models.VoltLogline>(_eFDbContext);
                }
                return _VoltLoglineRepository;
            }
        }

        public IGenericRepository<global::ModelLibrary.Models.VoltageSensorTag> VoltageSensorTagRepository
        {
            get
            {
                if (_VoltageSensorTagRepository == null)
                {
                    _VoltageSensorTagRepository = new GenericRepository<global::ModelLibrary.Models.VoltageSensorTag>(_eFDbContext);
                }
                return _VoltageSensorTagRepository;
            }
        }

        public IGenericRepository<global::ModelLibrary.Models.TimePlotForVoltageLogger> TimePlotForVoltageLoggerRepository
        {
            get
            {
                if (_TimePlotForVoltageLoggerRepository == null)
                {
                    // Time-plot data for the voltage logger goes through its own repository on the
                    // shared context, so it is saved in the same Save call as the logger rows.
                    _TimePlotForVoltageLoggerRepository = new GenericRepository<global::ModelLibrary.Models.TimePlotForVoltageLogger>(_eFDbContext);
                }
                return _TimePlotForVoltageLoggerRepository;
            }
        }

        public IGenericRepository<global::ModelLibrary.Models.CalculatedDataForVoltSensorTag> CalculatedDataForVoltSensorTagRepository
        {
            get
            {
                if (_CalculatedDataForVoltSensorTagRepository == null)
                {
                    _CalculatedDataForVoltSensorTagRepository = new GenericRepository<global::ModelLibrary.Models.CalculatedDataForVoltSensorTag>(_eFDbContext);
                }
                return _CalculatedDataForVoltSensorTagRepository;
            }
        }

        public IGenericRepository<global::ModelLibrary.Models.VoltageSensorTagAlarm> VoltageSensorTagAlarmRepository
        {
            get
            {
                if (_VoltageSensorTagAlarmRepository == null)
                {
                    _VoltageSensorTagAlarmRepository = new GenericRepository<global::ModelLibrary.Models.VoltageSensorTagAlarm>(_eFDbContext);
                }
                return _VoltageSensorTagAlarmRepository;
            }
        }

        public IGenericRepository<global::ModelLibrary.Models.IclModule> IclModuleRepository
        {
            get
            {
                if (_IclModuleRepository == null)
                {
                    _IclModuleRepository = new GenericRepository<global::ModelLibrary.Models.IclModule>(_eFDbContext);
                }
                return _IclModuleRepository;
            }
        }

        public IGenericRepository<global::ModelLibrary.Models.AcmSensorTag> AcmSensorTagRepository
        {
            get
            {
                if (_AcmSensorTagRepository == null)
                {
                    _AcmSensorTagRepository = new GenericRepository<global::ModelLibrary.Models.AcmSensorTag>(_eFDbContext);
                }
                return _AcmSensorTagRepository;
            }
        }

        public IGenericRepository<global::ModelLibrary.Models.AcmLogline> AcmLoglineRepository
        {
            get
            {
                if (_AcmLoglineRepository == null)
                {
                    _AcmLoglineRepository = new GenericRepository<global::ModelLibrary.Models.AcmLogline>(_eFDbContext);
                }
                return _AcmLoglineRepository;
            }
        }

        public IGenericRepository<CalculatedDataForAcmSensorTag> CalculatedDataForAcmSensorTagRepository
        {
            get
            {
                if (_CalculatedDataForAcmSensorTagRepository == null)
                {
                    // Uses the short type name, matching the backing field declared with the same
                    // short name.
                    _CalculatedDataForAcmSensorTagRepository = new GenericRepository<CalculatedDataForAcmSensorTag>(_eFDbContext);
                }
                return _CalculatedDataForAcmSensorTagRepository;
            }
        }

        public IGenericRepository<global::ModelLibrary.Models.AcmSensorTagAlarm> AcmSensorTagAlarmRepository
        {
            get
            {
                if (_AcmSensorTagAlarmRepository == null)
                {
                    _AcmSensorTagAlarmRepository = new GenericRepository<global::ModelLibrary.Models.AcmSensorTagAlarm>(_eFDbContext);
                }
                return _AcmSensorTagAlarmRepository;
            }
        }

        public IGenericRepository<global::ModelLibrary.Models.NwkUpdate> NwkUpdatesRepository
        {
            get {
                if (_NwkUpdatesRepository == null)
                {
                    // The property and field are named with a plural, NwkUpdates, while the model
                    // type is NwkUpdate.
                    _NwkUpdatesRepository = new GenericRepository<global::ModelLibrary.Models.NwkUpdate>(_eFDbContext);
                }
                return _NwkUpdatesRepository;
            }
        }

        /// <summary>
        /// The return type uses the short name History brought in by the using directives, while
        /// the object is created with the fully qualified ModelLibrary.Models.History.
        /// </summary>
        public IGenericRepository<History> HistoryRepository
        {
            get {
                if (_HistoryRepository == null)
                {
                    _HistoryRepository = new GenericRepository<global::ModelLibrary.Models.History>(_eFDbContext);
                }
                return _HistoryRepository;
            }
        }

        public IGenericRepository<LogSetting> LogSettingRepository
        {
            get {
                if (_LogSettingRepository == null)
                {
                    _LogSettingRepository = new GenericRepository<global::ModelLibrary.Models.LogSetting>(_eFDbContext);
                }
                return _LogSettingRepository;
            }
        }

        public IGenericRepository<MWebLog> MWebLogRepository
        {
            get
            {
                if (_MWebLogRepository == null)
                {
                    // MWebLog rows written through this repository are saved by the same Save call
                    // that reports validation errors through MWebLogger.
                    _MWebLogRepository = new GenericRepository<global::ModelLibrary.Models.MWebLog>(_eFDbContext);
                }
                return _MWebLogRepository;
            }
        }

        public IGenericRepository<global::ModelLibrary.Models.Customer> CustomerRepository
        {
            get {
                if (_CustomerRepository == null)
                {
                    _CustomerRepository = new GenericRepository<global::ModelLibrary.Models.Customer>(_eFDbContext);
                }
                return _CustomerRepository;
            }
        }

        public IGenericRepository<global::ModelLibrary.Models.Position> PositionRepository
        {
            get {
                if (_PositionRepository == null)
                {
                    _PositionRepository = new GenericRepository<global::ModelLibrary.Models.Position>(_eFDbContext);
                }
                return _PositionRepository;
            }
        }

        public IGenericRepository<global::ModelLibrary.Models.Tag> TagRepository
        {
            get {
                if (_TagRepository == null)
                {
                    _TagRepository = new GenericRepository<global::ModelLibrary.Models.Tag>(_eFDbContext);
                }
                return _TagRepository;
            }
        }

        public IGenericRepository<KeyDataView> KeyDataViewRepository
        {
            get {
                if (_KeyDataViewRepository == null)
                {
                    // KeyDataView is handled exactly like the table-backed models: a
                    // GenericRepository on the shared context, created on first read.
                    _KeyDataViewRepository = new GenericRepository<global::ModelLibrary.Models.KeyDataView>(_eFDbContext);
                }
                return _KeyDataViewRepository;
            }
        }

        public IGenericRepository<ActivityRecord> ActivityRecordRepository
        {
            get {
                if (_ActivityRecordRepository == null)
                {
                    _ActivityRecordRepository = new GenericRepository<global::ModelLibrary.Models.ActivityRecord>(_eFDbContext);
                }
                return _ActivityRecordRepository;
            }
        }

        public IGenericRepository<Statistic> StatisticRepository
        {
            get {
                if (_StatisticRepository == null)
                {
                    _StatisticRepository = new GenericRepository<global::ModelLibrary.Models.Statistic>(_eFDbContext);
                }
                return _StatisticRepository;
            }
        }

        public IGenericRepository<global::ModelLibrary.Models.ProbeCertificate> ProbeCertificateRepository
        {
            get {
                if (_ProbeCertificateRepository == null)
                {
                    _ProbeCertificateRepository = new GenericRepository<global::ModelLibrary.Models.ProbeCertificate>(_eFDbContext);
                }
                return _ProbeCertificateRepository;
            }
        }

        public IGenericRepository<LcsCertificate> LcsCertificateRepository
        {
            get {
                if (_LcsCertificateRepository == null)
                {
                    // Short type name in the property signature, fully qualified name in the
                    // constructor call, as with History above.
                    _LcsCertificateRepository = new GenericRepository<global::ModelLibrary.Models.LcsCertificate>(_eFDbContext);
                }
                return _LcsCertificateRepository;
            }
        }

        public IGenericRepository<global::ModelLibrary.Models.LcsSensorTag> LcsSensorTagRepository
        {
            get {
                if (_LcsSensorTagRepository == null)
                {
                    _LcsSensorTagRepository = new GenericRepository<global::ModelLibrary.Models.LcsSensorTag>(_eFDbContext);
                }
                return _LcsSensorTagRepository;
            }
        }

        public IGenericRepository<global::ModelLibrary.Models.CalculatedDataForLcsSensorTag> CalculatedDataForLcsSensorTagRepository
        {
            get {
                if (_CalculatedDataForLcsSensorTagRepository == null)
                {
                    _CalculatedDataForLcsSensorTagRepository = new GenericRepository<global::ModelLibrary.Models.CalculatedDataForLcsSensorTag>(_eFDbContext);
                }
                return _CalculatedDataForLcsSensorTagRepository;
            }
        }

        public IGenericRepository<global::ModelLibrary.Models.LcsSensorTagAlarm> LcsSensorTagAlarmRepository
        {
            get {
                if (_LcsSensorTagAlarmRepository == null)
                {
                    _LcsSensorTagAlarmRepository = new GenericRepository<global::ModelLibrary.Models.LcsSensorTagAlarm>(_eFDbContext);
                }
                return _LcsSensorTagAlarmRepository;
            }
        }

        public IGenericRepository<global::ModelLibrary.Models.LcsLogline> LcsLoglineRepository
        {
            get {
                if (_LcsLoglineRepository == null)
                {
                    _LcsLoglineRepository = new GenericRepository<global::ModelLibrary.Models.LcsLogline>(_eFDbContext);
                }
                return _LcsLoglineRepository;
            }
        }

        public IGenericRepository<global::ModelLibrary.Models.TimePlotForLcs> TimePlotForLcsRepository
        {
            get {
                if (_TimePlotForLcsRepository == null)
                {
                    _TimePlotForLcsRepository = new GenericRepository<global::ModelLibrary.Models.TimePlotForLcs>(_eFDbContext);
                }
                return _TimePlotForLcsRepository;
            }
        }

        public IGenericRepository<global::ModelLibrary.Models.TrSensorTag> TrSensorTagRepository
        {
            get {
                if (_TrSensorTagRepository == null)
                {
                    // The Tr properties from here on follow the same lazy pattern; each model type
                    // has its own cached repository but all share one context.
                    _TrSensorTagRepository = new GenericRepository<global::ModelLibrary.Models.TrSensorTag>(_eFDbContext);
                }
                return _TrSensorTagRepository;
            }
        }

        public IGenericRepository<global::ModelLibrary.Models.TrCertificate> TrCertificateRepository
        {
            get {
                if (_TrCertificateRepository == null)
                {
                    _TrCertificateRepository = new GenericRepository<global::ModelLibrary.Models.TrCertificate>(_eFDbContext);
                }
                return _TrCertificateRepository;
            }
        }

        public IGenericRepository<global::ModelLibrary.Models.TrSensorTagAlarm> TrSensorTagAlarmRepository
        {
            get {
                if (_TrSensorTagAlarmRepository == null)
                {
                    _TrSensorTagAlarmRepository = new GenericRepository<global::ModelLibrary.Models.TrSensorTagAlarm>(_eFDbContext);
                }
                return _TrSensorTagAlarmRepository;
            }
        }

        public IGenericRepository<global::ModelLibrary.Models.TrLogline> TrLoglineRepository
        {
            get {
                if (_TrLoglineRepository == null)
                {
                    _TrLoglineRepository = new GenericRepository<global::ModelLibrary.Models.TrLogline>(_eFDbContext);
                }
                return _TrLoglineRepository;
            }
        }

        public IGenericRepository<global::ModelLibrary.Models.TimePlotForTr> TimePlotForTrRepository
        {
            get {
                if (_TimePlotForTrRepository == null)
                {
                    _TimePlotForTrRepository = new GenericRepository<global::ModelLibrary.Models.TimePlotForTr>(_eFDbContext);
                }
                return _TimePlotForTrRepository;
            }
        }

        public IGenericRepository<global::ModelLibrary.Models.IjSensorTag> IjSensorTagRepository
        {
            get {
                if (_IjSensorTagRepository == null)
                {
                    _IjSensorTagRepository = new GenericRepository<global::ModelLibrary.Models.IjSensorTag>(_eFDbContext);
                }
                return _IjSensorTagRepository;
            }
        }

        public IGenericRepository<global::ModelLibrary.Models.CaSensorTag> CaSensorTagRepository
        {
            get {
                if (_CaSensorTagRepository == null)
                {
                    // CaSensorTag, IjSensorTag and GaSensorTag each get their own repository,
                    // although all of them use the same generic implementation.
                    _CaSensorTagRepository = new GenericRepository<global::ModelLibrary.Models.CaSensorTag>(_eFDbContext);
                }
                return _CaSensorTagRepository;
            }
        }

        public IGenericRepository<global::ModelLibrary.Models.TimePlotForIj> TimePlotForIjRepository
        {
            get {
                if (_TimePlotForIjRepository == null)
                {
                    _TimePlotForIjRepository = new GenericRepository<global::ModelLibrary.Models.TimePlotForIj>(_eFDbContext);
                }
                return _TimePlotForIjRepository;
            }
        }

        public IGenericRepository<global::ModelLibrary.Models.TimePlotForCa> TimePlotForCaRepository
        {
            get {
                if (_TimePlotForCaRepository == null)
                {
                    _TimePlotForCaRepository = new GenericRepository<global::ModelLibrary.Models.TimePlotForCa>(_eFDbContext);
                }
                return _TimePlotForCaRepository;
            }
        }

        public IGenericRepository<global::ModelLibrary.Models.IjLogline> IjLoglineRepository
        {
            get {
                if (_IjLoglineRepository == null)
                {
                    _IjLoglineRepository = new GenericRepository<global::ModelLibrary.Models.IjLogline>(_eFDbContext);
                }
                return _IjLoglineRepository;
            }
        }

        public IGenericRepository<global::ModelLibrary.Models.IjSensorTagAlarm> IjSensorTagAlarmRepository
        {
            get {
                if (_IjSensorTagAlarmRepository == null)
                {
                    _IjSensorTagAlarmRepository = new GenericRepository<global::ModelLibrary.Models.IjSensorTagAlarm>(_eFDbContext);
                }
                return _IjSensorTagAlarmRepository;
            }
        }

        public IGenericRepository<global::ModelLibrary.Models.GaSensorTag> GaSensorTagRepository
        {
            get {
                if (_GaSensorTagRepository == null)
                {
                    _GaSensorTagRepository = new GenericRepository<global::ModelLibrary.Models.GaSensorTag>(_eFDbContext);
                }
                return _GaSensorTagRepository;
            }
        }

        public IGenericRepository<global::ModelLibrary.Models.GaSensorTagAlarm> GaSensorTagAlarmRepository
        {
            get {
                if (_GaSensorTagAlarmRepository == null)
                {
                    _GaSensorTagAlarmRepository = new GenericRepository<global::ModelLibrary.Models.GaSensorTagAlarm>(_eFDbContext);
                }
                return _GaSensorTagAlarmRepository;
            }
        }

        public IGenericRepository<global::ModelLibrary.Models.CaSensorTagAlarm> CaSensorTagAlarmRepository
        {
            get {
                if (_CaSensorTagAlarmRepository == null)
                {
                    _CaSensorTagAlarmRepository = new GenericRepository<global::ModelLibrary.Models.CaSensorTagAlarm>(_eFDbContext);
                }
                return _CaSensorTagAlarmRepository;
            }
        }

        public IGenericRepository<global::ModelLibrary.Models.TimePlotForGa> TimePlotForGaRepository
        {
            get {
                if (_TimePlotForGaRepository == null)
                {
                    _TimePlotForGaRepository = new GenericRepository<global::ModelLibrary.Models.TimePlotForGa>(_eFDbContext);
                }
                return _TimePlotForGaRepository;
            }
        }

        public IGenericRepository<global::ModelLibrary.Models.TcSensorTag> TcSensorTagRepository
        {
            get
            {
                if (_TcSensorTagRepository == null)
                {
                    // Last of the lazily created repositories; like the others, it is only created
                    // if some caller reads this property.
                    _TcSensorTagRepository = new GenericRepository<global::ModelLibrary.Models.TcSensorTag>(_eFDbContext);
                }
                return _TcSensorTagRepository;
            }
        }

        #endregion /Repository instantiations

        #region Unit of Work implementation
        // Dependency Injection with .NET Core:
        // https://docs.microsoft.com/en-us/archive/msdn-magazine/2016/april/essential-net-dependency-injection-with-net-core

        // Unit of work:
        // https://www.codeproject.com/articles/814514/generic-repository-pattern-csharp-and-entity-frame

        // Using the Entity Framework and the UnitOfWork and Repository Pattern with ASP.NET MVC 2:
        // https://www.codeproject.com/Articles/105596/Using-the-Entity-Framework-and-the-UnitOfWork-and

        public string Save()
        {
            // Stays null when SaveChanges succeeds, so a null return means success and any
            // non-null string describes a validation failure.
            string strRes = null;
            try
            {
                // Writes all pending changes tracked by the shared context, whichever repositories
                // made them. Only DbEntityValidationException is caught below; any other exception
                // from SaveChanges propagates to the caller.
                _eFDbContext.SaveChanges();
            }
            catch (DbEntityValidationException e)
            {
                // One entry per entity that failed validation; the messages for all of them are
                // appended into a single string.
                foreach (var eve in e.EntityValidationErrors)
                {
                    // Entry is checked before use; when it is missing, the entity name line is
                    // skipped but that entity's property errors are still appended.
                    if (eve.Entry != null)
                    {
                        // Uses the entity object's ToString, so the text shown depends on whether
                        // the model type overrides it.
                        var entityName = eve.Entry.Entity.ToString();
                        strRes = strRes + "\n'Save' error, Entity = " + entityName + "\n";
                        var entry = eve.Entry.ToString();
                    }

                    // Adds one line per failed property, so an entity with two invalid properties
                    // contributes two Validation error lines.
                    foreach (var ve in eve.ValidationErrors)
                    {
                        var str1 = "Validation error: Property:" + ve.PropertyName + "Error: " + ve.ErrorMessage;
                        strRes = strRes
                            + "\n" + str1;
                    }
                }
                // The stack trace and the full exception text are appended after all per-entity
                // lines, so they always come at the end of the report.
                strRes = strRes + "\n StackTrace = " + e.StackTrace;
                strRes = strRes + "\n DbEntityValidationException =  " + e?.ToString();
            }

            // Logging only happens on failure; a successful save sends nothing to MWebLogger.
            if (strRes != null)
            {
                strRes += "\n";
                // Hands the report to MWebLogger with error severity, the current UTC time and the
                // source text MServer, using Repository.UniqueInstance as its first argument.
                MWebLogger.Log(Repository.UniqueInstance, DateTime.UtcNow, LogSeverity.logError, "MServer", strRes);
            }

            // Runs on success too; with strRes null, Console.WriteLine writes just a line
            // terminator.
            Console.WriteLine(strRes);
            // Returns the same text that was logged, including the trailing newline added above,
            // or null on success.
            return strRes;
        }

        /// <summary>
        /// Turns off automatic change detection on the shared context, which affects every
        /// repository of this unit of work. The setting stays off until EnableAutoDetect is called;
        /// while off, Entity Framework does not detect edits to tracked entities automatically
        /// before saving.
        /// </summary>
        public void DisableAutoDetect()
        {
            // Guarded because the constructor accepts a null context; with no context the call
            // does nothing.
            if(_eFDbContext != null)
                { 
                _eFDbContext.Configuration.AutoDetectChangesEnabled = false;
                }
        }
        /// <summary>
        /// Restores automatic change detection on the shared context, undoing DisableAutoDetect; it
        /// is safe to call even if detection was never disabled.
        /// </summary>
        public void EnableAutoDetect()
        {
            if (_eFDbContext != null)
            {
                // Same null guard as in DisableAutoDetect, so both calls do nothing when no
                // context was supplied.
                _eFDbContext.Configuration.AutoDetectChangesEnabled = true;
            }
        }

        /// <summary>
        /// Disposes only the context; the cached repositories are not cleared and still refer to
        /// it, so using any of them or calling Save afterwards works on a disposed context.
        /// </summary>
        public void Dispose()
        {
            // The null-conditional call makes Dispose do nothing when the constructor received a
            // null context.
            _eFDbContext?.Dispose();
        }
        #endregion /Unit of Work implementation
    }
}
