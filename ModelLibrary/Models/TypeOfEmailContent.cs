/*
 * Lists two kinds of email content, numbered 0 and 1 in declaration order.
 */
namespace ModelLibrary.Models
{
    public enum TypeOfEmailContent
    {
        AlarmInformation,
        DataAccess,
    }
}
