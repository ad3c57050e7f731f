/*
 * Maps a table that holds only an identity key. HeavyTraceId is taken as the key by Entity
 * Framework's convention of class name plus Id.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ModelLibrary.Interfaces;

namespace ModelLibrary.Models
{
    /// <summary>
    /// A row of dbo.HeavyTraces.
    /// </summary>
    public class HeavyTrace
    {
        public int HeavyTraceId { get; set; }
    }
}
