/*
 * Implements ITimePlot with only its key and an IJ sensor tag id; it holds no other plot data.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ModelLibrary.Interfaces;

namespace ModelLibrary.Models
{
    /// <summary>
    /// A row of dbo.TimePlotForIjs.
    /// </summary>
    public class TimePlotForIj : ITimePlot
    {
        public int TimePlotForIjId { get; set; }
        public int IjSensorTagId { get; set; }
    }
}
