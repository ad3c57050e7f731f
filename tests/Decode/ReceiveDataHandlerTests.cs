using ModelLibrary.BinaryHandlerModels;
using MspBinaryHandler;
using MspBinaryHandler.UnitTestHelpers;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace ProjectLibraries.Tests.Decode
{
    /// <summary>
    /// The socket receiving job of 004_MspBinaryHandler: ReceiveDataHandler assembles the chunks of
    /// one message and hands it over decoded.
    /// </summary>
    public class ReceiveDataHandlerTests
    {
        [Fact]
        public void ABinaryMessageInSeveralChunksIsDecodedAndATextCommandIsSplit()
        {
            BinaryHandlerInterface encoder = new BinaryHandlerInterface(null);
            List<byte> message = encoder.EnCodeForSending(new HmcHead() { cmd = HmcCmd.CMD_SET_HMC_MEA_PERIOD }, new HmcUi16() { value = 600 });
            message.AddRange(encoder.EnCodeForSending(new HmcHead() { cmd = HmcCmd.CMD_SET_HMC_CLOCK }, new HmcUi32() { value = 1700000000 }));
            message.Add(0x04);
            byte[] all = message.ToArray();
            int[] cuts = { 0, 7, 15, all.Length };
            ReceiveDataHandler handler = new ReceiveDataHandler(null);

            for (int i = 0; i < 3; i++)
            {
                byte[] chunk = all[cuts[i]..cuts[i + 1]];
                // Only the first chunk decides the type of data; only the last ends the message.
                Assert.Equal(i == 0, handler.AddReceivedBytes(chunk, chunk.Length));
                Assert.Equal(i == 2, handler.HasEndOfMsgBeenReceived());
            }
            long decodingTimeInMs;
            IReceiveDataConsumer received = handler.ProvideReceivedMsgAsSocketData(1, null, out decodingTimeInMs, "ML1");

            Assert.Equal(ReceivingTypeOfData.Bytes, received.ReceivedTypeOfData);
            Assert.Equal(new[] { HmcCmd.CMD_SET_HMC_MEA_PERIOD, HmcCmd.CMD_SET_HMC_CLOCK }, received.ReceivedMessages.Select(m => m.MyHmcHead.cmd));
            Assert.Equal(1700000000u, ((HmcUi32)received.ReceivedMessages[1].MyBodyStruct).value);

            IReceiveDataConsumer text = MasterlinkCommunicationUnitTest.TextBasedMsgReceivedFromML("SETTIME 230507140309\n1\x04", 1, null, null, "ML1");

            Assert.Equal(ReceivingTypeOfData.AString, text.ReceivedTypeOfData);
            Assert.Equal("SETTIME 230507140309\n1", text.ReceivedString);
            Assert.Equal(new[] { "SETTIME", "230507140309", "1" }, text.SplitStr);
            // A character of two UTF-8 bytes: the text holds the decoded characters only.
            Assert.Equal("SETNAME Å", MasterlinkCommunicationUnitTest.TextBasedMsgReceivedFromML("SETNAME Å\x04", 1, null, null, "ML1").ReceivedString);
        }
    }
}
