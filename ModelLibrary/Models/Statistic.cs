/*
 * Records when a file of a given FileTypes kind was received, and for which customer, by id and
 * name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ModelLibrary.Interfaces;

namespace ModelLibrary.Models
{
    /// <summary>
    /// A row of dbo.Statistics.
    /// </summary>
    public class Statistic
    {
        public int StatisticId { get; set; }
        /// <summary>
        /// Nullable, so a row may lack a customer id while still holding a name.
        /// </summary>
        public int? MyCustomerId { get; set; }
        public string MyCustomerName { get; set; }
        public FileTypes FileType { get; set; }
        public DateTime ReceivedTime { get; set; }
    }
}
