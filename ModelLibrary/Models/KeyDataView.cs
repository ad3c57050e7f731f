/*
 * Keeps maximum, minimum and average as strings of at most 128 characters each, not as numbers.
 * Formatting them when stored and parsing them when read is left to the code that fills and reads
 * this row.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ModelLibrary.Interfaces;

namespace ModelLibrary.Models
{
    /// <summary>
    /// A row of dbo.KeyDataViews.
    /// </summary>
    public class KeyDataView
    {
        public int KeyDataViewId { get; set; }
        /// <summary>
        /// StringLength(128) is checked by data-annotation validation. A longer value fails
        /// validation rather than being cut short here.
        /// </summary>
        [StringLength(128)]
        public string EoffStructureVmax { get; set; }
        [StringLength(128)]
        public string EoffStructureVmin { get; set; }
        [StringLength(128)]
        public string EoffStructureVavg { get; set; }
        [StringLength(128)]
        public string VtrDcMax { get; set; }
        [StringLength(128)]
        public string VtrDcMin { get; set; }
        [StringLength(128)]
        public string VtrDcAvg { get; set; }
        [StringLength(128)]
        public string VtrAcMax { get; set; }
        [StringLength(128)]
        public string VtrAcMin { get; set; }
        [StringLength(128)]
        public string VtrAcAvg { get; set; }
    }
}
