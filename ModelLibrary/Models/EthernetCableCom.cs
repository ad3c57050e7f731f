/*
 * Maps one row tying a probe id to a connection record. IsComPort flags the port kind, two
 * nullable dates bound the period, and a user name, admin user id and network interface address
 * describe its use.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ModelLibrary.Interfaces;

namespace ModelLibrary.Models
{
    /// <summary>
    /// A row of dbo.EthernetCableComs.
    /// </summary>
    public class EthernetCableCom
    {
        public int EthernetCableComId { get; set; }
        public int ProbeId { get; set; }
        public bool IsComPort { get; set; }
        public DateTime? DateStarted { get; set; }
        public DateTime? DateStopped { get; set; }
        [StringLength(127)]
        public string Username { get; set; }
        public int AdminUserID { get; set; }
        [StringLength(1024)]
        public string NetworkInterfaceIpAddress { get; set; }
    }
}
