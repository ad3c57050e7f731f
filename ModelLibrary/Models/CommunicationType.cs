/*
 * Lists communication types; Iridium is the sole member and has value 0.
 */
namespace ModelLibrary.Models
{
    public enum CommunicationType
    {
        Iridium,
    }
}
