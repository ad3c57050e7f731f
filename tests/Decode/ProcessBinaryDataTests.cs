/*
 * Tests the binary decoder on messages built with the project's own encoder and sent as base64
 * text. Decoded messages are grouped into batches, each starting at a log-set or certificate-save
 * header. Any string that is not valid base64 makes the whole result null. Decoded ICL and ICL-C
 * readings are turned into probe logger lines and LCS logger lines, and the expected values follow
 * from the readings and the certificate.
 */
using DecodeBinaryFiles;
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
    /// The jobs of 003_DecodeBinaryFiles: splitting uploaded base64 strings into batches, and the
    /// logger line calculation of RawProbeloglineAndLcsCalculation behind it, on messages made by
    /// the project's own encoder.
    /// </summary>
    public class ProcessBinaryDataTests
    {
        /// <summary>
        /// xUnit creates a new class instance for each test, so each test gets its own processor.
        /// </summary>
        private readonly ProcessBinaryData processor = new ProcessBinaryData(null);

        /// <summary>
        /// Encodes a header carrying the command, and the optional body, as the device would.
        /// Header-only commands pass a null body.
        /// </summary>
        private static string Base64(HmcCmd cmd, object body)
        {
            return Convert.ToBase64String(new BinaryHandlerInterface(null).EnCodeForSending(new HmcHead() { cmd = cmd }, body).ToArray());
        }

        [Fact]
        public void UploadedStringsAreSplitIntoBatchesAtLogAndCertificateHeaders()
        {
            // One encoded measurement-period message with value 600, reused as a follower in
            // several batches.
            string prime = Base64(HmcCmd.CMD_HMC_MEA_PERIOD, new HmcUi16() { value = 600 });
            string[] upload = { Base64(HmcCmd.LcsCertificateSave, null), prime, Base64(HmcCmd.LcsLogSet, null), prime, prime, Base64(HmcCmd.MoaCertificateSave, null) };

            // Each header command starts a new batch. The messages after it join that batch until
            // the next header.
            List<List<ReceivedMsg>> batches = processor.ProcessSerializedBinaryData(upload);

            Assert.Equal(new[] { new[] { HmcCmd.LcsCertificateSave, HmcCmd.CMD_HMC_MEA_PERIOD },
                                 new[] { HmcCmd.LcsLogSet, HmcCmd.CMD_HMC_MEA_PERIOD, HmcCmd.CMD_HMC_MEA_PERIOD },
                                 new[] { HmcCmd.MoaCertificateSave } },
                         batches.Select(b => b.Select(m => m.MyHmcHead.cmd).ToArray()));
            // The third message of the second batch is still decoded to its value 600.
            Assert.Equal((ushort)600, ((HmcUi16)batches[1][2].MyBodyStruct).value);
        }

        [Fact]
        public void InvalidBase64GivesNull()
        {
            // A valid first string does not help: one bad string makes the whole result null.
            Assert.Null(processor.ProcessSerializedBinaryData(new[] { Base64(HmcCmd.LcsLogSet, null), "not base64!" }));
        }

        [Fact]
        public void ProbeAndLcsLoggerLinesAreComputedFromTheDecodedReadings()
        {
            // Channel 1 enabled (bit 26), no error; channel 2 of the ICL-C reading carries the LCS (bit 27).
            HmcIclPrime prime = new HmcIclPrime()
            {
                time = 1700000000, errCode = 1 << 26, eoff = new[] { -0.875f, 0f }, rr = new[] { 1f, 0f }, rc = new[] { 4f, 0f }, uac = new[] { 5f, 0f },
                iac = new[] { 2f, 0f }, edc = new[] { -1.5f, 0f }, idc = new[] { 0.25f, 0f }, temp = 215, vcc = 3600
            };
            // Carries both bit 26 and bit 27 set, so this one reading feeds both a probe line and
            // an LCS line.
            HmcIclCPrime primeC = new HmcIclCPrime()
            {
                time = 1700000600, errCode = (1 << 26) | (1 << 27), rr = 1f, rc = 2f, iac = 2f, idc = 0.5f, eoff = -1f,
                uac = new[] { 5f, 3f }, edc = new[] { -1f, -0.5f }, ulcac = 0.25f, ulcdc = 0.5f, temp = -50, vcc = 3300
            };
            // Neither command is a batch header, so both land in one batch.
            List<ReceivedMsg> decoded = processor.ProcessSerializedBinaryData(new[] { Base64(HmcCmd.CMD_HMC_ICL_PRIME, prime), Base64(HmcCmd.CMD_HMC_ICLC_PRIME, primeC) }).Single();
            Probe probe = new Probe() { ProbeId = 7 };
            // Certificate with area 4, Rc 2, Rr 1 and initial thickness 10, used in the expected
            // values below.
            ProbeCertificate certificate = new ProbeCertificate() { ProbeArea = 4, ProbeCertificateRc = 2, ProbeCertificateRr = 1, ProbeInitialThickness = 10 };
            string errorString;
            bool channelIsEnabled, nativeProbe;

            ProbeLogLine line = processor.GetProbeLogLine(probe, certificate, (HmcIclPrime)decoded[0].MyBodyStruct, 1, "IOB1", out errorString, out channelIsEnabled, out nativeProbe);

            Assert.True(channelIsEnabled);
            Assert.False(nativeProbe);
            Assert.Null(errorString);
            // The time_t value becomes ReceivedTime, and the sensor details join the given name
            // and channel number.
            Assert.Equal((7, "IOB1, 1", MeasurementType.Eoff, BinaryStructHelpers.Time_t_AsDateTime(1700000000)), (line.ProbeId, line.SensorDetails, line.MeasurementTypes, line.ReceivedTime));
            // The expectations match these traced values: Jac is 2/4×10 = 5, Jdc is 0.25/4×10 =
            // 0.625, Thickness is 10×2/4 = 5, Power is 3600/1000, and Temperature is 215/10.
            Assert.Equal(new double?[] { -0.875, -1.5, 5, 2, 0.25, 5, 0.625, 1, 4, 1, 5, 3.6, 21.5 },
                         new[] { line.Eoff, line.Edc, line.Uac, line.Iac, line.Idc, line.Jac, line.Jdc, line.Rs, line.Rc, line.Rr, line.Thickness, line.Power, line.Temperature });

            // ICL-C form: rr, rc, iac, idc and eoff are single values, read as channel 1.
            line = processor.GetProbeLogLine(probe, certificate, (HmcIclCPrime)decoded[1].MyBodyStruct, 1, "IOB1", out errorString, out channelIsEnabled, out nativeProbe);

            // With rc 2 instead of 4, Thickness is 10×2/2 = 10. Jdc is 0.5/4×10 = 1.25, and
            // Temperature is -50/10 = -5.
            Assert.Equal(new double?[] { -1, -1, 5, 2, 0.5, 5, 1.25, 1, 2, 1, 10, 3.3, -5 },
                         new[] { line.Eoff, line.Edc, line.Uac, line.Iac, line.Idc, line.Jac, line.Jdc, line.Rs, line.Rc, line.Rr, line.Thickness, line.Power, line.Temperature });

            // The LCS line uses the reading's second channel, together with the certificate
            // resistances 250 and 100.
            LcsLogline lcsLine = processor.GetLcsLogLine(new LcsSensorTag() { LcsSensorTagId = 3, SerialNo = "LCS3" }, new LcsCertificate() { RLcs = 250, RLcsAc = 100 },
                                                         (HmcIclCPrime)decoded[1].MyBodyStruct, out channelIsEnabled, 12, out errorString);

            Assert.True(channelIsEnabled);
            Assert.Null(errorString);
            Assert.Equal((3, 12, MeasurementType.Eoff, BinaryStructHelpers.Time_t_AsDateTime(1700000600)), (lcsLine.ProbeId, lcsLine.DataSourceId, lcsLine.MeasurementTypes, lcsLine.ReceivedTime));
            // The expected currents match the voltage divided by the resistance, times 1000:
            // 0.5/250 gives 2, and 0.25/100 gives 2.5. The resistances are copied from the
            // certificate.
            Assert.Equal(new double?[] { -0.5, 3, 0.5, 0.25, 2, 2.5, 250, 100 },
                         new[] { lcsLine.Edc, lcsLine.Uac, lcsLine.ULcsDc, lcsLine.ULcsAc, lcsLine.ILcs, lcsLine.ILcsAc, lcsLine.RLcs, lcsLine.RLcsAc });
        }

        [Fact]
        public void ADisabledChannelGivesNoLoggerLine()
        {
            // Only bit 26 is set. Channel 2 is asked for below, and its enable bit is not set.
            HmcIclPrime prime = new HmcIclPrime()
            {
                time = 1700000000, errCode = 1 << 26, eoff = new[] { -1f, -1f }, rr = new[] { 1f, 1f }, rc = new[] { 1f, 1f }, uac = new[] { 1f, 1f },
                iac = new[] { 1f, 1f }, edc = new[] { -1f, -1f }, idc = new[] { 1f, 1f }, temp = 200, vcc = 3600
            };
            string errorString;
            bool channelIsEnabled, nativeProbe;

            ProbeLogLine line = processor.GetProbeLogLine(new Probe(), new ProbeCertificate(), prime, 2, "IOB1", out errorString, out channelIsEnabled, out nativeProbe);

            // A disabled channel gives no line, and the enabled flag reports false.
            Assert.Null(line);
            Assert.False(channelIsEnabled);
        }
    }
}
