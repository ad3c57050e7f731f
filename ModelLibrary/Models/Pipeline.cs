/*
 * Describes a named pipeline owned by a customer, with optional length and diameter, and holds its
 * tags as a navigation collection.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ModelLibrary.Interfaces;

namespace ModelLibrary.Models
{
    /// <summary>
    /// A row of dbo.Pipelines.
    /// </summary>
    public class Pipeline
    {
        public int PipelineId { get; set; }
        /// <summary>
        /// Required rejects a null, empty or whitespace-only name in validation, and StringLength
        /// allows up to 1024 characters.
        /// </summary>
        [Required, StringLength(1024)]
        public string Name { get; set; }
        public int CustomerId { get; set; }
        public int MyCpId { get; set; }
        public double? PipLength { get; set; }
        public double? PipDiameter { get; set; }

        public virtual ICollection<Tag> Tags { get; set; }
    }
}
