/*
 * Test helpers that feed a message through a fresh ReceiveDataHandler as if it had arrived on a
 * socket, then return the decoded copy that ProvideReceivedMsgAsSocketData produces. A binary
 * header and body are first serialized with HmcDataToMsp. Text is sent as UTF-8 bytes.
 */
using ModelLibrary.BinaryHandlerModels;
using DatabaseLibrary.ModelLibrary.Interfaces;
using System.Text;

namespace MspBinaryHandler.UnitTestHelpers
{
    public static class MasterlinkCommunicationUnitTest
    {
        public static IReceiveDataConsumer BinaryMsgReceivedFromMl(HmcHead hmcHead, object myBody, int myIndex, IRepository repository, DetectedErrorDelegate detectedErrorDel, string masterlinSn)
        {
            System.Collections.Generic.List<byte> serialized;
            BinaryHandlerInterface.HmcDataToMsp(hmcHead, myBody, out serialized);

            // ReceiveDataHandler treats a final byte of 4 as the end of a message. Without it,
            // LastbyteReceived stays false and the provider returns null.
            serialized.Add(0x04); // Add end of message is missing in BinaryHandlerInterface.HmcDataToMsp() 
            var serializedbinarray = serialized.ToArray();
            ReceiveDataHandler receiveHandler = new ReceiveDataHandler(repository);
            receiveHandler.AddReceivedBytes(serializedbinarray, serializedbinarray.Length);
            long decodingTime;
            var IReceiveDataConsumer = receiveHandler.ProvideReceivedMsgAsSocketData(myIndex, detectedErrorDel, out decodingTime, masterlinSn);

            return IReceiveDataConsumer;
        }
        /// <summary>
        /// The text goes down the string path, because valid UTF-8 never contains byte 192. For a
        /// non-null result, msg must itself end with '\x04' and be at least two characters long.
        /// The trailing character is stripped before the text is split on spaces and newlines.
        /// </summary>
        public static IReceiveDataConsumer TextBasedMsgReceivedFromML(string msg, int myIndex, IRepository repository, DetectedErrorDelegate detectedErrorDel, string masterlinSn)
        {
            ReceiveDataHandler receiveHandler = new ReceiveDataHandler(repository);
            byte[] bytes = Encoding.UTF8.GetBytes(msg);
            receiveHandler.AddReceivedBytes(bytes, bytes.Length);
            long decodingTime;
            return receiveHandler.ProvideReceivedMsgAsSocketData(myIndex, detectedErrorDel, out decodingTime, masterlinSn);
        }
    }
}
