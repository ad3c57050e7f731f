/*
 * Declares only an integer key, so each instance identifies a row and carries no further values.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ModelLibrary.Interfaces;

namespace ModelLibrary.Models
{
    /// <summary>
    /// A row of dbo.ManMeasurements.
    /// </summary>
    public class ManMeasurement
    {
        public int ManMeasurementId { get; set; }
    }
}
