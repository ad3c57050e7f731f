/*
 * Implements the binary-data operations by delegating to MspBinaryHandler types. Every
 * BinaryHandlerInterface it creates receives the delegate passed to the constructor.
 * ProcessSerializedBinaryData decodes each Base64 string on its own to read its command. It then
 * concatenates the bytes of each run of strings into one buffer and decodes that buffer again as a
 * batch. The log-line methods share one RawProbeloglineAndLcsCalculation field. The probe
 * overloads replace it on every call, and GetLcsLogLine reuses whatever instance is already
 * stored.
 */
using ModelLibrary.BinaryHandlerModels;
using ModelLibrary.Models;
using MspBinaryHandler;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DecodeBinaryFiles
{
    public class ProcessBinaryData : IProcessBinaryData
    {
        #region propReading

        private DetectedErrorDelegate detectedErrorDelegate;
        /// <summary>
        /// Set by the probe overloads and created lazily by GetLcsLogLine, so the LCS call uses the
        /// instance left by the last probe call, if any.
        /// </summary>
        private RawProbeloglineAndLcsCalculation probeloglineCalculation;

        #endregion propReading

        public ProcessBinaryData(DetectedErrorDelegate detectedErrorDelegate)
        {
            this.detectedErrorDelegate = detectedErrorDelegate;
        }

        public ProbeLogLine GetProbeLogLine(Probe probe, ProbeCertificate probeCertificate, HmcIclPrime hmcIclPrime,
            int channelNo, string iobSN, out string errorString, out bool channelIsEnabled, out bool nativeProbe)
        {
            probeloglineCalculation = new RawProbeloglineAndLcsCalculation();

            // channelNo - 1 turns the caller's one-based channel into a zero-based index, so
            // channel 1 becomes index 0.
            return probeloglineCalculation.GetProbeLogLine(probe, probeCertificate, hmcIclPrime, channelNo - 1, 0, iobSN,
                null, false, true, out errorString, out channelIsEnabled, out nativeProbe);
        }

        public ProbeLogLine GetProbeLogLine(Probe probe, ProbeCertificate probeCertificate, HmcIclCPrime hmcIclcPrime,
            int channelNo, string iobSN, out string errorString, out bool channelIsEnabled, out bool nativeProbe)
        {
            probeloglineCalculation = new RawProbeloglineAndLcsCalculation();

            return probeloglineCalculation.GetProbeLogLine(probe, probeCertificate, hmcIclcPrime, channelNo - 1, 0, iobSN,
                null, false, true, out errorString, out channelIsEnabled, out nativeProbe);
        }

        public LcsLogline GetLcsLogLine(LcsSensorTag lcsSensorTag, LcsCertificate lcsCertificate,
            HmcIclCPrime hmcIclCPrime, out bool channelIsEnabled,
            int? dataSourceId, out string errorString)
        {
            // Unlike the probe overloads, this keeps an existing instance instead of creating a
            // new one.
            if (probeloglineCalculation == null)
                probeloglineCalculation = new RawProbeloglineAndLcsCalculation();

            return probeloglineCalculation.GetLcsLogLine(lcsSensorTag, lcsCertificate,
                hmcIclCPrime, out channelIsEnabled, dataSourceId, out errorString);
        }

        public List<List<ReceivedMsg>> ProcessSerializedBinaryData(string[] data)
        {
            List<List<ReceivedMsg>> result = new List<List<ReceivedMsg>>();
            try
            {
                // A null array yields an empty list, not null.
                if (data != null)
                {
                    List<string> strings = data.ToList();

                    int startIndex = 0;

                    for (int i = 0; i < strings.Count; i++)
                    {
                        // A fresh handler is created for each string, so no decoder state carries
                        // over between strings.
                        IBinaryHandlerInterface binaryHandlerInterface = new BinaryHandlerInterface(detectedErrorDelegate);

                        List<byte> byteList = Convert.FromBase64String(strings[i]).ToList();
                        // Only the header of the first decoded message is used to classify the
                        // string.
                        HmcHead tmpHead = binaryHandlerInterface.DecodeReceivedBinMsg(byteList)[0].MyHmcHead;

                        FileTypes fileType = FileTypes.Unknown;

                        // Any other command leaves fileType as Unknown, and that string joins the
                        // current run.
                        switch (tmpHead.cmd)
                        {
                            case HmcCmd.LcsLogSet:
                                fileType = FileTypes.LCSLOGS;
                                break;

                            case HmcCmd.LcsCertificateSave:
                                fileType = FileTypes.LCSCERT;
                                break;

                            case HmcCmd.MoaLogItemSet:
                                fileType = FileTypes.MOALOGS;
                                break;

                            case HmcCmd.MoaCertificateSave:
                                fileType = FileTypes.MOACERT;
                                break;
                        }

                        //data includes both probes and LCSs
                        //add items to list that contains only items of one type
                        if (fileType != FileTypes.Unknown)
                        {
                            // When i is 0 there is nothing before the boundary, so no batch is
                            // emitted. For example, with inputs A (LcsLogSet), B (other), C
                            // (MoaCertificateSave) and D (other), the boundary at C emits A+B as
                            // the first batch.
                            if (i > 0)
                            {
                                List<byte> binList = new List<byte>();
                                for (int k = startIndex; k < i; k++)
                                {
                                    byte[] decodedData = Convert.FromBase64String(strings[k]);
                                    binList.AddRange(decodedData);
                                }

                                // The whole run is decoded from one concatenated byte buffer, so
                                // messages are decoded again in batch form.
                                var tmpResult = ((IBinaryHandlerInterface)new BinaryHandlerInterface(detectedErrorDelegate))
                                    .DecodeReceivedBinMsg(binList);

                                result.Add(tmpResult);
                            }

                            // The recognised string starts the next run.
                            startIndex = i;
                        }
                    }

                    //add the last batch of data to the list
                    if (strings.Count > 0)
                    {
                        List<byte> binList = new List<byte>();
                        for (int k = startIndex; k < strings.Count; k++)
                        {
                            byte[] decodedData = Convert.FromBase64String(strings[k]);
                            binList.AddRange(decodedData);
                        }

                        var tmpResult = ((IBinaryHandlerInterface)new BinaryHandlerInterface(detectedErrorDelegate))
                            .DecodeReceivedBinMsg(binList);

                        result.Add(tmpResult);
                    }
                }

                return result;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
