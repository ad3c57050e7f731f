/*
 * Maps one history entry for a customer: a description, when it was received, who did it, a Grade
 * and a HistSource with a source id, and a flag that limits display to supporters.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ModelLibrary.Interfaces;

namespace ModelLibrary.Models
{
    /// <summary>
    /// A row of dbo.Histories.
    /// </summary>
    public class History
    {
        public int HistoryId { get; set; }
        public bool OnlyShowForSupporter { get; set; }
        public string Description { get; set; }
        public DateTime ReceivedTime { get; set; }
        public string WhoHasDoneThis { get; set; }
        public int CustomerId { get; set; }
        public Grade MyGrade { get; set; }
        public int SourceId { get; set; }
        public HistSource myHistSource { get; set; }
    }
}
