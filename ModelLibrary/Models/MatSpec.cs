/*
 * Records one material result as text of up to 255 characters with a numeric ResultValue, the time
 * it was made, an author of up to 255 characters and a note of up to 2000.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ModelLibrary.Interfaces;

namespace ModelLibrary.Models
{
    /// <summary>
    /// A row of dbo.MatSpecs.
    /// </summary>
    public class MatSpec
    {
        public int MatSpecId { get; set; }
        [StringLength(255)]
        public string Result { get; set; }
        public double ResultValue { get; set; }
        public DateTime When { get; set; }
        [StringLength(255)]
        public string Author { get; set; }
        [StringLength(2000)]
        public string Note { get; set; }
    }
}
