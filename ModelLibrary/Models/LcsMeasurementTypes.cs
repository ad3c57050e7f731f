namespace ModelLibrary.Models
{
    /// <summary>
    /// Measurement kinds of LCS logger lines under the names the LCS code uses; the values are
    /// those of MeasurementType, since LCS lines store their kind in the same column.
    /// </summary>
    public static class LcsMeasurementTypes
    {
        public const MeasurementType LCS_INTENS_MEAS = MeasurementType.IntensiveMeasurements;
    }
}
