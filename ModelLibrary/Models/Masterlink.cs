/*
 * Describes one device row that points to other rows by integer keys. The alarm, socket, connected
 * module, satellite, position and subscription keys are nullable, while the customer key and
 * activation date are required values. Modem type, connected-module type and communication type
 * are stored as enums.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ModelLibrary.Interfaces;

namespace ModelLibrary.Models
{
    /// <summary>
    /// A row of dbo.Masterlinks.
    /// </summary>
    public class Masterlink
    {
        public int MasterlinkId { get; set; }
        public int? MasterlinkAlarmId { get; set; }
        public string SupportInfo { get; set; }
        public int DfuCondition { get; set; }
        /// <summary>
        /// ModemTypeInstatus declares no named values, so this holds a bare number, 0 unless set.
        /// </summary>
        public ModemTypeInstatus MyType { get; set; }
        public int CustomerId { get; set; }
        public DateTime ActivationDate { get; set; }
        public int? SubscriptionCategoryId { get; set; }
        public string MobileID { get; set; }
        public int MyLifeCycleStatus { get; set; }
        public int? MasterlinkSocketId { get; set; }
        public int? ConnectedModuleId { get; set; }
        public ConnectedModuletype MyConnectedModuletype { get; set; }
        public CommunicationType MyCommunicationType { get; set; }
        public int? IridiumSatelliteId { get; set; }
        public int? PositionId { get; set; }
        public string SimServiceNumber { get; set; }
    }
}
