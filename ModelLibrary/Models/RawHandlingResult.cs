/*
 * Records a handling result text for a customer and file type, with an optional time and user id.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ModelLibrary.Interfaces;

namespace ModelLibrary.Models
{
    /// <summary>
    /// A row of dbo.RawHandlingResults.
    /// </summary>
    public class RawHandlingResult
    {
        public int RawHandlingResultId { get; set; }
        public int CustomerId { get; set; }
        public FileTypes fileType { get; set; }
        /// <summary>
        /// Nullable, so a result row may carry no time at all.
        /// </summary>
        public DateTime? MyDateTime { get; set; }
        public string Name { get; set; }
        public string ResultText { get; set; }
        public string uploadResult { get; set; }
        public Guid? UserId { get; set; }
    }
}
