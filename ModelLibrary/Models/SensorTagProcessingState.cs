/*
 * Sensor tag states held in MyProcessingState of ReSensorTag and ScSensorTag; the numbers follow
 * declaration order, starting with Unprocessed as 0.
 */
namespace ModelLibrary.Models
{
    public enum SensorTagProcessingState
    {
        Unprocessed,
        Updating,
        BeingUpdated,
        Modified,
        TRIGGERED,
        CalculationRequested,
        RECALCULATION_PENDING,
        RawDataAgregated,
        HandlingLoggerlineRemoval,
        DataHasBeenDeleted,
        DataDeletedStillCorrupted,
    }
}
