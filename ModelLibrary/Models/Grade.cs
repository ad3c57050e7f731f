/*
 * The only member, with value 0, and so the default of History.MyGrade.
 */
namespace ModelLibrary.Models
{
    public enum Grade
    {
        Blue_Note_Medium,
    }
}
