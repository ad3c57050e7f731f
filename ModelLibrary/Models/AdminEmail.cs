/*
 * One email address with one flag per kind of administrative mail, which together say which mails
 * this address takes part in.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ModelLibrary.Interfaces;

namespace ModelLibrary.Models
{
    /// <summary>
    /// A row of dbo.AdminEmails.
    /// </summary>
    public class AdminEmail
    {
        /// <summary>
        /// [Key] is needed because AdminEmailsId, with its extra s, is neither Id nor the class
        /// name plus Id, so the usual key naming convention would not find it.
        /// </summary>
        [Key]
        public int AdminEmailsId { get; set; }
        public bool BbcOfAlarmEmailSentToCust { get; set; }
        public string EmailAddress { get; set; }
        public bool TooManyloggerLines { get; set; }
        public bool TooManySystemErrors { get; set; }
        public bool EllanexStatus { get; set; }
        public bool AlarmEmail { get; set; }
        public bool MasterlinkError { get; set; }
    }
}
