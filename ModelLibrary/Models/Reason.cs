/*
 * Three-value enumeration; its numbers 0 to 2 follow declaration order.
 */
namespace ModelLibrary.Models
{
    public enum Reason
    {
        Server,
        Emailed,
        Sent,
    }
}
