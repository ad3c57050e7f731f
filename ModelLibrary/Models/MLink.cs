/*
 * Describes one linked device with its customer key, nullable activity and activation times and
 * free-text fields, and holds its emails as a navigation collection.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ModelLibrary.Interfaces;

namespace ModelLibrary.Models
{
    /// <summary>
    /// A row of dbo.MLinks.
    /// </summary>
    public class MLink
    {
        public int MLinkId { get; set; }
        public string Emei { get; set; }
        public int CustomerId { get; set; }
        public DateTime? LastActivity { get; set; }
        public string Note { get; set; }
        public string PhoneNb { get; set; }
        public string SmtpUserName { get; set; }
        public DateTime? ActivationDate { get; set; }
        public string SimServiceNumber { get; set; }

        /// <summary>
        /// Virtual, so an ORM proxy can load it lazily; each MLinkEmail points back through its own
        /// MLinkId integer.
        /// </summary>
        public virtual ICollection<MLinkEmail> MLinkEmails { get; set; }
    }
}
