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
        public string ZoneName { get; set; }
        [NotMapped]
        public string Name { get; set; }

        public virtual Customer Customer { get; set; }
    }
}
