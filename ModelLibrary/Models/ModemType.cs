/*
 * Ellanex is 0 and IridiumModem1 is 1 by implicit numbering.
 */
namespace ModelLibrary.Models
{
    public enum ModemType
    {
        Ellanex,
        IridiumModem1,
    }
}
