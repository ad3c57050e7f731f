/*
 * Declares the operations for turning Base64 binary message batches into grouped decoded messages
 * and for building probe and LCS log lines. One probe log line overload exists for each header
 * model, HmcIclPrime and HmcIclCPrime.
 */
using ModelLibrary.BinaryHandlerModels;
using ModelLibrary.Models;
using System.Collections.Generic;

namespace DecodeBinaryFiles
{
    public interface IProcessBinaryData
    {
        /// <summary>
        /// Returns one inner list per group of consecutive messages that begins with a recognised
        /// log or certificate command.
        /// </summary>
        List<List<ReceivedMsg>> ProcessSerializedBinaryData(string[] data);

        /// <summary>
        /// The channel number is one-based here. Implementations convert it before calculating.
        /// </summary>
        ProbeLogLine GetProbeLogLine(Probe probe, ProbeCertificate probeCertificate, HmcIclPrime hmcIclPrime,
            int channelNo, string iobSN, out string errorString, out bool channelIsEnabled, out bool nativeProbe);

        ProbeLogLine GetProbeLogLine(Probe probe, ProbeCertificate probeCertificate, HmcIclCPrime hmcIclcPrime,
            int channelNo, string iobSN, out string errorString, out bool channelIsEnabled, out bool nativeProbe);

        LcsLogline GetLcsLogLine(LcsSensorTag lcsSensorTag, LcsCertificate lcsCertificate, HmcIclCPrime hmcIclCPrime,
            out bool channelIsEnabled, int? dataSourceId, out string errorString);
    }
}
