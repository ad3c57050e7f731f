using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ModelLibrary.Interfaces;

namespace ModelLibrary.Models
{
    /// <summary>
    /// A row of dbo.ApplicationVers.
    /// </summary>
    public class ApplicationVer
    {
        public int ApplicationVerId { get; set; }
        [StringLength(128)]
        public string ApplicationVerPolyFrom { get; set; }
        public DateTime? LastWarnUpdateDate { get; set; }

        // The column has the class's own name, which C# does not allow for a member.
        [Column("ApplicationVer")]
        [StringLength(128)]
        public string ApplicationVerName { get; set; }
    }
}
