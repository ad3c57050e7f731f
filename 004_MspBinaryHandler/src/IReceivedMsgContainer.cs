using System.Collections.Generic;
using ModelLibrary.Models;
using ModelLibrary.BinaryHandlerModels;

namespace MspBinaryHandler
{
    /// <summary>
    /// Keeps the decoded messages and answers time and count queries about them.
    /// </summary>
    public interface IReceivedMsgContainer
    {
        /// <summary>
        /// called when tcp has got received data from a LISTNER, or from saved data
        /// </summary>
        /// <param name="receivedMessages"></param>
        void SetReceivedMsgs(List<ReceivedMsg> receivedMessages);

        /// <summary>
        /// return the number of received loggerlines
        /// </summary>
        /// <returns></returns>
        uint GetNumberOfReceivedLoggerlines();

        /// <summary>
        /// decodes json or binary HMC msg; used by both data listner and deserializer
        /// </summary>
        /// <param name="content"></param>
        /// <param name="fileTypes"></param>
        /// <returns></returns>
        List<ReceivedMsg> ProcessSerializedBinaryData(string content, FileTypes fileTypes);

        /// <summary>
        /// gets the time string for either the latest received measurement or the command send 
        /// </summary>
        /// <param name="giveMeLatestTime"></param>
        /// <param name="giveMeFailingLoggerline"></param>
        /// <returns></returns>
        ResultTimeForLatMeaAndCmdAndFailLogline GiveMeTimeForLastesMeaAndCommandAndFailLogline(bool giveMeLatestTime, bool giveMeFailingLoggerline);
    }
}
