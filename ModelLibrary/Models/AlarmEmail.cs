/*
 * Pairs a customer id with two boolean alert flags; CustomerId is non-nullable, so each row names
 * a customer.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ModelLibrary.Interfaces;

namespace ModelLibrary.Models
{
    /// <summary>
    /// A row of dbo.AlarmEmails.
    /// </summary>
    public class AlarmEmail
    {
        public int AlarmEmailId { get; set; }
        public bool AlertMasterlinkHeartBeat { get; set; }
        public int CustomerId { get; set; }
        public bool AlertEmail { get; set; }
    }
}
