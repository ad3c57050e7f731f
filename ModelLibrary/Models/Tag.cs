/*
 * Names one tag in a zone and pipeline, with an optional position and chainage, and links to its
 * pipeline and probes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ModelLibrary.Interfaces;

namespace ModelLibrary.Models
{
    /// <summary>
    /// A row of dbo.Tags.
    /// </summary>
    public class Tag
    {
        public int TagId { get; set; }
        [StringLength(1024)]
        public string Name { get; set; }
        public int ZoneId { get; set; }
        public int PipelineId { get; set; }
        /// <summary>
        /// Both nullable, so a tag may have neither a position nor a chainage.
        /// </summary>
        public int? PositionId { get; set; }
        public double? ChainagePosition { get; set; }

        public virtual Pipeline Pipeline { get; set; }
        public virtual ICollection<Probe> Probes { get; set; }
    }
}
