/*
 * Implements ITimePlot with only its key and a CA sensor tag id; it holds no other plot data.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ModelLibrary.Interfaces;

namespace ModelLibrary.Models
{
    /// <summary>
    /// A row of dbo.TimePlotForCas.
    /// </summary>
    public class TimePlotForCa : ITimePlot
    {
        public int TimePlotForCaId { get; set; }
        public int CaSensorTagId { get; set; }
    }
}
