/*
 * Records one logon: the customer key, the login name, a non-nullable activity time, and
 * LogonHandling as a bare integer whose values no enum here defines.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ModelLibrary.Interfaces;

namespace ModelLibrary.Models
{
    /// <summary>
    /// A row of dbo.LogonEvents.
    /// </summary>
    public class LogonEvent
    {
        public int LogonEventId { get; set; }
        public int CustomerId { get; set; }
        public string LoginName { get; set; }
        public DateTime LogonActivityTime { get; set; }
        public int LogonHandling { get; set; }
    }
}
