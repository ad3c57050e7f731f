namespace ModelLibrary.Models
{
    /// <summary>
    /// Kind of logger line. IntensiveMeasurement is another name for IntensiveMeasurements, so the
    /// filters of 002 and the values written by 004 agree.
    /// </summary>
    public enum MeasurementType
    {
        Normal = 0,
        IntensiveMeasurements = 1,
        IntensiveMeasurement = IntensiveMeasurements,
        Eoff = 2,
        LcsInstant = 3,
    }
}
