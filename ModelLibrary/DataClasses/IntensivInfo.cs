using System;
using ModelLibrary.Models;

namespace ModelLibrary.DataClasses
{
    /// <summary>
    /// Time and measurement type of one loggerline, read without the measured values, to show
    /// where intensive measurement periods are. A class, since EF6 AsNoTracking needs one.
    /// </summary>
    public class IntensivInfo
    {
        public DateTime ReceivedTime { get; set; }
        public MeasurementType MyMeasurementType { get; set; }
    }
}
