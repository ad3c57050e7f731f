/*
 * Stores one saved time plot for a probe: name, comment, time range, checkbox and range settings
 * as strings, intensive-measurement data and an optional key data view.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ModelLibrary.Interfaces;

namespace ModelLibrary.Models
{
    /// <summary>
    /// A row of dbo.TimePlots.
    /// </summary>
    public class TimePlot : ITimePlot
    {
        public int TimePlotId { get; set; }
        public int? KeyDataViewId { get; set; }
        public int ProbeId { get; set; }
        public string CheckBoxes { get; set; }
        public string Comment { get; set; }
        /// <summary>
        /// EndTime always has a value, while StartTime and FirstTimeIntensive may be null.
        /// </summary>
        public DateTime EndTime { get; set; }
        public string Name { get; set; }
        public DateTime? StartTime { get; set; }
        public string RangeSettings { get; set; }
        public bool DoesSensorContIntensMeas { get; set; }
        public DateTime? FirstTimeIntensive { get; set; }

        public virtual KeyDataView KeyDataView { get; set; }
    }
}
