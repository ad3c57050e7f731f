/*
 * Holds an optional latitude and longitude with the time they were last updated, and separately
 * the outcome of the latest lookup attempt: its time, whether it succeeded and the error text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ModelLibrary.Interfaces;

namespace ModelLibrary.Models
{
    /// <summary>
    /// A row of dbo.Positions.
    /// </summary>
    public class Position
    {
        public int PositionId { get; set; }
        public double? Latitude { get; set; }
        public double? Longitude { get; set; }
        public DateTime? LastUpdated { get; set; }
        public bool PositionFoundOrDefined { get; set; }
        public DateTime? LastAttempt { get; set; }
        public string MyErrorReason { get; set; }
        public bool SuccessfullLastAttempt { get; set; }
    }
}
