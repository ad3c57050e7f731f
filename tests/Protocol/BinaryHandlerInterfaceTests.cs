/*
 * Encodes masterlink messages with EnCodeForSending through Encode, then feeds the bytes back into
 * DecodeReceivedBinMsg, sometimes with several frames joined into one stream. Decoding problems
 * reach the test through the callback given to the constructor, which appends to errors, so an
 * empty list means a clean decode. xUnit builds a new instance for each test, so handler and
 * errors start fresh every time.
 */
using ModelLibrary.BinaryHandlerModels;
using MspBinaryHandler;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace ProjectLibraries.Tests.Protocol
{
    /// <summary>
    /// The masterlink protocol jobs of 004_MspBinaryHandler, on input made by its own encoder.
    /// </summary>
    public class BinaryHandlerInterfaceTests
    {
        private readonly List<string> errors = new List<string>();
        private readonly BinaryHandlerInterface handler;

        public BinaryHandlerInterfaceTests()
        {
            // The index argument is dropped, and category and message are joined by a space, which
            // gives texts such as "severe Masterlink ...".
            handler = new BinaryHandlerInterface((index, message, category) => errors.Add(category + " " + message));
        }

        private List<byte> Encode(HmcCmd cmd, object body)
        {
            return handler.EnCodeForSending(new HmcHead() { cmd = cmd }, body);
        }

        [Fact]
        public void EncodedMessagesInOneStreamDecodeBackToTheSameCommandsAndValues()
        {
            // Negative idc, eoff, edc and temp values and a high bit in errCode check that signs
            // and bits survive the round trip.
            HmcIclCPrime prime = new HmcIclCPrime()
            {
                time = 1700000000, errCode = (1 << 27) | 3, rr = 1.5f, rc = 2.25f, iac = 0.5f, idc = -0.75f, eoff = -0.9f,
                uac = new float[] { 1.25f, 2.5f }, edc = new float[] { -1.125f, 3.5f }, ulcac = 0.1f, ulcdc = 0.2f, temp = -55, vcc = 3600
            };
            List<byte> stream = Encode(HmcCmd.CMD_HMC_ICLC_PRIME, prime);
            stream.AddRange(Encode(HmcCmd.CMD_SET_HMC_MEA_AMP_N, new HmcUi32() { value = 123456 }));
            stream.AddRange(Encode(HmcCmd.CMD_HMC_INFO_ACK, null));

            // 7 and "ML1" are the socket and masterlink name quoted in error texts. All three
            // frames come back from this one call, in stream order.
            List<ReceivedMsg> received = handler.DecodeReceivedBinMsg(stream, 7, "ML1", null);

            Assert.Empty(errors);
            Assert.Equal(new[] { HmcCmd.CMD_HMC_ICLC_PRIME, HmcCmd.CMD_SET_HMC_MEA_AMP_N, HmcCmd.CMD_HMC_INFO_ACK }, received.Select(m => m.MyHmcHead.cmd));
            HmcIclCPrime decoded = (HmcIclCPrime)received[0].MyBodyStruct;
            // The arrays are compared separately, because tuple equality would compare their
            // references rather than their contents.
            Assert.Equal((prime.time, prime.errCode, prime.rr, prime.rc, prime.iac, prime.idc, prime.eoff, prime.ulcac, prime.ulcdc, prime.temp, prime.vcc),
                         (decoded.time, decoded.errCode, decoded.rr, decoded.rc, decoded.iac, decoded.idc, decoded.eoff, decoded.ulcac, decoded.ulcdc, decoded.temp, decoded.vcc));
            Assert.Equal(prime.uac, decoded.uac);
            Assert.Equal(prime.edc, decoded.edc);
            Assert.Equal(123456u, ((HmcUi32)received[1].MyBodyStruct).value);
            // A header-only message decodes with len equal to the header size, so len counts the
            // header bytes.
            Assert.Equal(HmcHead.sizeOf_HmcHead, received[2].MyHmcHead.len);
            Assert.Null(received[2].MyBodyStruct);
        }

        [Fact]
        public void ReservedBytesInsideThePayloadSurviveTheFraming()
        {
            // campaignId holds C0 DB 1A 04 and timeTo1pps 0D 1B 08 00 (little endian).
            HmcIclPrimeInstant instant = new HmcIclPrimeInstant() { time = 1, campaignId = 0x041ADBC0, timeTo1pps = 0x00081B0D, errCode = 0x0D };
            List<byte> frame = Encode(HmcCmd.CMD_HMC_ICL_PRIME_I, instant);

            // These are the bytes placed in campaignId and timeTo1pps above, so the check below
            // covers each of them.
            byte[] reserved = { 0xC0, 0xDB, 0x1A, 0x04, 0x0D, 0x1B, 0x08 };
            Assert.Equal(0xC0, frame.First());
            Assert.Equal(0xC0, frame.Last());
            // Only escape pairs carry 0xDB; no other reserved byte is left between the markers.
            Assert.DoesNotContain(frame.Skip(1).Take(frame.Count - 2), b => b != 0xDB && reserved.Contains(b));

            List<ReceivedMsg> received = handler.DecodeReceivedBinMsg(frame);

            Assert.Empty(errors);
            HmcIclPrimeInstant decoded = (HmcIclPrimeInstant)Assert.Single(received).MyBodyStruct;
            Assert.Equal((instant.campaignId, instant.timeTo1pps, instant.errCode), (decoded.campaignId, decoded.timeTo1pps, decoded.errCode));
        }

        [Fact]
        public void CorruptedAndCutShortMessagesAreReportedAndLeftOut()
        {
            List<byte> corrupted = Encode(HmcCmd.CMD_SET_HMC_CLOCK, new HmcUi32() { value = 0x11223344 });
            // 0x33 is one byte of 0x11223344. Changing it alters the payload but no marker, so
            // only the checksum disagrees.
            int at = corrupted.IndexOf(0x33);
            corrupted[at] = 0x35;
            List<byte> good = Encode(HmcCmd.CMD_SET_HMC_MEA_PERIOD, new HmcUi16() { value = 600 });
            List<byte> cutShort = Encode(HmcCmd.CMD_SET_HMC_MEA_PERIOD, new HmcUi16() { value = 900 });
            // Removing the last three bytes drops the closing 0xC0 marker, so this message never
            // ends.
            cutShort.RemoveRange(cutShort.Count - 3, 3);

            // Errors arrive in stream order: errors[0] belongs to the corrupted frame and
            // errors[1] to the cut-short one.
            List<ReceivedMsg> received = handler.DecodeReceivedBinMsg(corrupted.Concat(good).Concat(cutShort).ToList(), 3, "ML1", null);

            // Only the good frame comes back; the two bad ones are reported and dropped.
            Assert.Equal((ushort)600, ((HmcUi16)Assert.Single(received).MyBodyStruct).value);
            Assert.Equal(2, errors.Count);
            Assert.All(errors, e => Assert.StartsWith("severe Masterlink 'ML1', socket 3: message", e));
            Assert.Contains("checksum", errors[0]);
            Assert.Contains("cut short", errors[1]);
        }

    }
}
