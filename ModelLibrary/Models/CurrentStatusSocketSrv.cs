/*
 * Holds the socket server's status as a client count with last connect and disconnect times.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ModelLibrary.Interfaces;

namespace ModelLibrary.Models
{
    /// <summary>
    /// A row of dbo.CurrentStatusSocketSrvs.
    /// </summary>
    public class CurrentStatusSocketSrv
    {
        [Key]
        public int CurrentSocketStatusId { get; set; }
        public int NumOfSocketClients { get; set; }
        /// <summary>
        /// Connection time may be null, but disconnection time is not nullable and reads
        /// DateTime.MinValue until set.
        /// </summary>
        public DateTime? LastClientConnectionTime { get; set; }
        public DateTime LastClientDisconnectionTime { get; set; }
    }
}
