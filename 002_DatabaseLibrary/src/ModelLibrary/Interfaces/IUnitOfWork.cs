/*
 * Declares a unit of work that exposes one IGenericRepository per entity type. They are grouped
 * for probes, Ellanex and Masterlink, voltage, ACM, network updates and logs, customers and tags,
 * LCS, TR and IJ data. Repositories and Save are reached through the same instance, so a caller
 * that wants changes to several entity types handled by one Save should use one instance for all
 * of them.
 */
namespace DatabaseLibrary.ModelLibrary.Interfaces
{
    using global::ModelLibrary.Models;
    using global::ModelLibrary.DataClasses;
    using ModelLibraryEF;

    public interface IUnitOfWork
    {
        /// <summary>
        /// Read-only here; the interface gives no way to set it.
        /// </summary>
        int MyUnitOfWorkCounter { get; }

        /// <summary>
        /// Each repository is typed by its entity, so a caller picks the property matching the
        /// entity class it needs.
        /// </summary>
        IGenericRepository<SystemSetting> SystemSettingRepository { get; }
        IGenericRepository<Probe> ProbeRepository { get; }
        IGenericRepository<ProbeAlarm> ProbeAlarmRepository { get; }
        IGenericRepository<Icl> IclRepository { get; }
        IGenericRepository<Ellanex> EllanexRepository { get; }
        IGenericRepository<Masterlink> MasterlinkRepository { get; }
        IGenericRepository<MasterlinkSocket> MasterlinkSocketRepository { get; }
        IGenericRepository<MasterlinkSessionLog> MasterlinkSessionLogRepository { get; }
        IGenericRepository<MasterlinkFtpSrv> MasterlinkFtpSrvRepository { get; }
        IGenericRepository<MasterlinkHist> MasterlinkHistRepository { get; }

        // voltage 

        IGenericRepository<VoltageLogger> VoltageLoggerRepository { get; }
        /// <summary>
        /// IclModule is listed with the voltage repositories even though its name does not say
        /// voltage.
        /// </summary>
        IGenericRepository<IclModule> IclModuleRepository { get; }
        IGenericRepository<VoltLogline> VoltLoglineRepository { get; }
        IGenericRepository<VoltageSensorTag> VoltageSensorTagRepository { get; }
        IGenericRepository<TimePlotForVoltageLogger> TimePlotForVoltageLoggerRepository { get; }
        IGenericRepository<CalculatedDataForVoltSensorTag> CalculatedDataForVoltSensorTagRepository { get; }
        IGenericRepository<VoltageSensorTagAlarm> VoltageSensorTagAlarmRepository { get; }

        // ACM 
        IGenericRepository<AcmSensorTag> AcmSensorTagRepository { get; }
        IGenericRepository<AcmLogline> AcmLoglineRepository { get; }
        IGenericRepository<CalculatedDataForAcmSensorTag> CalculatedDataForAcmSensorTagRepository { get; }
        IGenericRepository<AcmSensorTagAlarm> AcmSensorTagAlarmRepository { get; }

        IGenericRepository<NwkUpdate> NwkUpdatesRepository { get; }
        IGenericRepository<History> HistoryRepository { get; }
        IGenericRepository<LogSetting> LogSettingRepository { get; }
        IGenericRepository<MWebLog> MWebLogRepository { get; }

        IGenericRepository<Customer> CustomerRepository { get; }
        IGenericRepository<Position> PositionRepository { get; }
        IGenericRepository<Tag> TagRepository { get; }
        IGenericRepository<KeyDataView> KeyDataViewRepository { get; }
        IGenericRepository<ActivityRecord> ActivityRecordRepository { get; }
        IGenericRepository<Statistic> StatisticRepository { get; }

        // lcs 
        IGenericRepository<ProbeCertificate> ProbeCertificateRepository { get; }
        /// <summary>
        /// LCS data has its own certificate, sensor tag, alarm, calculated data, log line and time
        /// plot repositories.
        /// </summary>
        IGenericRepository<LcsCertificate> LcsCertificateRepository { get; }
        IGenericRepository<LcsSensorTag> LcsSensorTagRepository { get; }
        IGenericRepository<CalculatedDataForLcsSensorTag> CalculatedDataForLcsSensorTagRepository { get; }
        IGenericRepository<LcsSensorTagAlarm> LcsSensorTagAlarmRepository { get; }
        IGenericRepository<LcsLogline> LcsLoglineRepository { get; }
        IGenericRepository<TimePlotForLcs> TimePlotForLcsRepository { get; }

        // TR 
        IGenericRepository<TrSensorTag> TrSensorTagRepository { get; }
        IGenericRepository<TrCertificate> TrCertificateRepository { get; }
        IGenericRepository<TrSensorTagAlarm> TrSensorTagAlarmRepository { get; }
        /// <summary>
        /// The Ga and Ca alarm repositories and the Ga time plot sit under the TR heading rather
        /// than next to their sensor tags.
        /// </summary>
        IGenericRepository<GaSensorTagAlarm> GaSensorTagAlarmRepository { get; }
        IGenericRepository<CaSensorTagAlarm> CaSensorTagAlarmRepository { get; }
        IGenericRepository<TrLogline> TrLoglineRepository { get; }
        IGenericRepository<TimePlotForTr> TimePlotForTrRepository { get; }
        IGenericRepository<TimePlotForGa> TimePlotForGaRepository { get; }

        // IJ 
        IGenericRepository<IjSensorTag> IjSensorTagRepository { get; }
        /// <summary>
        /// The Ca, Ga and Tc sensor tag repositories sit under the IJ heading.
        /// </summary>
        IGenericRepository<CaSensorTag> CaSensorTagRepository { get; }
        IGenericRepository<TimePlotForIj> TimePlotForIjRepository { get; }
        IGenericRepository<TimePlotForCa> TimePlotForCaRepository { get; }
        IGenericRepository<IjLogline> IjLoglineRepository { get; }
        IGenericRepository<IjSensorTagAlarm> IjSensorTagAlarmRepository { get; }
        IGenericRepository<GaSensorTag> GaSensorTagRepository { get; }
        IGenericRepository<TcSensorTag> TcSensorTagRepository { get; }

        /// <summary>
        /// Returns a string, as do Save in IUnitOfWorkEllanex, StoreLoggerlines, AddOrUpdateLogLine
        /// and AddVolLogLine.
        /// </summary>
        string Save();
        /// <summary>
        /// This and EnableAutoDetect take no arguments, so the setting they change is held by the
        /// instance between calls.
        /// </summary>
        void DisableAutoDetect();
        void EnableAutoDetect();
        /// <summary>
        /// Dispose is declared directly rather than by extending IDisposable, so a using statement
        /// will not accept a variable of this interface type without a cast.
        /// </summary>
        void Dispose();
    }
}
