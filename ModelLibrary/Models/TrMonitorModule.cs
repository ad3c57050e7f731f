/*
 * Holds one TR monitor module row and implements ILoggerModule: a long run of prefixed ids, flags,
 * texts and times, then the last reported sensor tag, relay, power and alarm settings, the
 * customer, a selected component, the logger serial number and a modem id. It has no methods, so
 * every rule between its columns is left to the code that reads and writes it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ModelLibrary.Interfaces;

namespace ModelLibrary.Models
{
    /// <summary>
    /// A row of dbo.TrMonitorModules.
    /// </summary>
    public class TrMonitorModule : ILoggerModule
    {
        public int TrMonitorModuleId { get; set; }
        /// <summary>
        /// Non-nullable ints such as this one read 0 when unset, unlike the int? columns around
        /// them.
        /// </summary>
        public int TrMonitorModules_Oid { get; set; }
        public int? TrMonitorModules_OptimisticLockField { get; set; }
        public int? TrMonitorModules_GCRecord { get; set; }
        /// <summary>
        /// Non-nullable DateTime, so it holds DateTime.MinValue until assigned, as do the two other
        /// non-nullable DateTime columns below.
        /// </summary>
        public DateTime TrMonitorModules_OptimisticLockFieldInDB { get; set; }
        public int? TrMonitorModules_OptimisticLockFieldDirty { get; set; }
        public int TrMonitorModules_ModuleOId { get; set; }
        public int? IMPwhSection_Oid { get; set; }
        public bool TrMonitorModules_IsCancelled { get; set; }
        public int? TrMonitorModules_CancelledBy { get; set; }
        public int? TrMonitorModules_Animation_OptimisticLockField { get; set; }
        public int? TrMonitorModules_Animation_GCRecord { get; set; }
        public DateTime TrMonitorModules_Animation_OptimisticLockFieldInDB { get; set; }
        public int? TrMonitorModules_Animation_OptimisticLockFieldDirty { get; set; }
        public int? TrMonitorModules_Animation_Duration { get; set; }
        public bool TrMonitorModules_Animation_MState { get; set; }
        /// <summary>
        /// Strings in this class carry no StringLength except LastReportedSensorTagName, so their
        /// length is not checked here.
        /// </summary>
        public string TrMonitorModules_Animation_Messages { get; set; }
        public int? TrMonitorModules_Animation_MissingName { get; set; }
        public int? TrMonitorModules_Animation_TakeToAttendence { get; set; }
        public string TrMonitorModules_Animation_DisersData { get; set; }
        public int? TrMonitorModules_Animation_Speed { get; set; }
        public bool TrMonitorModules_Animation_GCAllDone { get; set; }
        public int? TrMonitorModules_Animation_MissingNameVoice { get; set; }
        public int? TrMonitorModules_Animation_MissingNameMessage { get; set; }
        public int? TrMonitorModules_Animation_TakeToAttendenceMessage { get; set; }
        public int? TrMonitorModules_Animation_TakeToAttendenceVoice { get; set; }
        public int? TrMonitorModules_Animation_MissingCut { get; set; }
        public int? TrMonitorModules_Animation_MissingTypeol { get; set; }
        public string TrMonitorModules_Animation_GenderText { get; set; }
        public int? TrMonitorModules_Gender_Oid { get; set; }
        public int? TrMonitorModules_Animation_Family { get; set; }
        public int? TrMonitorModules_Animation_Middle { get; set; }
        public int? TrMonitorModules_Animation_Middle2 { get; set; }
        public int? TrMonitorModules_Animation_Name { get; set; }
        public string TrMonitorModules_Animation_NameText { get; set; }
        public int? TrMonitorModules_Animation_NewEmployeeNo { get; set; }
        public DateTime TrMonitorModules_Animation_AttendenceTime { get; set; }
        public int? TrMonitorModules_Animation_AttendencesType { get; set; }
        public int? TrMonitorModules_Animation_TransactionTime { get; set; }
        public int? TrMonitorModules_Animation_Attend_Oid { get; set; }
        public int? TrMonitorModules_ULM_Floor_Oid { get; set; }
        /// <summary>
        /// The only nullable DateTime in the class, so it can stay empty while the others cannot.
        /// </summary>
        public DateTime? TimeWhereDataLastWasStored { get; set; }
        /// <summary>
        /// Plain ints, so a new instance reports 0 for both before any value is set.
        /// </summary>
        public int LastReportedSensorTagId { get; set; }
        public int LastReportedComponentType { get; set; }
        /// <summary>
        /// This 512-character validation limit covers this name only.
        /// </summary>
        [StringLength(512)]
        public string LastReportedSensorTagName { get; set; }
        public int RelayReleaseTime { get; set; }
        public bool ActAsInterruptController { get; set; }
        public bool SecondaryPwrEnabled { get; set; }
        public bool EnableAlarmBat { get; set; }
        public bool EnableAlarmPower { get; set; }
        public bool EnableAlarmTamper { get; set; }
        /// <summary>
        /// Plain int with no range check here, so 0 or a negative factor is accepted.
        /// </summary>
        public int PrimaryPwrConversionFactor { get; set; }
        /// <summary>
        /// Required int here, while the sensor tag types hold CustomerId as int?.
        /// </summary>
        public int CustomerId { get; set; }
        public SelectedComponentType MySelectedCompentType { get; set; }
        /// <summary>
        /// Nullable, so a component type can be chosen while no component id is set.
        /// </summary>
        public int? MyComponentId { get; set; }
        public string LoggerSN { get; set; }
        public int? MyModemId { get; set; }
    }
}
