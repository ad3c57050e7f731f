using ModelLibrary.BinaryHandlerModels;
using MspBinaryHandler.HmcAndMspHandling;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace MspBinaryHandler
{
    /// <summary>
    /// IBinaryHandlerInterface over Hmc and Msp: encodes a header and payload struct into one MSP
    /// frame, and decodes a byte stream of MSP frames into ReceivedMsg objects, reporting every
    /// malformed frame through the DetectedErrorDelegate instead of returning it.
    /// </summary>
    public class BinaryHandlerInterface : IBinaryHandlerInterface
    {
        /// <summary>
        /// Opening and closing marker of every MSP frame; inside a frame it only occurs escaped.
        /// </summary>
        private const byte MspEnd = 0xC0;

        /// <summary>
        /// socketIndex reported by the one-argument DecodeReceivedBinMsg, as ReceivedMsgContainer
        /// passes for data that did not come over a socket.
        /// </summary>
        private const int NoSocketIndex = -10;

        private readonly DetectedErrorDelegate detectedErrorDelegate;

        /// <summary>
        /// detectedErrorDelegate receives the errors of a decode call that passes no delegate of its
        /// own; it may be null.
        /// </summary>
        public BinaryHandlerInterface(DetectedErrorDelegate detectedErrorDelegate)
        {
            this.detectedErrorDelegate = detectedErrorDelegate;
        }

        /// <summary>
        /// One MSP frame (without the 0x04 end of message that the socket receiver looks for) of
        /// hmcHead and myStruct; Hmc sets len and crc. myStruct must be the type tied to hmcHead.cmd.
        /// </summary>
        public static void HmcDataToMsp(HmcHead hmcHead, object myStruct, out List<byte> bytesToSend)
        {
            Hmc.HmcDataToMsp(hmcHead, myStruct, out bytesToSend);
        }

        public List<byte> EnCodeForSending(HmcHead hmcHead, object myStruct)
        {
            List<byte> bytesToSend;
            HmcDataToMsp(hmcHead, myStruct, out bytesToSend);
            return bytesToSend;
        }

        public string ObjectToString(HmcHead hmcHead, object myOutputStruct, bool includePrimeObject)
        {
            return BinaryStructHelpers.ObjectToStringStatic(hmcHead, myOutputStruct, includePrimeObject);
        }

        public List<ReceivedMsg> DecodeReceivedBinMsg(List<byte> receivedBytes)
        {
            return DecodeReceivedBinMsg(receivedBytes, NoSocketIndex, null, null);
        }

        /// <summary>
        /// Splits receivedBytes at the MSP end markers and decodes each frame. A frame that fails the
        /// header or checksum check, whose length differs from its header's len, or whose payload does
        /// not fit the command's payload type is reported as severe and left out; bytes outside any
        /// complete frame are reported as severe too. A known header whose payload type is not known
        /// is kept with a null body and reported as info. detectedError, or when it is null the
        /// constructor's delegate, receives the reports.
        /// </summary>
        public List<ReceivedMsg> DecodeReceivedBinMsg(List<Byte> receivedBytes, int socketIndex, string masterlink, DetectedErrorDelegate detectedError)
        {
            DetectedErrorDelegate report = detectedError ?? detectedErrorDelegate;
            List<ReceivedMsg> receivedMessages = new List<ReceivedMsg>();
            if (receivedBytes == null)
            {
                return receivedMessages;
            }

            List<byte> frameContent = new List<byte>();
            bool frameStarted = false;
            foreach (byte b in receivedBytes)
            {
                if (b != MspEnd)
                {
                    frameContent.Add(b);
                    continue;
                }
                if (frameContent.Count > 0)
                {
                    if (frameStarted)
                    {
                        ReceivedMsg receivedMsg = DecodeFrame(frameContent, socketIndex, masterlink, report);
                        if (receivedMsg != null)
                        {
                            receivedMessages.Add(receivedMsg);
                        }
                    }
                    else
                    {
                        Report(report, socketIndex, masterlink, ErrorCategory.severe,
                               frameContent.Count + " bytes before the first message start were dropped", frameContent);
                    }
                    frameContent.Clear();
                }
                frameStarted = true;
            }
            if (frameContent.Count > 0)
            {
                Report(report, socketIndex, masterlink, ErrorCategory.severe,
                       "message cut short (no end marker), " + frameContent.Count + " bytes dropped", frameContent);
            }
            return receivedMessages;
        }

        /// <summary>
        /// Decodes the bytes between two end markers; null when the frame is dropped.
        /// </summary>
        private ReceivedMsg DecodeFrame(List<byte> frameContent, int socketIndex, string masterlink, DetectedErrorDelegate report)
        {
            List<byte> frame = new List<byte>(frameContent.Count + 2);
            frame.Add(MspEnd);
            frame.AddRange(frameContent);
            frame.Add(MspEnd);

            HmcHead hmcHead;
            List<byte> payload;
            if (!Hmc_cpp.CPP_HmcMspToData(out hmcHead, out payload, frame))
            {
                Report(report, socketIndex, masterlink, ErrorCategory.severe, "message dropped, header or checksum check failed", frame);
                return null;
            }
            if (hmcHead.len != HmcHead.sizeOf_HmcHead + payload.Count)
            {
                Report(report, socketIndex, masterlink, ErrorCategory.severe,
                       "message dropped, header len " + hmcHead.len + " but " + (HmcHead.sizeOf_HmcHead + payload.Count) + " bytes received", frame);
                return null;
            }

            ReceivedMsg receivedMsg = new ReceivedMsg() { MyHmcHead = hmcHead };
            PayloadType payloadType;
            if (PayloadTypes.TryGetValue(hmcHead.cmd, out payloadType))
            {
                if (payload.Count != payloadType.Size)
                {
                    Report(report, socketIndex, masterlink, ErrorCategory.severe,
                           "message dropped, " + hmcHead.cmd + " needs a " + payloadType.Size + " byte payload but has " + payload.Count, frame);
                    return null;
                }
                receivedMsg.MyBodyStruct = payloadType.Decode(payload.ToArray());
            }
            else if (payload.Count > 0)
            {
                Report(report, socketIndex, masterlink, ErrorCategory.info,
                       "no payload type known for " + hmcHead.cmd + ", its " + payload.Count + " payload bytes were not decoded", frame);
            }
            return receivedMsg;
        }

        private static void Report(DetectedErrorDelegate report, int socketIndex, string masterlink, ErrorCategory errorCategory, string message, List<byte> bytes)
        {
            if (report != null)
            {
                report(socketIndex, "Masterlink '" + masterlink + "', socket " + socketIndex + ": " + message + ": " + BitConverter.ToString(bytes.ToArray()), errorCategory);
            }
        }

        private class PayloadType
        {
            public int Size;
            public Func<byte[], object> Decode;
        }

        private static PayloadType Payload<T>() where T : struct
        {
            return new PayloadType() { Size = Marshal.SizeOf(typeof(T)), Decode = bytes => CastingHelper.Deserialize<T>(bytes) };
        }

        /// <summary>
        /// The payload type of each command, the same as Hmc.HmcDataToMsp serializes for it. The
        /// HmcInstant names that equal one of these commands decode the same way.
        /// </summary>
        private static readonly Dictionary<HmcCmd, PayloadType> PayloadTypes = new Dictionary<HmcCmd, PayloadType>()
        {
            { HmcCmd.CMD_HMC_INFO, Payload<HmcInfo>() },
            { HmcCmd.CMD_HMC_MEA_N, Payload<HmcMeaN>() },
            { HmcCmd.CMD_HMC_MEA_AMP_N, Payload<HmcUi32>() },
            { HmcCmd.CMD_HMC_MEA_TSTART, Payload<HmcTime>() },
            { HmcCmd.CMD_HMC_ICL_PR_INFO, Payload<HmcIclPrInfo>() },
            { HmcCmd.CMD_HMC_ICL_ABS_TMAX, Payload<HmcUi8>() },
            { HmcCmd.CMD_HMC_ICL_PR_CAL, Payload<HmcIclPrCal>() },
            { HmcCmd.CMD_HMC_NWK_SETTING, Payload<HmcNwkSetting>() },
            { HmcCmd.CMD_HMC_MEA_PERIOD, Payload<HmcUi16>() },
            { HmcCmd.CMD_HMC_MEA_TMESB_MIN, Payload<HmcMeaTime>() },
            { HmcCmd.CMD_HMC_MEA_TMESB_MAX, Payload<HmcMeaTime>() },
            { HmcCmd.CMD_HMC_MEA_CAMPAIGN, Payload<HmcCampaign>() },
            { HmcCmd.CMD_HMC_RQ_CLOCK, Payload<HmcTrmInfo>() },
            { HmcCmd.CMD_HMC_ICL_CINFO, Payload<HmcIclInfo>() },
            { HmcCmd.CMD_HMC_ICL_PRIME, Payload<HmcIclPrime>() },
            { HmcCmd.CMD_HMC_VL1_INFO, Payload<HmcVl1Info>() },
            { HmcCmd.CMD_HMC_VL1_PRIME, Payload<HmcVl1Prime>() },
            { HmcCmd.CMD_HMC_VL3_INFO, Payload<HmcVl3Info>() },
            { HmcCmd.CMD_HMC_VL3_PRIME, Payload<HmcVl3Prime>() },
            { HmcCmd.CMD_SET_HMC_MEA_AMP_N, Payload<HmcUi32>() },
            { HmcCmd.CMD_SET_HMC_MEA_TSTART, Payload<HmcTime>() },
            { HmcCmd.CMD_SET_HMC_MEA_N, Payload<HmcUi32>() },
            { HmcCmd.CMD_SET_HMC_ICL_PR_INFO, Payload<HmcIclPrInfo>() },
            { HmcCmd.CMD_SET_HMC_ICL_PR_CAL, Payload<HmcIclPrCal>() },
            { HmcCmd.CMD_SET_HMC_NWK_SETTING, Payload<HmcNwkSetting>() },
            { HmcCmd.CMD_SET_HMC_MEA_PERIOD, Payload<HmcUi16>() },
            { HmcCmd.CMD_SET_HMC_MEA_TMESB_MIN, Payload<HmcMeaTime>() },
            { HmcCmd.CMD_SET_HMC_MEA_TMESB_MAX, Payload<HmcMeaTime>() },
            { HmcCmd.CMD_SET_HMC_MEA_CAMPAIGN, Payload<HmcCampaign>() },
            { HmcCmd.CMD_SET_HMC_CLOCK, Payload<HmcUi32>() },
            { HmcCmd.CMD_SET_ENVIRONMENT, Payload<HmcEnvironment>() },
            { HmcCmd.CMD_HMC_IOB_CH_INFO, Payload<HmcIobChannelInfo>() },
            { HmcCmd.CMD_HMC_IOB_CH_EN, Payload<HmcIobChannelInfo>() },
            { HmcCmd.CMD_HMC_ICLC_CINFO, Payload<HmcIclCInfo>() },
            { HmcCmd.CMD_HMC_ICLC_PRIME, Payload<HmcIclCPrime>() },
            { HmcCmd.CMD_HMC_MEASUREMENT_MASK, Payload<HmcMeasurementMask>() },
            { HmcCmd.CMD_HMC_TRM_PRIME, Payload<HmcTrmPrime>() },
            { HmcCmd.CMD_HMC_TRM_PRIME_I, Payload<HmcTrmPrimeInstant>() },
            { HmcCmd.CMD_HMC_ICL_PRIME_I, Payload<HmcIclPrimeInstant>() },
            { HmcCmd.CMD_HMC_ICLC_PRIME_I, Payload<HmcIclCPrimeInstant>() },
            { HmcCmd.CMD_HMC_VL1_PRIME_I, Payload<HmcVl1PrimeInstant>() },
            { HmcCmd.CMD_HMC_ICL_PRIME_GNSS, Payload<HmcIclPrimeGnss>() },
            { HmcCmd.CMD_DFU_INIT, Payload<HmcDfuInit>() },
            { HmcCmd.CMD_DFU_CHUNK, Payload<HmcDfuChunk>() },
            { HmcCmd.CMD_DFU_END, Payload<HmcDfuEnd>() },
            { HmcCmd.CMD_DFU_INIT_ACK, Payload<HmcDfuInitAck>() },
            { HmcCmd.CMD_DFU_CHUNK_ACK, Payload<HmcDfuChunkAck>() },
            { HmcCmd.CMD_DFU_END_ACK, Payload<HmcDfuEndAck>() },
            { HmcCmd.CMD_SURVEY, Payload<HmcSurvey>() },
            { HmcCmd.CMD_GNSS_SET, Payload<HmcUpdateSurvey>() },
            { HmcCmd.CMD_SET_SURVEY, Payload<HmcSurvey>() },
            { HmcCmd.CMD_REQ_SURVEY_STATUS, Payload<HmcSurveyStatus>() },
        };
    }
}
