/*
 * Ties one serial to a customer id with plain properties. Nothing here checks Serial.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ModelLibrary.Interfaces;

namespace ModelLibrary.Models
{
    /// <summary>
    /// A row of dbo.IridiumSatellites.
    /// </summary>
    public class IridiumSatellite
    {
        public int IridiumSatelliteId { get; set; }
        public int CustomerId { get; set; }
        public string Serial { get; set; }
    }
}
