/*
 * Entity holding a key and a NextReturnID counter value.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ModelLibrary.Interfaces;

namespace ModelLibrary.Models
{
    /// <summary>
    /// A row of dbo.SatelliteStates.
    /// </summary>
    public class SatelliteState
    {
        public int SatelliteStateId { get; set; }
        /// <summary>
        /// Plain int with no key attribute, so SatelliteStateId alone is the key.
        /// </summary>
        public int NextReturnID { get; set; }
    }
}
