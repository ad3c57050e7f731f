/*
 * Decodes uploads made by the project's own encoder with ReceivedMsgContainer, in two layouts.
 * BINARY is one base64 string over all messages back to back. MasterlinkES is one base64 record
 * per message, each followed by ",\r\n". The test then loads the decoded list with SetReceivedMsgs
 * and asks it for the logger-line count, the latest measurement and the lines that report
 * failures. A second test shows that a file type the decoder does not handle ends in an exception.
 */
using ModelLibrary.BinaryHandlerModels;
using ModelLibrary.Models;
using MspBinaryHandler;
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace ProjectLibraries.Tests.Decode
{
    /// <summary>
    /// The decoded-message container of 004_MspBinaryHandler on uploads made by the project's own
    /// encoder.
    /// </summary>
    public class ReceivedMsgContainerTests
    {
        /// <summary>
        /// xUnit builds a new class instance for each test method, so each test gets its own
        /// container.
        /// </summary>
        private readonly ReceivedMsgContainer container = new ReceivedMsgContainer(null, 1, null, "modem1");

        /// <summary>
        /// The header carries only the command, and the body is passed as given. The
        /// unknown-file-type test passes a null body.
        /// </summary>
        private static byte[] Encode(HmcCmd cmd, object body)
        {
            return new BinaryHandlerInterface(null).EnCodeForSending(new HmcHead() { cmd = cmd }, body).ToArray();
        }

        [Fact]
        public void UploadsAreDecodedAndTheLatestMeasurementAndFailingLinesFound()
        {
            byte[][] messages =
            {
                Encode(HmcCmd.CMD_HMC_ICL_PRIME, new HmcIclPrime()
                {
                    time = 1700000000, errCode = 1 << 26, eoff = new float[2], rr = new float[2], rc = new float[2], uac = new float[2],
                    iac = new float[2], edc = new float[2], idc = new float[2]
                }),
                // The low byte of errCode (here 5) reports a failed measurement.
                Encode(HmcCmd.CMD_HMC_ICLC_PRIME, new HmcIclCPrime() { time = 1700000600, errCode = (1 << 26) | 5, uac = new float[2], edc = new float[2] }),
                Encode(HmcCmd.CMD_SET_HMC_MEA_PERIOD, new HmcUi16() { value = 600 })
            };
            HmcCmd[] commands = { HmcCmd.CMD_HMC_ICL_PRIME, HmcCmd.CMD_HMC_ICLC_PRIME, HmcCmd.CMD_SET_HMC_MEA_PERIOD };

            // The bytes of all three messages are joined before encoding, so the decoder must find
            // each message boundary itself.
            List<ReceivedMsg> binary = container.ProcessSerializedBinaryData(Convert.ToBase64String(messages.SelectMany(m => m).ToArray()), FileTypes.BINARY);
            // Each message is encoded on its own, and the separator also follows the last record.
            List<ReceivedMsg> masterlinkEs = container.ProcessSerializedBinaryData(string.Join(",\r\n", messages.Select(Convert.ToBase64String)) + ",\r\n", FileTypes.MasterlinkES);

            Assert.Equal(commands, binary.Select(m => m.MyHmcHead.cmd));
            Assert.Equal(commands, masterlinkEs.Select(m => m.MyHmcHead.cmd));

            container.SetReceivedMsgs(masterlinkEs);
            ResultTimeForLatMeaAndCmdAndFailLogline result = container.GiveMeTimeForLastesMeaAndCommandAndFailLogline(true, true);

            // Only the two measurement messages count as logger lines; the period command does
            // not.
            Assert.Equal(2u, container.GetNumberOfReceivedLoggerlines());
            // The command carries no time, so the latest measurement stays the latest.
            Assert.True(result.LatestTimeAvail);
            // 1700000600 is the later of the two measurement times, converted from time_t.
            Assert.Equal(BinaryStructHelpers.Time_t_AsDateTime(1700000600), result.LatestTime);
            Assert.Equal(HmcCmd.CMD_HMC_ICLC_PRIME, result.LatestHmcCmd);
            // The first message's errCode, 1 << 26 (0x04000000), has a low byte of 0, so only the
            // second message, with low byte 5, is listed.
            Assert.Same(masterlinkEs[1], Assert.Single(result.FailingLoggerLines));
        }

        [Fact]
        public void AnUnknownFileTypeThrows()
        {
            // Assert.Throws needs the exact type, so the decoder must throw a plain Exception for
            // LCSLOGS.
            Exception e = Assert.Throws<Exception>(() => container.ProcessSerializedBinaryData(Convert.ToBase64String(Encode(HmcCmd.CMD_HMC_INFO_ACK, null)), FileTypes.LCSLOGS));

            Assert.Equal("Unknown filetype", e.Message);
        }
    }
}
