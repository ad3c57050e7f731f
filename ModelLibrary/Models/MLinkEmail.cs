/*
 * Stores one received email for an MLink, keyed back by MLinkId, with body, subject, an attached
 * file as raw bytes plus its name, and two probe serial strings.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ModelLibrary.Interfaces;

namespace ModelLibrary.Models
{
    /// <summary>
    /// A row of dbo.MLinkEmails.
    /// </summary>
    public class MLinkEmail
    {
        public int MLinkEmailId { get; set; }
        public int MLinkId { get; set; }
        /// <summary>
        /// A long, not a DateTime, unlike the nullable DateTime From below.
        /// </summary>
        public long Received { get; set; }
        public string EmailBody { get; set; }
        public DateTime? From { get; set; }
        public byte[] MldFile { get; set; }
        public string MldFileName { get; set; }
        public string Probe1SN { get; set; }
        public string Probe2SN { get; set; }
        public string Subject { get; set; }
    }
}
