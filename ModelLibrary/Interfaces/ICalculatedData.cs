using System;
using ModelLibrary.Models;

namespace ModelLibrary.Interfaces
{
    /// <summary>
    /// Calculated (averaged and latest) values of a sensor tag for one period.
    /// </summary>
    public interface ICalculatedData
    {
        DateTime? LatestAsDateTime { get; set; }
        double? Latitude { get; set; }
        double? Longitude { get; set; }
        double? Thickness { get; }
        DateTime? ThicknessDate { get; }
        bool TooManyLogLines { get; set; }
        string SetupText { get; set; }
        DateTime? SetUpTime { get; set; }
        string SetupTextError { get; set; }
        bool ShowLinkToRmu { get; set; }
        DataSource dataSource { get; set; }
        int? DataSourceId { get; set; }
        Guid? UserId { get; set; }
        
        /// <summary>
        /// Marks the row as not calculated because the period held too many logger lines, and clears
        /// the values that were calculated before.
        /// </summary>
        void SetTooManyLogLinesDefaultData();
    }
}
