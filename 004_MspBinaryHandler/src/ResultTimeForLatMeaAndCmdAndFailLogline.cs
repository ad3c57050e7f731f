/*
 * Groups a latest timestamp and its availability flag with the latest HmcCmd and the failing
 * logger lines as received messages.
 */
using ModelLibrary.BinaryHandlerModels;
using System;
using System.Collections.Generic;

namespace MspBinaryHandler
{
    public class ResultTimeForLatMeaAndCmdAndFailLogline
    {
        public bool LatestTimeAvail { get; set; }
        public DateTime? LatestTime { get; set; }
        public HmcCmd? LatestHmcCmd { get; set; }
        public List<ReceivedMsg> FailingLoggerLines { get; set; }
    }
}
