/*
 * Holds one email's subject, body and TypeOfContent for a customer, with creation and sending
 * dates. MyStatusForSending, CreatedDate and SentDate are all nullable and stay null until set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ModelLibrary.Interfaces;

namespace ModelLibrary.Models
{
    /// <summary>
    /// A row of dbo.EmailContents.
    /// </summary>
    public class EmailContent
    {
        public int EmailContentId { get; set; }
        public int? MyStatusForSending { get; set; }
        public DateTime? CreatedDate { get; set; }
        public DateTime? SentDate { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }
        public TypeOfEmailContent TypeOfContent { get; set; }
        public int CustomerId { get; set; }
    }
}
