/*
 * Holds one ACM sensor tag's calculated values for one period. Code that reaches it through
 * ICalculatedData can read the thickness fields but not set them; it clears them only through
 * SetTooManyLogLinesDefaultData.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ModelLibrary.Interfaces;
using ModelLibrary.Models;

namespace ModelLibrary.DataClasses
{
    /// <summary>
    /// A row of dbo.CalculatedDataForAcmSensorTags.
    /// </summary>
    public class CalculatedDataForAcmSensorTag : ICalculatedData
    {
        public int CalculatedDataForAcmSensorTagId { get; set; }
        public DateTime? LatestAsDateTime { get; set; }
        public double? Latitude { get; set; }
        public double? Longitude { get; set; }
        /// <summary>
        /// Settable here, although ICalculatedData exposes only a getter, so only code holding this
        /// class can write it.
        /// </summary>
        public double? Thickness { get; set; }
        public DateTime? ThicknessDate { get; set; }
        public bool TooManyLogLines { get; set; }
        public string SetupText { get; set; }
        public DateTime? SetUpTime { get; set; }
        public string SetupTextError { get; set; }
        public bool ShowLinkToRmu { get; set; }
        public DataSource dataSource { get; set; }
        public int? DataSourceId { get; set; }
        public Guid? UserId { get; set; }

        /// <summary>
        /// Clears only the thickness and its date and sets the flag. Location, setup text and data
        /// source keep whatever they held before.
        /// </summary>
        public void SetTooManyLogLinesDefaultData()
        {
            Thickness = null;
            ThicknessDate = null;
            TooManyLogLines = true;
        }
    }
}
