/*
 * Implements ITimePlot for a voltage sensor tag, holding an optional tag id and an optional key
 * data view id with its navigation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ModelLibrary.Interfaces;

namespace ModelLibrary.Models
{
    /// <summary>
    /// A row of dbo.TimePlotForVoltageLoggers.
    /// </summary>
    public class TimePlotForVoltageLogger : ITimePlot
    {
        public int TimePlotForVoltageLoggerId { get; set; }
        public int? KeyDataViewId { get; set; }
        /// <summary>
        /// Nullable, so a plot can exist with no voltage sensor tag.
        /// </summary>
        public int? VoltageSensorTagId { get; set; }

        public virtual KeyDataView KeyDataView { get; set; }
    }
}
