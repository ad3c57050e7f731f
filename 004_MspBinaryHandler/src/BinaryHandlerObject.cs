using ModelLibrary.BinaryHandlerModels;
using System;
using System.Collections.Generic;

namespace MspBinaryHandler
{
    /// <summary>
    /// index identifies the source connection the error relates to.
    /// </summary>
    public delegate void DetectedErrorDelegate(int index, string message, ErrorCategory errorCategory);
    /// <summary>
    /// info errors are informational only. severe errors mark data that could not be handled.
    /// </summary>
    public enum ErrorCategory {info, severe}

    /// <summary>
    /// interface to the outside world of this module 
    /// </summary>
    public interface IBinaryHandlerInterface
    {
        /// <summary>
        /// decodes receivedBytes as a serial data struct, and hands it over (as a ordinary struct) to received consumer;
        /// returns an object of received message format
        /// </summary>
        /// <param name="receivedBytes">the bytes to process</param>
        /// <param name="socketIndex">the serial number of the client, so we can respond back to them</param>
        /// <param name="masterlink">the serial number of the master link the socket provided the data for</param>
        /// <param name="detectedError">delegate to process any detected errors</param>
        /// <returns>an object of received message format </returns>
        List<ReceivedMsg> DecodeReceivedBinMsg(List<Byte> receivedBytes, int socketIndex, string masterlink, DetectedErrorDelegate detectedError);

        /// <summary>
        /// as above, for data that did not come over a socket; errors go to the delegate given when the handler was created
        /// </summary>
        List<ReceivedMsg> DecodeReceivedBinMsg(List<Byte> receivedBytes);

        /// <summary>
        /// formats a hmchead object and a data object into a string with readable format
        /// </summary>
        /// <param name="hmcHead">hmc head object - this is always part of the output, it defines the type of data object it is</param>
        /// <param name="myOutputStruct">the struct with the data</param>
        /// <param name="includePrimeObject">if true the object is inserted into the string</param>
        /// <returns>string with all formatted info in a nice way</returns>
        string ObjectToString(HmcHead hmcHead, object myOutputStruct, bool includePrimeObject);

        /// <summary>
        /// packages the content of a struct into a binary data stream
        /// </summary>
        /// <param name="hmcHead">HmcHead object with the HMC</param>
        /// <param name="myStruct">the struct to provide to HMC</param>
        /// <returns>Binary data stream - as a list of bytes</returns>
        List<byte> EnCodeForSending(HmcHead hmcHead, object myStruct);
    }
}
