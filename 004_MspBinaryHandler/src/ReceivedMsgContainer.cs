/*
 * Keeps a list of decoded messages together with customer, masterlink and modem context, and
 * answers summary questions about that list. A caller first hands over the list with
 * SetReceivedMsgs. GetNumberOfReceivedLoggerlines then counts measurement lines, and
 * GiveMeTimeForLastesMeaAndCommandAndFailLogline finds the newest timestamp, the command that
 * carried it, and the lines whose error code marks an error or warning.
 * ProcessSerializedBinaryData does not touch the stored list: it turns Base64 file content back
 * into bytes, decodes them and returns the messages. Decoder errors and exceptions are written to
 * the repository log.
 */
using DatabaseLibrary.ModelLibrary;
using DatabaseLibrary.ModelLibrary.Interfaces;
using ModelLibrary.BinaryHandlerModels;
using ModelLibrary.DataClasses;
using ModelLibrary.Helpers;
using ModelLibrary.Logging;
using ModelLibrary.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MspBinaryHandler
{
    public class ReceivedMsgContainer : IReceivedMsgContainer
    {
        private int myCustomerId;
        private int? myMasterlinkId;
        private string myModemName;
        /// <summary>
        /// Used in this class only to write log entries, from the decoder error callback and from
        /// the exception handler.
        /// </summary>
        IRepository repository;

        /// <summary>
        /// Stays null until SetReceivedMsgs is called. Both query methods treat null as an empty
        /// result rather than throwing.
        /// </summary>
        List<ReceivedMsg> myReceivedMessages;

        public ReceivedMsgContainer(IRepository repository, int customerId, int? masterlinkId, string modemName)
        {
            this.repository = repository;
            this.myCustomerId = customerId;
            this.myMasterlinkId = masterlinkId;
            this.myModemName = modemName;
        }

        public void SetReceivedMsgs(List<ReceivedMsg> receivedMessages)
        {
            // Stores the caller's list reference without copying it, so later changes the caller
            // makes to that list show up in the query results.
            this.myReceivedMessages = receivedMessages;
        }

        /// <summary>
        /// Logger line which is also handled in Business/Import.cs
        /// Measurements : 0x9d, 0x9f, 0xa1
        /// Connection 0xb2
        /// GPS position: 0xb4,0xb5,0xb6,0xb8,0xb9,0xba
        /// </summary>
        public uint GetNumberOfReceivedLoggerlines()
        {
            uint myLoggerLines = 0;
            if (myReceivedMessages == null)
            {
                return myLoggerLines;
            }
            // Only the header command is checked; the body is never inspected. For example, a list
            // holding IclPrime, TrmPrime and Vl1Prime messages counts 2, because
            // HmcInstantTrmPrime is not among the ten accepted commands.
            foreach (var rcMsg in myReceivedMessages)
            {
                if (rcMsg.MyHmcHead.cmd == HmcCmd.HmcInstantIclPrime ||
                    rcMsg.MyHmcHead.cmd == HmcCmd.HmcInstantVl1Prime ||
                    rcMsg.MyHmcHead.cmd == HmcCmd.HmcInstantVl1PrimeV2 ||
                    rcMsg.MyHmcHead.cmd == HmcCmd.HmcInstantIclCPrimeV2 ||
                    rcMsg.MyHmcHead.cmd == HmcCmd.HmcInstantIclCPrime ||
                    rcMsg.MyHmcHead.cmd == HmcCmd.HmcInstantIclPrimeV2 ||
                    rcMsg.MyHmcHead.cmd == HmcCmd.HmcInstantIclPrimeGnss ||
                    rcMsg.MyHmcHead.cmd == HmcCmd.HmcInstantIclPrimeGnssV2 ||
                    rcMsg.MyHmcHead.cmd == HmcCmd.HmcInstantIclPrimeGeoPoint ||
                    rcMsg.MyHmcHead.cmd == HmcCmd.HmcInstantIclPrimeGnssExtWebV1)
                {
                    myLoggerLines++;
                }
            }
            return myLoggerLines;
        }

        /// <summary>
        /// Maps the decoder's error categories to log severity: severe becomes Critical and every
        /// other category is logged as Verbose.
        /// </summary>
        void MyDetectedErrorDelegate(int index, string message, ErrorCategory errorCategory)
        {
            LogSeverity severity = LogSeverity.Verbose;
            if (errorCategory == ErrorCategory.severe)
            {
                severity = LogSeverity.Critical;
            }

            MWebLogger.Log(
            repository,
            DateTime.UtcNow,
            severity,
            Helper.System,
            message);
        }

        public List<ReceivedMsg> ProcessSerializedBinaryData(string content, FileTypes fileTypes)
        {
            BinaryHandlerInterface serializedData = new BinaryHandlerInterface(MyDetectedErrorDelegate);

            List<byte> deserialized = new List<byte>();
            // These three file types carry the whole payload as a single Base64 string, and it is
            // decoded in one call.
            if (fileTypes == FileTypes.BINARY ||
                fileTypes == FileTypes.CSCBIN ||
                fileTypes == FileTypes.MasterlinkESdeviceJSON)
            {
                deserialized = Convert.FromBase64String(content).ToList();
            }
            else if (fileTypes == FileTypes.MasterlinkES ||
                     fileTypes == FileTypes.MasterlinkES102 ||
                     fileTypes == FileTypes.MasterlinkFTES ||
                     fileTypes == FileTypes.MasterlinkFTES30)
            {
                // These Masterlink types carry several Base64 chunks separated by ",\r\n". Each
                // chunk is decoded on its own and the bytes are joined in order. For example,
                // "AQI=,\r\nAw==" yields the bytes 01 02 03. An invalid chunk makes Convert throw
                // a FormatException.
                var split = content.Split(new string[] { ",\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                var sublist = split.ToList();

                foreach (var item in sublist)
                {
                    var itemInBytes = Convert.FromBase64String(item);
                    if (itemInBytes != null)
                    {
                        deserialized.AddRange(itemInBytes);
                    }
                }
            }
            else
            {
                throw new Exception("Unknown filetype");
            }
            // The bytes go to the decoder as they are. Unlike the socket path in
            // ReceiveDataHandler, no trailing end-of-message byte is removed first. The index is
            // fixed at -10, and the masterlink and error delegate are passed as null.
            List<ReceivedMsg> MyReceivedMessages = serializedData.DecodeReceivedBinMsg(deserialized, -10, null, null);
            return MyReceivedMessages;
        }


        /// <summary>
        /// Only four commands supply a timestamp and an error code, read by casting the body to the
        /// matching struct. Every other command leaves the timestamp at 0 and the error code at
        /// null.
        /// </summary>
        public ResultTimeForLatMeaAndCmdAndFailLogline GiveMeTimeForLastesMeaAndCommandAndFailLogline(bool giveMeLatestTime, bool giveMeFailingLoggerline)
        {
            ResultTimeForLatMeaAndCmdAndFailLogline ret = new ResultTimeForLatMeaAndCmdAndFailLogline();
            ret.FailingLoggerLines = new List<ReceivedMsg>();
            uint lastTimeStamp = 0;
            ret.LatestHmcCmd = null; // Cmd type with latest time stamp
            try
            {
                if (myReceivedMessages == null)
                {
                    ret.LatestTime = null;
                    ret.LatestHmcCmd = null;
                    ret.LatestTimeAvail = false;
                    return ret;
                }
                foreach (var rcMsg in myReceivedMessages)
                {
                    // find the latest message and its time stamp 
                    uint TimeStampOfCmdRector = 0;
                    int? ErrorCodeOfCmdRector = null; /* No error code may defined if CmdRector do not exist */
                    switch (rcMsg.MyHmcHead.cmd)
                    {
                        case HmcCmd.HmcInstantIclPrime:
                            {
                                // If the body is not of the expected struct type, this cast
                                // throws. The catch block then clears the time and command, but
                                // the failing lines already gathered stay in the result.
                                var hmcIclInfo = (HmcIclPrime)rcMsg.MyBodyStruct;
                                TimeStampOfCmdRector = hmcIclInfo.time;
                                ErrorCodeOfCmdRector = hmcIclInfo.errCode;
                                break;
                            }
                        case HmcCmd.HmcInstantIclPrimeGnssExtWebV1:
                            {
                                var hmcIclInfo = (HmcIclPrimeGnss)rcMsg.MyBodyStruct;
                                TimeStampOfCmdRector = hmcIclInfo.time;
                                ErrorCodeOfCmdRector = hmcIclInfo.errCode;
                                break;
                            }
                        case HmcCmd.HmcInstantVl1Prime:
                            {
                                var hmcVl1Info = (HmcVl1Prime)rcMsg.MyBodyStruct;
                                TimeStampOfCmdRector = hmcVl1Info.time;
                                ErrorCodeOfCmdRector = hmcVl1Info.errCode;
                                break;
                            }
                        case HmcCmd.HmcInstantIclCPrimeV2:
                            {
                                var hmcIclCPrime = (HmcIclCPrime)rcMsg.MyBodyStruct;
                                TimeStampOfCmdRector = hmcIclCPrime.time;
                                ErrorCodeOfCmdRector = hmcIclCPrime.errCode;
                                break;
                            }
                        case HmcCmd.HmcInstantTrmPrime:
                        case HmcCmd.HmcInstantIclInfo:
                        case HmcCmd.HmcInstantVl1PrimeV2:
                            {
                                // Do not get the time stamp from these
                                break;
                            }
                        default:
                            {
                                break;
                            }
                    }
                    // With >=, the later of two messages sharing a timestamp wins. A message with
                    // timestamp 0 can also win while nothing newer has been seen. Worked example:
                    // TrmPrime (0), then IclPrime at 100, then Vl1PrimeV2 (0). The first sets the
                    // command to TrmPrime, the second sets 100 and IclPrime, and the third fails
                    // because 0 >= 100 is false.
                    if (TimeStampOfCmdRector >= lastTimeStamp) // >= sub if there are more regs for same time, take last of them 
                    {
                        lastTimeStamp = TimeStampOfCmdRector;
                        ret.LatestHmcCmd = rcMsg.MyHmcHead.cmd;
                    }
                    // Failing lines are gathered only from the four time-bearing commands, because
                    // the error code stays null for all other commands.
                    if (ErrorCodeOfCmdRector != null &&
                        BinaryStructEwiCodeHandler.ErrorCodeContainsErrOrWarn((int)ErrorCodeOfCmdRector))
                    {
                        ret.FailingLoggerLines.Add(rcMsg);
                    }
                }
                // A timestamp of 0 means no time-bearing message was found. The command is reset
                // to null here, so a message that won only with timestamp 0 is not reported.
                if (lastTimeStamp > 0)
                {
                    ret.LatestTime = BinaryStructHelpers.Time_t_AsDateTime(lastTimeStamp);
                    ret.LatestTimeAvail = true;
                    return ret;
                }
                else
                {
                    ret.LatestTime = null;
                    ret.LatestHmcCmd = null;
                    ret.LatestTimeAvail = false;
                    return ret;
                }
            }
            catch (Exception e)
            {
                MWebLogger.Log(repository, DateTime.UtcNow, LogSeverity.Error, Helper.System, "Exception in GiveMeDateTimeForLastesMeasurementAndCommand: " + e?.ToString());
                ret.LatestTime = null;
                ret.LatestHmcCmd = null;
                ret.LatestTimeAvail = false;
                return ret;
            }
        }
    }
}
