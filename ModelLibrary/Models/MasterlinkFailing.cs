/*
 * Records a failing case as a user id string, an IoPort string and a required SleepDate; UserId is
 * text here, unlike the Guid? UserId of ProbeCertificate.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ModelLibrary.Interfaces;

namespace ModelLibrary.Models
{
    /// <summary>
    /// A row of dbo.MasterlinkFailings.
    /// </summary>
    public class MasterlinkFailing
    {
        public int MasterlinkFailingId { get; set; }
        public string UserId { get; set; }
        public string IoPort { get; set; }
        public DateTime SleepDate { get; set; }
    }
}
