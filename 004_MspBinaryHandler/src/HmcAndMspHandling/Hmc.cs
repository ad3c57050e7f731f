/*
 * Builds outgoing HMC messages and checks incoming ones, each carried inside an MSP frame.
 * HmcDataToMsp does the following: it sets the header length from the command, serializes the
 * matching payload struct, computes a CRC-16 over the header-plus-payload bytes after the first
 * two, writes that CRC into the header, and hands the raw bytes to Msp.Msp_RawToMsp for framing.
 * HmcMspToData reverses this. It unwraps the frame with Msp.Msp_MspToRaw, deserializes the header,
 * and recomputes the CRC with the same seed and the same two-byte offset. It returns the bytes
 * after the header only when the CRC matches. Both directions share only the two constants below,
 * so neither method depends on the other having been called.
 */
using ModelLibrary.BinaryHandlerModels;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MspBinaryHandler.HmcAndMspHandling
{
    internal static class Hmc
    {
        /// <summary>
        /// Starting value handed to Crc16.CalcCrc16 both when sending and when checking a received
        /// message. If only one side changes it, the two computed checksums no longer agree and
        /// received messages fail the check in HmcMspToData.
        /// </summary>
        static private uint CRC16_INITIAL_SEED = 0xFFFF;
        /// <summary>
        /// Size of the buffer that Msp_MspToRaw writes the unwrapped bytes into: 255 * 2 = 510
        /// bytes. In HmcMspToData the CRC input array is also sized from this buffer (510 - 2 = 508
        /// bytes), not from the number of bytes actually decoded.
        /// </summary>
        static private int maxLengthOutputMsg = 255 * 2;



        //  (IN) myStruct          ; the struct we need to send, header will be added in this function
        // (OUT) bytesToSend       ; the resulting output msp type message in bytes
        public static void HmcDataToMsp(
            HmcHead hmcHead,
            object myStruct,
            out List<byte> bytesToSend)
        {

            // convert hmc header to array
            byte[] mspHmcData = CastingHelper.Serialize(hmcHead);

            // convert the specific struct to an array
            byte[] mspHmcStruct = null;

            // The length is rebuilt on every call rather than taken from the caller. It starts at
            // the header size, and the matching case below adds the size of its payload struct, so
            // len counts header plus payload. For example, a 10-byte header with a 4-byte payload
            // would give len 14. Commands that carry no payload keep len at the header size alone.
            hmcHead.len = (ushort)HmcHead.sizeOf_HmcHead;

            // Each command that carries data selects one payload type: its size is added to len,
            // and myStruct is cast to that type and serialized. The cast throws when myStruct is
            // of another type, or when it is null and the type is a value type, so the caller must
            // pass the struct that belongs to hmcHead.cmd. Commands with no case, and the ACK and
            // request commands listed at the end, leave mspHmcStruct null and produce a
            // header-only message.
            switch (hmcHead.cmd)
            {
                case HmcCmd.CMD_HMC_INFO:
                    hmcHead.len += (ushort)HmcInfo.sizeOf_HmcInfo;
                    mspHmcStruct = CastingHelper.Serialize((HmcInfo)myStruct);
                    break;
                case HmcCmd.CMD_HMC_MEA_N:
                    hmcHead.len += (ushort)HmcMeaN.sizeOf_HmcMeaN;
                    mspHmcStruct = CastingHelper.Serialize((HmcMeaN)myStruct);
                    break;
                // The measurement count and the amplitude count travel in different shapes:
                // CMD_HMC_MEA_N uses HmcMeaN, while this command uses the generic HmcUi32 wrapper.
                case HmcCmd.CMD_HMC_MEA_AMP_N:
                    hmcHead.len += (ushort)HmcUi32.sizeOf_HmcUi32;
                    mspHmcStruct = CastingHelper.Serialize((HmcUi32)myStruct);
                    break;
                case HmcCmd.CMD_HMC_MEA_TSTART:
                    hmcHead.len += (ushort)HmcTime.sizeOf_HmcTime;
                    mspHmcStruct = CastingHelper.Serialize((HmcTime)myStruct);
                    break;
                case HmcCmd.CMD_HMC_ICL_PR_INFO:
                    hmcHead.len += (ushort)HmcIclPrInfo.sizeOf_HmcIclPrInfo;
                    mspHmcStruct = CastingHelper.Serialize((HmcIclPrInfo)myStruct);
                    break;
                // One of the generic single-value wrappers (HmcUi8, HmcUi16, HmcUi32) used when a
                // command carries only one number.
                case HmcCmd.CMD_HMC_ICL_ABS_TMAX:
                    hmcHead.len += (ushort)HmcUi8.sizeOf_HmcUi8;
                    mspHmcStruct = CastingHelper.Serialize((HmcUi8)myStruct);
                    break;
                case HmcCmd.CMD_HMC_ICL_PR_CAL:
                    hmcHead.len += (ushort)HmcIclPrCal.sizeOf_HmcIclPrCal;
                    mspHmcStruct = CastingHelper.Serialize((HmcIclPrCal)myStruct);
                    break;
                case HmcCmd.CMD_HMC_NWK_SETTING:
                    hmcHead.len += (ushort)HmcNwkSetting.sizeOf_HmcNwkSetting;
                    mspHmcStruct = CastingHelper.Serialize((HmcNwkSetting)myStruct);
                    break;
                case HmcCmd.CMD_HMC_MEA_PERIOD:
                    hmcHead.len += (ushort)HmcUi16.sizeOf_HmcUi16;
                    mspHmcStruct = CastingHelper.Serialize((HmcUi16)myStruct);
                    break;

                // Deprecated from here
                case HmcCmd.CMD_HMC_MEA_TMESB_MIN:
                    hmcHead.len += (ushort)HmcMeaTime.sizeOf_HmcMeaTime;
                    mspHmcStruct = CastingHelper.Serialize((HmcMeaTime)myStruct);
                    break;
                // The minimum and maximum variants share HmcMeaTime, so the same struct type and
                // the same len increment apply to both.
                case HmcCmd.CMD_HMC_MEA_TMESB_MAX:
                    hmcHead.len += (ushort)HmcMeaTime.sizeOf_HmcMeaTime;
                    mspHmcStruct = CastingHelper.Serialize((HmcMeaTime)myStruct);
                    break;
                case HmcCmd.CMD_HMC_MEA_CAMPAIGN:
                    hmcHead.len += (ushort)HmcCampaign.sizeOf_HmcCampaign;
                    mspHmcStruct = CastingHelper.Serialize((HmcCampaign)myStruct);
                    break;
                case HmcCmd.CMD_HMC_RQ_CLOCK:
                    hmcHead.len += (ushort)HmcTrmInfo.sizeOf_HmcTrmInfo;
                    mspHmcStruct = CastingHelper.Serialize((HmcTrmInfo)myStruct);
                    break;
                case HmcCmd.CMD_HMC_ICL_CINFO:
                    hmcHead.len += (ushort)HmcIclInfo.sizeOf_HmcIclInfo;
                    mspHmcStruct = CastingHelper.Serialize((HmcIclInfo)myStruct);
                    break;
                case HmcCmd.CMD_HMC_ICL_PRIME:
                    hmcHead.len += (ushort)HmcIclPrime.sizeOf_HmcIclPrime;
                    mspHmcStruct = CastingHelper.Serialize((HmcIclPrime)myStruct);
                    break;
                // Deprecated to here

                case HmcCmd.CMD_HMC_VL1_INFO:
                    hmcHead.len += (ushort)HmcVl1Info.sizeOf_HmcVl1Info;
                    mspHmcStruct = CastingHelper.Serialize((HmcVl1Info)myStruct);
                    break;
                case HmcCmd.CMD_HMC_VL1_PRIME:
                    hmcHead.len += (ushort)HmcVl1Prime.sizeOf_HmcVl1Prime;
                    mspHmcStruct = CastingHelper.Serialize((HmcVl1Prime)myStruct);
                    break;
                case HmcCmd.CMD_HMC_VL3_INFO:
                    hmcHead.len += (ushort)HmcVl3Info.sizeOf_HmcVl3Info;
                    mspHmcStruct = CastingHelper.Serialize((HmcVl3Info)myStruct);
                    break;
                case HmcCmd.CMD_HMC_VL3_PRIME:
                    hmcHead.len += (ushort)HmcVl3Prime.sizeOf_HmcVl3Prime;
                    mspHmcStruct = CastingHelper.Serialize((HmcVl3Prime)myStruct);
                    break;
                case HmcCmd.CMD_SET_HMC_MEA_AMP_N:
                    hmcHead.len += (ushort)HmcUi32.sizeOf_HmcUi32;
                    mspHmcStruct = CastingHelper.Serialize((HmcUi32)myStruct);
                    break;
                case HmcCmd.CMD_SET_HMC_MEA_TSTART:
                    hmcHead.len += (ushort)HmcTime.sizeOf_HmcTime;
                    mspHmcStruct = CastingHelper.Serialize((HmcTime)myStruct);
                    break;
                // The set variant of the measurement count sends a plain HmcUi32, not the HmcMeaN
                // used by CMD_HMC_MEA_N, so the two commands need different objects from the
                // caller.
                case HmcCmd.CMD_SET_HMC_MEA_N:
                    hmcHead.len += (ushort)HmcUi32.sizeOf_HmcUi32;
                    mspHmcStruct = CastingHelper.Serialize((HmcUi32)myStruct);
                    break;
                case HmcCmd.CMD_SET_HMC_ICL_PR_INFO:
                    hmcHead.len += (ushort)HmcIclPrInfo.sizeOf_HmcIclPrInfo;
                    mspHmcStruct = CastingHelper.Serialize((HmcIclPrInfo)myStruct);
                    break;
                case HmcCmd.CMD_SET_HMC_ICL_PR_CAL:
                    hmcHead.len += (ushort)HmcIclPrCal.sizeOf_HmcIclPrCal;
                    mspHmcStruct = CastingHelper.Serialize((HmcIclPrCal)myStruct);
                    break;
                case HmcCmd.CMD_SET_HMC_NWK_SETTING:
                    hmcHead.len += (ushort)HmcNwkSetting.sizeOf_HmcNwkSetting;
                    mspHmcStruct = CastingHelper.Serialize((HmcNwkSetting)myStruct);
                    break;
                case HmcCmd.CMD_SET_HMC_MEA_PERIOD:
                    hmcHead.len += (ushort)HmcUi16.sizeOf_HmcUi16;
                    mspHmcStruct = CastingHelper.Serialize((HmcUi16)myStruct);
                    break;

                // Deprecated from here
                case HmcCmd.CMD_SET_HMC_MEA_TMESB_MIN:
                    hmcHead.len += (ushort)HmcMeaTime.sizeOf_HmcMeaTime;
                    mspHmcStruct = CastingHelper.Serialize((HmcMeaTime)myStruct);
                    break;
                case HmcCmd.CMD_SET_HMC_MEA_TMESB_MAX:
                    hmcHead.len += (ushort)HmcMeaTime.sizeOf_HmcMeaTime;
                    mspHmcStruct = CastingHelper.Serialize((HmcMeaTime)myStruct);
                    break;
                case HmcCmd.CMD_SET_HMC_MEA_CAMPAIGN:
                    hmcHead.len += (ushort)HmcCampaign.sizeOf_HmcCampaign;
                    mspHmcStruct = CastingHelper.Serialize((HmcCampaign)myStruct);
                    break;
                // Setting the clock sends a single HmcUi32, whereas CMD_HMC_RQ_CLOCK above
                // serializes an HmcTrmInfo.
                case HmcCmd.CMD_SET_HMC_CLOCK:
                    hmcHead.len += (ushort)HmcUi32.sizeOf_HmcUi32;
                    mspHmcStruct = CastingHelper.Serialize((HmcUi32)myStruct);
                    break;
                case HmcCmd.CMD_SET_ENVIRONMENT:
                    hmcHead.len += (ushort)HmcEnvironment.sizeOf_HmcEnvironment;
                    mspHmcStruct = CastingHelper.Serialize((HmcEnvironment)myStruct);
                    break;
                // Deprecated to here

                case HmcCmd.CMD_HMC_IOB_CH_INFO:
                    hmcHead.len += (ushort)HmcIobChannelInfo.sizeOf_HmcIobChannelInfo;
                    mspHmcStruct = CastingHelper.Serialize((HmcIobChannelInfo)myStruct);
                    break;
                // Enabling a channel reuses HmcIobChannelInfo, the same payload as the channel
                // info command, so both add the same length.
                case HmcCmd.CMD_HMC_IOB_CH_EN:
                    hmcHead.len += (ushort)HmcIobChannelInfo.sizeOf_HmcIobChannelInfo;
                    mspHmcStruct = CastingHelper.Serialize((HmcIobChannelInfo)myStruct);
                    break;
                case HmcCmd.CMD_HMC_ICLC_CINFO:
                    hmcHead.len += (ushort)HmcIclCInfo.sizeOf_HmcIclCInfo;
                    mspHmcStruct = CastingHelper.Serialize((HmcIclCInfo)myStruct);
                    break;
                case HmcCmd.CMD_HMC_ICLC_PRIME:
                    hmcHead.len += (ushort)HmcIclCPrime.sizeOf_HmcIclCPrime;
                    mspHmcStruct = CastingHelper.Serialize((HmcIclCPrime)myStruct);
                    break;
                case HmcCmd.CMD_HMC_MEASUREMENT_MASK:
                    hmcHead.len += (ushort)HmcMeasurementMask.sizeOf_HmcMeasurementMask;
                    mspHmcStruct = CastingHelper.Serialize((HmcMeasurementMask)myStruct);
                    break;
                case HmcCmd.CMD_HMC_TRM_PRIME:
                    hmcHead.len += (ushort)HmcTrmPrime.sizeOf_HmcTrmPrime;
                    mspHmcStruct = CastingHelper.Serialize((HmcTrmPrime)myStruct);
                    break;
                case HmcCmd.CMD_HMC_TRM_PRIME_I:
                    hmcHead.len += (ushort)HmcTrmPrimeInstant.sizeOf_HmcTrmPrimeInstant;
                    mspHmcStruct = CastingHelper.Serialize((HmcTrmPrimeInstant)myStruct);
                    break;
                case HmcCmd.CMD_HMC_ICL_PRIME_I:
                    hmcHead.len += (ushort)HmcIclPrimeInstant.sizeOf_HmcIclPrimeInstant;
                    mspHmcStruct = CastingHelper.Serialize((HmcIclPrimeInstant)myStruct);
                    break;
                case HmcCmd.CMD_HMC_ICLC_PRIME_I:
                    hmcHead.len += (ushort)HmcIclCPrimeInstant.sizeOf_HmcIclCPrimeInstant;
                    mspHmcStruct = CastingHelper.Serialize((HmcIclCPrimeInstant)myStruct);
                    break;
                case HmcCmd.CMD_HMC_VL1_PRIME_I:
                    hmcHead.len += (ushort)HmcVl1PrimeInstant.sizeOf_HmcVl1PrimeInstant;
                    mspHmcStruct = CastingHelper.Serialize((HmcVl1PrimeInstant)myStruct);
                    break;
                case HmcCmd.CMD_HMC_ICL_PRIME_GNSS:
                    hmcHead.len += (ushort)HmcIclPrimeGnss.sizeOf_HmcIclPrimeGnss;
                    mspHmcStruct = CastingHelper.Serialize((HmcIclPrimeGnss)myStruct);
                    break;

                // The DFU init, chunk and end commands and their ACKs all carry a payload here,
                // unlike the ACK commands at the end of the switch, which are sent header-only.
                case HmcCmd.CMD_DFU_INIT:
                    hmcHead.len += (ushort)HmcDfuInit.sizeOf_HmcDfuInit;
                    mspHmcStruct = CastingHelper.Serialize((HmcDfuInit)myStruct);
                    break;
                case HmcCmd.CMD_DFU_CHUNK:
                    hmcHead.len += (ushort)HmcDfuChunk.sizeOf_HmcDfuChunk;
                    mspHmcStruct = CastingHelper.Serialize((HmcDfuChunk)myStruct);
                    break;
                case HmcCmd.CMD_DFU_END:
                    hmcHead.len += (ushort)HmcDfuEnd.sizeOf_HmcDfuEnd;
                    mspHmcStruct = CastingHelper.Serialize((HmcDfuEnd)myStruct);
                    break;
                case HmcCmd.CMD_DFU_INIT_ACK:
                    hmcHead.len += (ushort)HmcDfuInitAck.sizeOf_HmcDfuInitAck;
                    mspHmcStruct = CastingHelper.Serialize((HmcDfuInitAck)myStruct);
                    break;
                case HmcCmd.CMD_DFU_CHUNK_ACK:
                    hmcHead.len += (ushort)HmcDfuChunkAck.sizeOf_HmcDfuChunkAck;
                    mspHmcStruct = CastingHelper.Serialize((HmcDfuChunkAck)myStruct);
                    break;
                case HmcCmd.CMD_DFU_END_ACK:
                    hmcHead.len += (ushort)HmcDfuEndAck.sizeOf_HmcDfuEndAck;
                    mspHmcStruct = CastingHelper.Serialize((HmcDfuEndAck)myStruct);
                    break;
                // CMD_SURVEY and CMD_SET_SURVEY both serialize HmcSurvey, while CMD_GNSS_SET uses
                // HmcUpdateSurvey.
                case HmcCmd.CMD_SURVEY:
                    hmcHead.len += (ushort)HmcSurvey.sizeOf_HmcSurvey;
                    mspHmcStruct = CastingHelper.Serialize((HmcSurvey)myStruct);
                    break;
                case HmcCmd.CMD_GNSS_SET:
                    hmcHead.len += (ushort)HmcUpdateSurvey.sizeOf_HmcUpdateSurvey;
                    mspHmcStruct = CastingHelper.Serialize((HmcUpdateSurvey)myStruct);
                    break;
                case HmcCmd.CMD_SET_SURVEY:
                    hmcHead.len += (ushort)HmcSurvey.sizeOf_HmcSurvey;
                    mspHmcStruct = CastingHelper.Serialize((HmcSurvey)myStruct);
                    break;
                // The survey status request carries an HmcSurveyStatus payload, not just the
                // header.
                case HmcCmd.CMD_REQ_SURVEY_STATUS:
                    hmcHead.len += (ushort)HmcSurveyStatus.sizeOf_HmcSurveyStatus;
                    mspHmcStruct = CastingHelper.Serialize((HmcSurveyStatus)myStruct);
                    break;

                ////////////////////////////////////////////////////////////////
                ////////////////////////////////////////////////////////////////
                ///                Nothing to be added here
                ////////////////////////////////////////////////////////////////
                ////////////////////////////////////////////////////////////////

                case HmcCmd.CMD_HMC_INFO_ACK :
                    // Not received
                    break;
                // Like every case from here to the end of the switch, this leaves len at the
                // header size and mspHmcStruct null, so the message sent is the header alone.
                case HmcCmd.CMD_HMC_MEA_N_ACK:
                    // Not received
                    break;
                case HmcCmd.CMD_HMC_MEA_TMESB_MIN_ACK:
                    // Not received
                    break;
                case HmcCmd.CMD_HMC_MEA_TMESB_MAX_ACK:
                    // Not received
                    break;
                case HmcCmd.CMD_HMC_MEA_AMP_N_ACK:
                    // Not received
                    break;
                case HmcCmd.CMD_HMC_MEA_TSTART_ACK:
                    // Not received
                    break;
                case HmcCmd.CMD_HMC_MEA_CAMPAIGN_ACK:
                    // Not received
                    break;
                case HmcCmd.CMD_HMC_ICL_PR_INFO_ACK:
                    // Not received
                    break;
                case HmcCmd.CMD_HMC_ICL_ABS_TMAX_ACK:
                    // Not received
                    break;
                case HmcCmd.CMD_HMC_ICL_PR_CAL_ACK:
                    // Not received
                    break;
                case HmcCmd.CMD_HMC_NWK_SETTING_ACK:
                    // Not received
                    break;
                case HmcCmd.CMD_HMC_MEA_PERIOD_ACK:
                    // Not received
                    break;
                case HmcCmd.CMD_HMC_RQ_CLOCK_ACK:
                    // Not received
                    break;
                case HmcCmd.CMD_HMC_ICL_CINFO_ACK:
                    // Not received
                    break;
                case HmcCmd.CMD_HMC_ICL_PRIME_ACK:
                    // Not received
                    break;
                case HmcCmd.CMD_HMC_VL1_INFO_ACK:
                    // Not received
                    break;
                case HmcCmd.CMD_HMC_VL1_PRIME_ACK:
                    // Not received
                    break;
                case HmcCmd.CMD_HMC_VL3_INFO_ACK:
                    // Not received
                    break;
                case HmcCmd.CMD_HMC_VL3_PRIME_ACK:
                    // Not received
                    break;
                case HmcCmd.CMD_SET_HMC_MEA_AMP_N_ACK:
                    // Not received
                    break;
                case HmcCmd.CMD_SET_HMC_MEA_TSTART_ACK:
                    // Not received
                    break;
                case HmcCmd.CMD_SET_HMC_ICL_PR_INFO_ACK:
                    // Not received
                    break;
                case HmcCmd.CMD_SET_HMC_ICL_PR_CAL_ACK:
                    // Not received
                    break;
                case HmcCmd.CMD_SET_HMC_NWK_SETTING_ACK:
                    // Not received
                    break;
                case HmcCmd.CMD_SET_HMC_MEA_PERIOD_ACK:
                    // Not received
                    break;
                case HmcCmd.CMD_SET_HMC_MEA_TMESB_MIN_ACK:
                    // Not received
                    break;
                case HmcCmd.CMD_SET_HMC_MEA_TMESB_MAX_ACK:
                    // Not received
                    break;
                case HmcCmd.CMD_SET_HMC_MEA_CAMPAIGN_ACK:
                    // Not received
                    break;
                case HmcCmd.CMD_SET_HMC_CLOCK_ACK:
                    // Not received
                    break;
                case HmcCmd.CMD_SET_ENVIRONMENT_ACK:
                    // Not received
                    break;
                case HmcCmd.CMD_HMC_IOB_CH_INFO_ACK:
                    // Not received
                    break;
                // A request command, but it is grouped with the ACKs and so is also sent as a bare
                // header.
                case HmcCmd.CMD_HMC_IOB_CH_INFO_RQ:
                    // Not received
                    break;
                case HmcCmd.CMD_HMC_IOB_CH_EN_ACK:
                    // Not received
                    break;
                case HmcCmd.CMD_HMC_ICLC_CINFO_ACK:
                    // Not received
                    break;
                case HmcCmd.CMD_HMC_ICLC_PRIME_ACK:
                    // Not received
                    break;
                case HmcCmd.CMD_HMC_MEASUREMENT_MASK_ACK:
                    // Not received
                    break;
                case HmcCmd.CMD_HMC_ICL_PRIME_GNSS_ACK:
                    // Not received
                    break;
                // Abort and its ACK carry no payload, unlike the other DFU commands above.
                case HmcCmd.CMD_DFU_ABORT:
                    // Not received
                    break;
                case HmcCmd.CMD_DFU_ABORT_ACK:
                    // Not received
                    break;
                case HmcCmd.CMD_SET_SURVEY_ACK:
                    // Not received
                    break;
                case HmcCmd.CMD_GNSS_SET_ACK:
                    // Not received
                    break;
                case HmcCmd.CMD_REQ_SURVEY_STATUS_ACK:
                    // Not received
                    break;
            }
            // The header is serialized again so the checksum input holds the len set above, as
            // the receiver's header does.
            mspHmcData = CastingHelper.Serialize(hmcHead);
            // Header and payload are joined here only to form the checksum input; the bytes
            // actually sent are assembled again below, once the crc is set.
            byte[] mspData = null;
            // For a header-only command, mspData is just the serialized header, and the checksum
            // covers its bytes after the first two.
            if (mspHmcStruct != null)
            {
                mspData = mspHmcData.Concat(mspHmcStruct).ToArray();
            }
            else
            {
                mspData = mspHmcData;
            }

            // Convert an array to another array
            // The elements from index 2: can be copied to another array
            byte[] crcArrBytes = new byte[mspData.Length - 2];
            // The first two serialized bytes are left out of the checksum input, so whatever they
            // hold at this point does not change the result. The receiver skips the same two
            // bytes, and that shared offset is what lets the two checksums match.
            System.Array.Copy(mspData, 2, crcArrBytes, 0, mspData.Length - 2);
            // The byte count is len - 2, which equals crcArrBytes.Length when len agrees with the
            // serialized sizes. For example, len 14 gives 12 bytes, covering indices 2 through 13
            // of mspData.
            hmcHead.crc = Crc16.CalcCrc16(hmcHead.len - 2, crcArrBytes, CRC16_INITIAL_SEED);

            // The header is serialized a third time so that the outgoing bytes carry both the len
            // set above and the crc just computed.
            byte[] mspHmcDataWithStruct = CastingHelper.Serialize(hmcHead);
            if (mspHmcStruct != null)
            {
                // The payload appended here is the same array that went into the checksum, so the
                // bytes sent after the header are the bytes that were checked.
                mspHmcDataWithStruct = mspHmcDataWithStruct.Concat(mspHmcStruct).ToArray();
            }

            // Msp.Msp_RawToMsp wraps the whole raw header-plus-payload array into an MSP frame and
            // fills bytesToSend with the result.
            Msp.Msp_RawToMsp(mspHmcDataWithStruct, mspHmcDataWithStruct.Length, out bytesToSend);
        }

        ///////////////////////////////////////////////
        //                Msp to Hmc
        ///////////////////////////////////////////////
        //
        // This function converts received mspBytes into a hmc message and msp
        // outputs
        //  (IN) receivedMspBytes    ; The received message
        //  (OUT) hmcHead            ; The hmc header of the received message
        // (OUT) outputHmcMsgBytes   ; The hmc struct bytes of the received message (null
        //       if the message was dropped)
        // (OUT) return value = false; the received hmc msg was dropped (header and
        //       crc check failed) return true; the received hmc msg was proper
        public static bool HmcMspToData(
            out HmcHead hmcHead,
            out List<byte> outputHmcMsgBytes,
            List<byte> receivedMspBytes)
        {

            // Assigned first because an out parameter must be set before any return. On the early
            // return below, the caller therefore gets a default header.
            hmcHead = new HmcHead();

            // To byte array
            byte[] receivedMspData = receivedMspBytes.ToArray();

            ////////////////////////////////////////
            // MSP TO RAW ---> Remove MSP Headers //
            ////////////////////////////////////////
            int outputMaxNmrOfDatabytes;
            // A fixed 510-byte buffer: Msp_MspToRaw writes the decoded bytes at its start and
            // reports how many it wrote in outputMaxNmrOfDatabytes.
            byte[] mspMessageSendingBytes = new byte[maxLengthOutputMsg];

            // When Msp_MspToRaw returns false, the message is dropped with null bytes, a default
            // header and a false result, before any CRC work.
            if (!Msp.Msp_MspToRaw(receivedMspData, receivedMspData.Length, mspMessageSendingBytes,
                                  out outputMaxNmrOfDatabytes))
            {
                outputHmcMsgBytes = null;
                return false;
            }

            //////////////////////////
            // Convert the msp bytes to a hmc msg and struct
            //////////////////////////

            // There are bytes outside of the received data in mspMessageSendingBytes
            // Which we need to get rid of (note that they are 0 anyway)
            byte[] mspMessageSendingBytesSizeResized = new byte[outputMaxNmrOfDatabytes];

            // Trimming to the decoded count makes the payload slice further down end exactly at
            // the received data.
            Array.Copy(mspMessageSendingBytes, 0, mspMessageSendingBytesSizeResized, 0, outputMaxNmrOfDatabytes);

            ////////////////////////
            //////////////////////////
            // Fill hmc header struct
            //////////////////////////
            byte[] mspMessageSendingBytesHmcHead = new byte[HmcHead.sizeOf_HmcHead];

            // Get the first sizeOf_HmcHead bytes from output array.
            Array.Copy(mspMessageSendingBytesSizeResized,
                       0L,
                       mspMessageSendingBytesHmcHead,
                       0L,
                       HmcHead.sizeOf_HmcHead);

            // The header fields come from the first sizeOf_HmcHead decoded bytes. If fewer bytes
            // were decoded, the Array.Copy just above throws an ArgumentException instead of
            // returning false; Hmc_cpp catches it.
            hmcHead = CastingHelper.Deserialize<HmcHead>(mspMessageSendingBytesHmcHead);

            //////////////////////////
            //////////////////////////
            // Calculate crc, objective to check the built-in crc in the hmc header
            //////////////////////////
            // Convert an array to another array
            // The elements from index 2: can be copied
            byte[] crlctpositioningCmdIclrArrBytes = new byte[mspMessageSendingBytes.Length - 2];
            // The CRC array is 508 bytes long because it is sized from the whole buffer. Only the
            // decoded bytes after the first two are copied in, and the remaining positions stay
            // zero.
            Array.Copy(mspMessageSendingBytesSizeResized, 2, crlctpositioningCmdIclrArrBytes, 0, mspMessageSendingBytesSizeResized.Length - 2);

            // The received len, not the decoded count, bounds the checksum, mirroring the sender's
            // len - 2. For example, 14 decoded bytes with len 14 gives a checksum over the same 12
            // bytes the sender used. If len claims more bytes than were decoded, the zero-filled
            // tail of the array enters the checksum.
            uint expectedCrc = Crc16.CalcCrc16(hmcHead.len - 2, crlctpositioningCmdIclrArrBytes, CRC16_INITIAL_SEED);

            // Now that we  have the expected crc, we can check if crc in received header is the equal to the expected crc
            if (hmcHead.crc != expectedCrc)
            {
                // Received message did not pass crc check
                outputHmcMsgBytes = null;
                // On a mismatch, hmcHead still holds the deserialized received header rather than
                // a default one, so callers can read it even though the result is false.
                return false;
            }
            else
            {
                // Received message passed the crc, continue processing...
                byte[] mspMessageSendingBytesHmcStruct = new byte[outputMaxNmrOfDatabytes - HmcHead.sizeOf_HmcHead];
                // The payload is every decoded byte after the header. Its length comes from
                // outputMaxNmrOfDatabytes, not from hmcHead.len. A header-only message yields an
                // empty array here.
                Array.Copy(mspMessageSendingBytesSizeResized,
                           HmcHead.sizeOf_HmcHead,
                           mspMessageSendingBytesHmcStruct,
                           0L,
                           outputMaxNmrOfDatabytes - HmcHead.sizeOf_HmcHead);

                // For a header-only message this returns an empty list, not null; null means the
                // message was dropped.
                outputHmcMsgBytes = mspMessageSendingBytesHmcStruct.ToList<byte>();
                return true;
            }
        }
    }
}
