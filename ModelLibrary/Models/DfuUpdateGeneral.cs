/*
 * Holds one update configuration record keyed by DfuUpdateGeneralId: a datatype label and three
 * path and version strings. Each string is limited to 255 characters by StringLength under
 * data-annotation validation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ModelLibrary.Interfaces;

namespace ModelLibrary.Models
{
    /// <summary>
    /// A row of dbo.DfuUpdateGenerals.
    /// </summary>
    public class DfuUpdateGeneral
    {
        public int DfuUpdateGeneralId { get; set; }
        [StringLength(255)]
        public string datatype { get; set; }
        [StringLength(255)]
        public string FtpLatestFWVersionPath { get; set; }
        [StringLength(255)]
        public string FtpTempFWVersion { get; set; }
        [StringLength(255)]
        public string FtpTempFWVersionPath { get; set; }
    }
}
