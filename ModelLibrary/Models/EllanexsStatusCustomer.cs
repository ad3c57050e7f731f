/*
 * Stores a per-customer snapshot, taken at TimeForCreation, of how many units of one
 * ModemTypeInstatus the customer has and how many of them are active.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ModelLibrary.Interfaces;

namespace ModelLibrary.Models
{
    /// <summary>
    /// A row of dbo.EllanexsStatusCustomers.
    /// </summary>
    public class EllanexsStatusCustomer
    {
        public int EllanexsStatusCustomerId { get; set; }
        public DateTime TimeForCreation { get; set; }
        public ModemTypeInstatus ModemType { get; set; }
        public int CustomerId { get; set; }
        public int NbOfModems { get; set; }
        public int NbOfActiveModems { get; set; }
    }
}
