using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ModelLibrary.Interfaces;

namespace ModelLibrary.Models
{
    /// <summary>
    /// A row of dbo.Zones.
    /// </summary>
    public class Zone
    {
        public int ZoneId { get; set; }
        public int CustomerId { get; set; }
        public DateTime CreationDate { get; set; }
        public DateTime CreationTime { get; set; }
        /// <summary>
        /// The zone's name, kept in the column ZoneName; the data layer queries it as Name
        /// (Repository.GetZone, ValidateZone, AddZone).
        /// </summary>
        [Column("ZoneName")]
        public string Name { get; set; }

        public virtual Customer Customer { get; set; }
    }
}
