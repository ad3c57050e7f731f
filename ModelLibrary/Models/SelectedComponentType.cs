/*
 * Component choice enumeration in which None is 0, the default value.
 */
namespace ModelLibrary.Models
{
    public enum SelectedComponentType
    {
        None,
        VoltageSensorTag,
        Voltage_1,
        TRMonitor_1,
    }
}
