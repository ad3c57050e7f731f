/*
 * Stores an integer SaveInBdAdapters, a program path name capped at 128 characters, and an
 * optional Udate time.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ModelLibrary.Interfaces;

namespace ModelLibrary.Models
{
    /// <summary>
    /// A row of dbo.PathInformations.
    /// </summary>
    public class PathInformation
    {
        public int PathInformationId { get; set; }
        public int SaveInBdAdapters { get; set; }
        [StringLength(128)]
        public string InSirProgramPathName { get; set; }
        public DateTime? Udate { get; set; }
    }
}
