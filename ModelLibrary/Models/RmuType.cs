/*
 * Single-member enumeration; Masterlink takes the default value 0.
 */
namespace ModelLibrary.Models
{
    public enum RmuType
    {
        Masterlink,
    }
}
