/*
 * Alarm groups a check can cover; sensor tag alarms are the only one.
 */
namespace ModelLibrary.Interfaces
{
    public enum AlarmsToCheckEnum
    {
        SensortagAlarms,
    }
}
