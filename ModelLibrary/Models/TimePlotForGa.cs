/*
 * Implements ITimePlot with its key and a stored SensorTagId column, unlike the [NotMapped] alias
 * on the sensor tags.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ModelLibrary.Interfaces;

namespace ModelLibrary.Models
{
    /// <summary>
    /// A row of dbo.TimePlotForGas.
    /// </summary>
    public class TimePlotForGa : ITimePlot
    {
        public int TimePlotForGaId { get; set; }
        public int SensorTagId { get; set; }
    }
}
