namespace ModelLibrary.DataClasses
{
    /// <summary>
    /// A measurement as the voltage logger code classifies it.
    /// </summary>
    public class DataMeasurement
    {
        /// <summary>
        /// Kind of voltage logger line; the numbers are those of ModelLibrary.Models.MeasurementType,
        /// since VoltLogline.MeasurementTypes stores that type.
        /// </summary>
        public enum MeasurementTypeEnum
        {
            Normal = 0,
            Intensive = 1,
        }
    }
}
