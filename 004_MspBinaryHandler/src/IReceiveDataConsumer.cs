using ModelLibrary.BinaryHandlerModels;
using System.Collections.Generic;

namespace MspBinaryHandler
{
    /// <summary>
    /// Holds what was received from one client. The member that carries the data depends on
    /// ReceivedTypeOfData: ReceivedBytes, ReceivedMessages, or ReceivedString and SplitStr.
    /// </summary>
    public interface IReceiveDataConsumer
    {
        /// <summary>
        /// get the type of received data that this object contains
        /// </summary>
        ReceivingTypeOfData ReceivedTypeOfData { get; }

        /// <summary>
        /// an object with the data received from a client  (binary serial data)
        /// </summary>
        List<byte> ReceivedBytes { get; }

        /// <summary>
        /// an object with the data received from a client  (list of ECU6100 struct data)
        /// </summary>
        List<ReceivedMsg> ReceivedMessages { get; }

        /// <summary>
        /// an object with the data received from a client  (string data)
        /// </summary>
        string ReceivedString { get;}

        /// <summary>
        /// an object with the data received from a client  (split string data)
        /// </summary>
        List<string> SplitStr { get; }

        /// <summary>
        /// used when one wants to trace/print the data into a list
        /// </summary>
        /// <returns></returns>
        string GetDataAsStringForTracing();

        /// <summary>
        /// used when one wants to log the data into file
        /// </summary>
        /// <returns></returns>
        string GetReceivedBytesAsString();

        /// <summary>
        /// used to check the number of internal data  elements
        /// </summary>
        /// <returns></returns>
        int NbOfElements();

        /// <summary>
        /// get the received data objects as a string representation, maximum are the maxInternalDataElements
        /// </summary>
        /// <param name="maxNumberOFElements"></param>
        /// <returns></returns>
        string ReceivedDataAsString(int? maxNumberOFElements=null);

        /// <summary>
        /// serialized part of the bytes 
        /// </summary>
        /// <param name="startIndex"></param>
        /// <param name="count"></param>
        string ReceivedBytesAsSerialized(int startIndex, int count);

        /// <summary>
        /// this function returns the internal data as external received type: the objects ReceivedMessages or  the objectReceivedString
        /// </summary>
        /// <param name="socketIndex"></param>
        /// <param name="detectedError"></param>
        /// <param name="decodingTimeInMs"></param>
        /// <param name="masterlinkSN"></param>
        /// <returns></returns>
        IReceiveDataConsumer ProvideReceivedMsgAsSocketData(int socketIndex, DetectedErrorDelegate detectedError, out long decodingTimeInMs, string masterlinkSN);

        /// <summary>
        /// manages extra information about the content and nature of the binary data - including what connection it as received over
        /// </summary>
        ReceivedAdditionalInfo ReceivedAdditionalInfo { get; set; }

        /// <summary>
        /// Empties the held data so the object can be reused for the next receive.
        /// </summary>
        void Clear();
    }
}
