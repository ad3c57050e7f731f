/*
 * Holds a campaign masterlink's integer ReceivedCycles and TotalCycles counts together with a
 * CycleTime.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ModelLibrary.Interfaces;

namespace ModelLibrary.Models
{
    /// <summary>
    /// A row of dbo.CampaignMasterlinks.
    /// </summary>
    public class CampaignMasterlink
    {
        public int CampaignMasterlinkId { get; set; }
        public int ReceivedCycles { get; set; }
        public int TotalCycles { get; set; }
        /// <summary>
        /// Not nullable, so an unset CycleTime is DateTime.MinValue rather than null.
        /// </summary>
        public DateTime CycleTime { get; set; }
    }
}
