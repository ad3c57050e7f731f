using ModelLibrary.BinaryHandlerModels;

namespace MspBinaryHandler
{
    /// <summary>
    /// Collects raw bytes from one client until a complete message can be handed on.
    /// </summary>
    public interface IReceiveDataProvider
    {
        string ReceivedString { get; }

        /// <summary>
        /// add bytes from receiver ie from a client. Returns if the buffer is 
        /// nearly full (true) or not (false)
        /// </summary>
        /// <param name="bytes"></param>
        /// <param name="numberOfDataReceived"></param>
        bool AddReceivedBytes(byte[] bytes, int numberOfDataReceived);

        /// <summary>
        /// returns true if whole message having a signal that it is the end has been received, false if it is the start of a message
        /// </summary>
        bool HasEndOfMsgBeenReceived();

        /// <summary>
        /// returns returns true if this object can be given to received queue, false if not
        /// </summary>
        bool ThisObjectContainsACompleteMsg { get; }

        /// <summary>
        /// Resets the buffered bytes so collection starts again for the next message.
        /// </summary>
        void Clear();

        /// <summary>
        /// have all data been handles?
        /// </summary>
        /// <returns></returns>
        bool AreThereAnyDataForFurtherProducing();

        /// <summary>
        /// manages extra information about the content and nature of the binary data - including what connection it as received over
        /// </summary>
        ReceivedAdditionalInfo ReceivedAdditionalInfo { get; set; }

        /// <summary>
        /// When maxNumberOFElements is null, no limit is passed to the call.
        /// </summary>
        string ReceivedDataAsString(int? maxNumberOFElements=null);
    }
}
