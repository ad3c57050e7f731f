namespace DatabaseLibrary.ModelLibrary.Interfaces
{
    using global::ModelLibrary.Models;

    using CommonNetCode.Helpers;
    using static CommonNetCode.Helpers.ExceptionLogger;

    /// <summary>
    /// A Sensor Tag has position information. The object in the tag list
    /// (of sensor tags for a customer) has this information. The constructed logger
    /// objects within the program is a Sensor Tag "enriched" with Logger information.
    /// When the position changes or when data from the other end is received
    /// this gets updated within the sensor tag list of objects.
    /// Therefore this interface was introduced.
    /// </summary>
    public interface ITagWrapper
    {
        /// <summary>
        /// Writes the new position into the tag entry held in the customer's tag list, so that
        /// enriched logger objects built from it stay current.
        /// </summary>
        void UpdatePositionForTag(Position position);
    }
}
