/*
 * Status priority levels, numbered in declaration order.
 */
namespace ModelLibrary.Models
{
    public enum StatusPriorityEnum
    {
        /// <summary>
        /// Value 0, so also the default.
        /// </summary>
        Neutral_Normal,
        Error,
    }
}
