/*
 * Declares only its integer key, so an instance carries its row identity and nothing more.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ModelLibrary.Interfaces;

namespace ModelLibrary.Models
{
    /// <summary>
    /// A row of dbo.NwkUpdates.
    /// </summary>
    public class NwkUpdate
    {
        public int NwkUpdateId { get; set; }
    }
}
