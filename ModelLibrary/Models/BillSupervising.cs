/*
 * Keeps the state used to supervise bill generation: a manual-oversight value, an attempt count, a
 * start and end time, a create flag and an optional From/To range.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ModelLibrary.Interfaces;

namespace ModelLibrary.Models
{
    /// <summary>
    /// A row of dbo.BillSupervisings.
    /// </summary>
    public class BillSupervising
    {
        public int BillSupervisingId { get; set; }
        public int BillingToBeManuallyOverseen { get; set; }
        public int NbOfBillGenAttempts { get; set; }
        public DateTime StartTimeForLastGenerateBills { get; set; }
        public DateTime EndTime { get; set; }
        public bool CreateBill { get; set; }
        /// <summary>
        /// From and To are nullable, so a row may have no range, or only one end of it.
        /// </summary>
        public DateTime? From { get; set; }
        public DateTime? To { get; set; }
    }
}
