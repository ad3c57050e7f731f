/*
 * An empty class used as the item type of MessageQueue.
 */
namespace DatabaseLibrary.DataClasses
{
    public class Message
    {
    }
}
