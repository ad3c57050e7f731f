/*
 * Enumeration of probe kinds with a single member, ICLsensor, numbered 0.
 */
namespace ModelLibrary.Models
{
    public enum ProbeTypes
    {
        ICLsensor,
    }
}
