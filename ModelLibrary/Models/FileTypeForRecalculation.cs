/*
 * Tmp1, the only member, has the value 0 and so is every unset field's default.
 */
namespace ModelLibrary.Models
{
    public enum FileTypeForRecalculation
    {
        Tmp1,
    }
}
