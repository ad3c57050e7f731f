/*
 * Callback type the receiver uses to pass on raw message bytes asynchronously.
 */
using System.Threading.Tasks;

namespace CommonNetCode.MessageBroker
{
    public delegate Task HandleReceivedRawDataDel(byte[] byteMsg);
}
