/*
 * Plain data row for one billing event: the customer and login, the event time and type, the
 * sensor and RMU type and the RMU serial number, plus many optional columns. StringLength sets the
 * maximum length of the annotated text columns, while the unannotated strings have none.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ModelLibrary.Interfaces;

namespace ModelLibrary.Models
{
    /// <summary>
    /// A row of dbo.BillEvents.
    /// </summary>
    public class BillEvent
    {
        public int BillEventId { get; set; }
        public int DcId { get; set; }
        public DateTime TimeStp { get; set; }
        public int Recharge { get; set; }
        [StringLength(255)]
        public string qrCodeData { get; set; }
        public int? ProcessState { get; set; }
        [StringLength(255)]
        public string ExternalSysEvent { get; set; }
        public int? MyTransId { get; set; }
        [StringLength(128)]
        public string BillNo { get; set; }
        [StringLength(1024)]
        public string FreeText { get; set; }
        [StringLength(1024)]
        public string BillToAddress { get; set; }
        [StringLength(1024)]
        public string ShipToAddress { get; set; }
        public int? ExternalSysResponse { get; set; }
        public int? MqttPublish { get; set; }
        public DateTime? MyTimeStamp { get; set; }
        public int? MyInteger { get; set; }
        [StringLength(1024)]
        public string SensorSerialNo { get; set; }
        public DateTime? ActivationDate { get; set; }
        /// <summary>
        /// These Old columns sit beside the non-nullable MyLifeCycleStatus and the
        /// SubscriptionCategory string further down; both sets are kept, and nothing here copies
        /// between them.
        /// </summary>
        public int? MyLifeCycleStatusOld { get; set; }
        [StringLength(128)]
        public string SubscriptionCategoryOld { get; set; }
        [StringLength(1024)]
        public string PipelineNameOld { get; set; }
        public DateTime? MyTimeStamp2 { get; set; }
        public int? NbOfLoglines { get; set; }
        /// <summary>
        /// A nullable enum, unlike the NbOfLinesForPeriod on CaSensorTag, so a bill event may have
        /// no period set.
        /// </summary>
        public NbOfLoglinesForPeriod? NbOfLinesForPeriod { get; set; }
        public DateTime? NbOfLinesTime { get; set; }
        /// <summary>
        /// From here on every member that is not a string is a non-nullable value type, so each row
        /// carries a customer id, an event time, an event type and the sensor and RMU types.
        /// </summary>
        public int CustomerId { get; set; }
        public string LoginName { get; set; }
        public DateTime TimeForEvent { get; set; }
        public BillEventType MyBillEventType { get; set; }
        public SensorTagType WebApiSensortype { get; set; }
        public RmuType MyRmuType { get; set; }
        public string RmuSerialNumber { get; set; }
        public int MyLifeCycleStatus { get; set; }
        public string SubscriptionCategory { get; set; }
    }
}
