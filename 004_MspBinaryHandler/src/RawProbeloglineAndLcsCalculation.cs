/*
 * Turns decoded binary logger messages into log-line objects: probe lines, LCS lines and instant
 * LCS lines. The probe and instant overloads wrap each raw message struct in a common message type
 * (IclPrimeMsg or IclPrimeInstantMsg) and pass it to one private builder, so those message
 * variants share one decoding path. The shared error code carries status in bits: the low byte is
 * the measurement error number, and higher bits flag channel enablement, native probe and
 * intensive measurements. A measured value is kept only when the measurement succeeded and the
 * value lies in a plausibility window; otherwise it is stored as null. The only shared state is
 * the rMax array.
 */
using DatabaseLibrary.ModelLibrary.WebApiCommonDataClasses;
using ModelLibrary.BinaryHandlerModels;
using ModelLibrary.Interfaces;
using ModelLibrary.Models;
using System;

namespace MspBinaryHandler
{
    public class RawProbeloglineAndLcsCalculation
    {
       /// <summary>
       /// Upper limits for Rc and Rr, indexed by channel (0 or 1); a reading at or above 156 is
       /// stored as null.
       /// </summary>
       private double[] rMax = new double[] { 156, 156 };

        /// <summary>
        /// Wraps the raw struct in an IclPrimeMsg so the shared private builder can decode it.
        /// </summary>
        public ProbeLogLine GetProbeLogLine(Probe probe, ProbeCertificate probeCertificate, HmcIclCPrime hmcIclCPrime, int index, double utcTimeOffset, string iobSN, int? dataSourceId, bool oldSwVersion_1_08_863, bool migthHaveValidIntensiveDataInCH2, out string errorString, out bool channelIsEnabled, out bool nativeProbe)
        {
            IclPrimeMsg iclPrimeMsg = new IclPrimeMsg(hmcIclCPrime);
            return GetProbeLogLine(probe, probeCertificate, iclPrimeMsg, index, utcTimeOffset, iobSN, dataSourceId, oldSwVersion_1_08_863, migthHaveValidIntensiveDataInCH2, out errorString, out channelIsEnabled, out nativeProbe);
        }

       
        public ProbeLogLine GetProbeLogLine(Probe probe, ProbeCertificate probeCertificate, HmcIclPrimeGnss hmcIclCPrime, int index, double utcTimeOffset, string iobSN, int? dataSourceId, bool oldSwVersion_1_08_863, bool migthHaveValidIntensiveDataInCH2, out string errorString, out bool channelIsEnabled, out bool nativeProbe)
        {
            IclPrimeMsg iclPrimeMsg = new IclPrimeMsg(hmcIclCPrime);
            return GetProbeLogLine(probe, probeCertificate, iclPrimeMsg, index, utcTimeOffset, iobSN, dataSourceId,oldSwVersion_1_08_863, migthHaveValidIntensiveDataInCH2, out errorString, out channelIsEnabled, out nativeProbe);
        }

        /// <summary>
        /// Copies the certificate's AC and DC resistances and the tag's id and serial number into
        /// an LcsData, then delegates; both arguments are dereferenced, so neither may be null.
        /// </summary>
        public LcsLogline GetLcsLogLine(LcsSensorTag lcsSensorTag, LcsCertificate lcsCertificate, HmcIclCPrime hmcIclCPrime, out bool channelIsEnabled, int? dataSourceId, out string errorString)
        {
            LcsData lcsData = new LcsData() { RlcsAc = lcsCertificate.RLcsAc, RlcsDc = lcsCertificate.RLcs, LcsSensorTagId = lcsSensorTag.LcsSensorTagId, SerialNo = lcsSensorTag.SerialNo };
            return GetLcsLogLine(lcsData, hmcIclCPrime, out channelIsEnabled, dataSourceId, out errorString);
        }
        public LcsLogline GetLcsLogLine(LcsData lcsData, HmcIclCPrime hmcIclCPrime, out bool channelIsEnabled, int? dataSourceId, out string errorString)
        {
            // LCS data is always read from the second channel (index 1), so the enable flag is bit
            // 27 and edc[1] and uac[1] are used.
            int index = 1;
            channelIsEnabled = (hmcIclCPrime.errCode & (1 << (26 + index))) != 0;
            errorString = null;
            // No line for a disabled channel or missing LCS data; errorString stays null in that
            // case.
            if (!channelIsEnabled || lcsData == null)
            {
                return null;
            }
            LcsLogline lcsLogLine = new LcsLogline();
            // LcsSensorTagId must have a value here, because .Value on an empty nullable throws.
            lcsLogLine.ProbeId = lcsData.LcsSensorTagId.Value;
            lcsLogLine.RLcs = lcsData.RlcsDc;
            lcsLogLine.RLcsAc = lcsData.RlcsAc;
            lcsLogLine.Edc = (double)hmcIclCPrime.edc[index];
            uint errCodeEnum = 0xFF;
            // The low 8 bits are the error number; e.g. errCode 0x08000003 gives errorNo 3
            // (failed) with bit 27 set (enabled).
            int errorNo = hmcIclCPrime.errCode & (int)errCodeEnum;
            bool measurementSuccesfull = errorNo == 0;
            lcsLogLine.Warning = errorNo;
            lcsLogLine.OriginalErrCode = hmcIclCPrime.errCode;
            lcsLogLine.Warning = errorNo;
            // Scales the raw readings: vcc is divided by 1000 and temp by 10, e.g. vcc 3300
            // becomes 3.3 and temp 215 becomes 21.5.
            lcsLogLine.Power = Convert.ToDouble(hmcIclCPrime.vcc) / 1000;
            lcsLogLine.Temperature = Convert.ToDouble(hmcIclCPrime.temp) / 10;
            lcsLogLine.dataSource = DataSource.RTR4chWS;
            lcsLogLine.DataSourceId = dataSourceId;
            lcsLogLine.Uac = (double)hmcIclCPrime.uac[index];
            // Unlike the probe and instant lines, no UTC offset is added to this time.
            lcsLogLine.ReceivedTime = BinaryStructHelpers.Time_t_AsDateTime(hmcIclCPrime.time);
            lcsLogLine.UserId = null;
            // Bit 29 marks an intensive measurement.
            if ((hmcIclCPrime.errCode & (1 << 29)) != 0)
            {
                lcsLogLine.MeasurementTypes = MeasurementType.IntensiveMeasurements;
            }
            else
            {
                lcsLogLine.MeasurementTypes = MeasurementType.Eoff;
            }
            // On failure the ULcs and ILcs fields are left unset and only the translated error
            // text is returned.
            if (measurementSuccesfull == false)
            {
                errorString = "Info: One or more measurement(s) failed: '" + ProbeLogLine.TransLateOriginalErrorCodeFromML((int)lcsLogLine.OriginalErrCode) + "'";
            }
            else
            {
            lcsLogLine.ULcsDc = hmcIclCPrime.ulcdc;
            lcsLogLine.ULcsAc = hmcIclCPrime.ulcac;
            // Current is voltage over resistance times 1000; e.g. ULcsDc 0.05 with RlcsDc 10 gives
            // ILcs 5. A zero DC resistance is skipped to avoid dividing by zero.
            if (lcsData.RlcsDc != null && lcsData.RlcsDc != 0)
            {
                lcsLogLine.ILcs = (lcsLogLine.ULcsDc / lcsData.RlcsDc) * 1000;
            }
            if (lcsData.RlcsAc != null)
            {
                lcsLogLine.ILcsAc = (lcsLogLine.ULcsAc / lcsData.RlcsAc) * 1000;
            }
            }
            return lcsLogLine;
        }
        public ProbeLogLine GetProbeLogLine(Probe probe, ProbeCertificate probeCertificate, HmcIclPrime hmcIclPrime, int index, double utcTimeOffset, string iobSN, int? dataSourceId, bool oldSwVersion_1_08_863, bool migthHaveValidIntensiveDataInCH2, out string errorString, out bool channelIsEnabled, out bool nativeProbe) 
        {
            IclPrimeMsg iclPrimeMsg = new IclPrimeMsg(hmcIclPrime);
            return GetProbeLogLine(probe, probeCertificate, iclPrimeMsg, index, utcTimeOffset, iobSN, dataSourceId, oldSwVersion_1_08_863, migthHaveValidIntensiveDataInCH2, out errorString, out channelIsEnabled, out nativeProbe);
        }
        /// <summary>
        /// Adds minutes as a fraction of a degree; e.g. 59 and 30 give 59.5.
        /// </summary>
        private double ConvertDegreeAngleToDouble(double degrees, double minutes)
        {
            double result = degrees + (minutes / 60);
            return result;
        }

        /// <summary>
        /// Positions arrive as degrees times 100 plus minutes; e.g. 5957.5 splits into 59 degrees
        /// and 57.5 minutes, giving 59.9583. Truncate and % keep the sign, so -5957.5 gives
        /// -59.9583. If either coordinate is null, both are cleared.
        /// </summary>
        protected void HandlePositionInfo(ProbeLogLine probeLogLine, double? Latitude, double? Longtitude)
        {
            if (Latitude == null || Longtitude == null)
            {
                probeLogLine.Latitude = null;
                probeLogLine.Longitude = null;
                return;
            }
            double degrees = Math.Truncate((double)Latitude / 100);
            double minutes = (double)Latitude % 100;
            probeLogLine.Latitude = ConvertDegreeAngleToDouble(degrees, minutes);
            double degreesLong = Math.Truncate((double)Longtitude / 100);
            double minutesLong = (double)Longtitude % 100;
            probeLogLine.Longitude = ConvertDegreeAngleToDouble(degreesLong, minutesLong);
        }

        /// <summary>
        /// Shared builder for every probe message variant. It returns null for a disabled channel,
        /// or for channel 2 intensive data the caller marks invalid, but it always sets
        /// errorString, nativeProbe and channelIsEnabled.
        /// </summary>
        private ProbeLogLine GetProbeLogLine(Probe probe, ProbeCertificate probeCertificate, IclPrimeMsg iclPrimeMsg, int index, double utcTimeOffset, string iobSN, int? dataSourceId, bool oldSwVersion_1_08_863, bool migthHaveValidIntensiveDataInCH2,  out string errorString, out bool channelIsEnabled, out bool nativeProbe)
        {
            ProbeLogLine probeLogLine = new ProbeLogLine();

            uint errCodeEnum = 0xFF;
            int errorNo = iclPrimeMsg.ErrCode & (int)errCodeEnum;
            // Bit 28 flags a native probe, which counts only on the second channel (index 1).
            nativeProbe = (iclPrimeMsg.ErrCode & (1 << 28)) != 0;
            nativeProbe = nativeProbe && index == 1;
            errorString = null;
            // Older firmware puts the channel-enable bits two places lower: for index 0 it checks
            // bit 24 instead of 26, and for index 1 bit 25 instead of 27.
            if (oldSwVersion_1_08_863)
            {
               
               channelIsEnabled = (iclPrimeMsg.ErrCode & (1 << (24 + index))) != 0;
            }
            else
            {
                channelIsEnabled = (iclPrimeMsg.ErrCode & (1 << (26 + index)))!= 0;
            }
            bool measurementSuccesfull = errorNo == 0; 
            probeLogLine.Warning = errorNo;
            probeLogLine.OriginalErrCode = iclPrimeMsg.ErrCode;
            if (measurementSuccesfull == false)
            {
                // Set before the enable check, so the caller gets the error text even when null is
                // returned.
                errorString = "Info: One or more measurement(s) failed: '" + InstantLogLine.TransLateOriginalErrorCodeFromML((int)probeLogLine.OriginalErrCode) + "'";
            }
            if (iobSN != null)
            {
                probeLogLine.SensorDetails = iobSN;
            }
            else
            {
                probeLogLine.SensorDetails = "Unknown";
            }
            // Disabled channel: no line is produced.
            if (channelIsEnabled == false)
            {
                return null;
            }
            {
                bool haveIntensiveMeasurments = (iclPrimeMsg.ErrCode & (1 << 29)) != 0;
                // With bit 29 set, channel 0 is always intensive. Channel 1 is intensive only if
                // the caller says its data may be valid, otherwise it is dropped. Only
                // non-intensive lines get an Eoff value, and it is nulled on failure.
                if (haveIntensiveMeasurments && index == 0)
                {
                    probeLogLine.MeasurementTypes = MeasurementType.IntensiveMeasurements;
                }
                else if(haveIntensiveMeasurments && index == 1 && !migthHaveValidIntensiveDataInCH2)
                {
                    // Important not to count those unvallid log lines
                    return null;
                }
                else if (haveIntensiveMeasurments && index == 1 && migthHaveValidIntensiveDataInCH2 != false)
                {
                    probeLogLine.MeasurementTypes = MeasurementType.IntensiveMeasurements;
                }
                else
                {
                    probeLogLine.MeasurementTypes = MeasurementType.Eoff;
                    probeLogLine.Eoff = index == 0 ? iclPrimeMsg.EoffCh1 : iclPrimeMsg.EoffCh2;
                    probeLogLine.Eoff = measurementSuccesfull == false ? null : probeLogLine.Eoff;
                }
                probeLogLine.Power = Convert.ToDouble(iclPrimeMsg.Vcc) / 1000;
                probeLogLine.Temperature = Convert.ToDouble(iclPrimeMsg.Temp) / 10;
                // Appends the 1-based channel number, e.g. index 1 turns "Unknown" into "Unknown,
                // 2".
                probeLogLine.SensorDetails = probeLogLine.SensorDetails + ", " + (index + 1);
                probeLogLine.ProbeId = probe.ProbeId;
                // The device time is shifted by utcTimeOffset hours, and the offset is stored
                // alongside.
                probeLogLine.ReceivedTime = BinaryStructHelpers.Time_t_AsDateTime(iclPrimeMsg.Time).AddHours(utcTimeOffset);
                probeLogLine.UtcTimeOffset = utcTimeOffset;
                probeLogLine.dataSource = DataSource.RTR4chWS;
                probeLogLine.DataSourceId = dataSourceId;
                probeLogLine.Edc = index == 0 ? iclPrimeMsg.EdcCh1 : iclPrimeMsg.EdcCh2;
                // Edc is kept only within -100 to 100 and Uac only when it is not negative;
                // otherwise, or on failure, the value is null.
                probeLogLine.Edc = measurementSuccesfull && probeLogLine.Edc <= 100 && probeLogLine.Edc >= -100 ? probeLogLine.Edc : null;
                probeLogLine.Uac = index == 0 ? iclPrimeMsg.UacCh1 : iclPrimeMsg.UacCh2;
                probeLogLine.Uac = measurementSuccesfull && probeLogLine.Uac >= 0 ? probeLogLine.Uac : null;
                // Native probes get no currents, current densities or Rs.
                if (nativeProbe == false)
                {
                    probeLogLine.Iac = index == 0 ? iclPrimeMsg.IacCh1 : iclPrimeMsg.IacCh2;
                    probeLogLine.Iac = measurementSuccesfull && probeLogLine.Iac >= 0 ? probeLogLine.Iac : null;
                    probeLogLine.Idc = index == 0 ? iclPrimeMsg.IdcCh1 : iclPrimeMsg.IdcCh2;
                    probeLogLine.Idc = measurementSuccesfull && probeLogLine.Idc < 999.999 && probeLogLine.Idc > -999.999 ? probeLogLine.Idc : null;
                    // Densities are current divided by ProbeArea times 10; e.g. Iac 2 on area 0.5
                    // gives Jac 40. A zero or negative area skips the densities and Rs.
                    if (probeCertificate.ProbeArea > 0)
                    {
                        probeLogLine.Jac = (index == 0 ? iclPrimeMsg.IacCh1 : iclPrimeMsg.IacCh2) / probeCertificate.ProbeArea * 10;
                        probeLogLine.Jac = measurementSuccesfull && probeLogLine.Jac >= 0 ? probeLogLine.Jac : null;

                        probeLogLine.Jdc = (index == 0 ? iclPrimeMsg.IdcCh1 : iclPrimeMsg.IdcCh2) / probeCertificate.ProbeArea * 10;
                        probeLogLine.Jdc = measurementSuccesfull && probeLogLine.Jdc < 9999.999 && probeLogLine.Jdc > -9999.999 ? probeLogLine.Jdc : null;

                        if (probeLogLine.Uac != null && probeLogLine.Iac != null && measurementSuccesfull)
                        {
                            // Rs is Uac over Iac times area over 10; e.g. Uac 1, Iac 2 and area
                            // 0.5 give 0.025. A zero Iac yields infinity or NaN, which the range
                            // check below turns into null.
                            probeLogLine.Rs = ((double)probeLogLine.Uac / (double)probeLogLine.Iac) * probeCertificate.ProbeArea / 10;
                            probeLogLine.Rs = probeLogLine.Rs < 99999.9 && probeLogLine.Rs > 0 ? probeLogLine.Rs : null;
                        }
                    }
                }
                // Rc and Rr are read only for non-intensive lines, and each must lie in [0,
                // rMax[index]).
                if (!haveIntensiveMeasurments)
                {
                    probeLogLine.Rc = index == 0 ? iclPrimeMsg.RcCh1 : iclPrimeMsg.RcCh2;
                    probeLogLine.Rc = measurementSuccesfull && probeLogLine.Rc >= 0 && probeLogLine.Rc < rMax[index] ? probeLogLine.Rc : null;
                    probeLogLine.Rr = index == 0 ? iclPrimeMsg.RrCh1 : iclPrimeMsg.RrCh2;
                    probeLogLine.Rr = measurementSuccesfull && probeLogLine.Rr >= 0 && probeLogLine.Rr < rMax[index] ? probeLogLine.Rr : null;
                }
                // Thickness scales the initial thickness by the certificate Rc/Rr ratio times the
                // measured Rr/Rc. E.g. certificate Rc 10 and Rr 10, measured Rr 5 and Rc 10,
                // initial 100 give 50. Near-zero readings or a zero certificate Rc give null.
                if (probeLogLine.Rr != null && probeLogLine.Rc != null && probeLogLine.Rr > 0.000001 && probeLogLine.Rc > 0.000001 && probeCertificate.ProbeCertificateRc != 0)
                {
                    probeLogLine.Thickness = ((probeCertificate.ProbeCertificateRc / probeCertificate.ProbeCertificateRr * probeLogLine.Rr) / probeLogLine.Rc) * probeCertificate.ProbeInitialThickness;
                }
                else
                {
                    probeLogLine.Thickness = null;
                }
            }
            // Position is applied only to lines that passed the earlier null returns.
            HandlePositionInfo(probeLogLine, iclPrimeMsg.Latitude, iclPrimeMsg.Longitude);
            return probeLogLine;
        }

        /// <summary>
        /// Both instant overloads wrap their struct in an IclPrimeInstantMsg and share one builder.
        /// </summary>
        public InstantLogLine GetInstantLogLine(int sensorId, string sensorSerialNo, double? rlcsDc, int channel, string sensorType, HmcIclCPrimeInstant hmcIclCPrimeInstant, double utcTimeOffset, string iobSn, int? dataSourceId, out string errorString)
        {
            IclPrimeInstantMsg iclPrimeInstantMsg = new IclPrimeInstantMsg(hmcIclCPrimeInstant);
            return GetInstantProbeLogLine(sensorId, sensorSerialNo, rlcsDc, channel, sensorType, iclPrimeInstantMsg, utcTimeOffset, iobSn, dataSourceId, out errorString);
        }
        public InstantLogLine GetInstantLogLine(int sensorId, string sensorSerialNo, double? rlcsDc, int channel, string sensorType, HmcIclPrimeInstant hmcIclPrimeInstant, double utcTimeOffset, string iobSn, int? dataSourceId, out string errorString)
        {
            IclPrimeInstantMsg iclPrimeInstantMsg = new IclPrimeInstantMsg(hmcIclPrimeInstant);
            return GetInstantProbeLogLine(sensorId, sensorSerialNo, rlcsDc, channel, sensorType, iclPrimeInstantMsg, utcTimeOffset, iobSn, dataSourceId, out errorString);
        }

        /// <summary>
        /// Has no channel-enable check: a line is always returned, with measured values nulled when
        /// the low error byte is nonzero.
        /// </summary>
        private InstantLogLine GetInstantProbeLogLine(int sensorId, string sensorSerialNo, double? rlcsDc, int channel, string sensorType, IclPrimeInstantMsg iclPrimeInstantMsg, double utcTimeOffset, string iobSn, int? dataSourceId, out string errorString)
        {
            InstantLogLine probeLogLine = new InstantLogLine();

            uint errCodeEnum = 0xFF;
            int errorNo = iclPrimeInstantMsg.ErrCode & (int)errCodeEnum;
            errorString = null;
            bool measurementSuccesfull = errorNo == 0;
            probeLogLine.Warning = errorNo;
            probeLogLine.OriginalErrCode = iclPrimeInstantMsg.ErrCode;
            if (measurementSuccesfull == false)
            {
                errorString = "Info: One or more measurement(s) failed: '" + ProbeLogLine.TransLateOriginalErrorCodeFromML((int)probeLogLine.OriginalErrCode) + "'";
            }
            probeLogLine.SensorDetails = "Unknown";
            if (iobSn != null)
            {
                probeLogLine.SensorDetails = iobSn;
            }

            probeLogLine.MeasurementTypes = MeasurementType.LcsInstant;
            probeLogLine.ULcsAc = iclPrimeInstantMsg.Ulcac;
            probeLogLine.ULcsDc = iclPrimeInstantMsg.Ulcdc;
            probeLogLine.RlcsDc = rlcsDc;
            // ILcs is the on-current minus the instant-off current; e.g. ULcsDc 0.05,
            // ULcsDcInstant 0.01 and rlcsDc 10 give 5 - 1 = 4. A null or zero rlcsDc leaves all
            // three currents unset.
            probeLogLine.ULcsDcInstant = measurementSuccesfull ? iclPrimeInstantMsg.ULcsDcInstant : null;
            if (rlcsDc != null)
            {
                if (rlcsDc != 0)
                {
                    probeLogLine.IonLcs = (probeLogLine.ULcsDc / rlcsDc) * 1000;
                    probeLogLine.IoffLcs = (probeLogLine.ULcsDcInstant / rlcsDc) * 1000;
                    probeLogLine.ILcs = probeLogLine.IonLcs - probeLogLine.IoffLcs;
                }
            }

            probeLogLine.SensorId = sensorId;
            probeLogLine.SensorNo = sensorSerialNo;
            probeLogLine.Channel = channel;
            probeLogLine.SensorType = sensorType;
            probeLogLine.ReceivedTime = BinaryStructHelpers.Time_t_AsDateTime(iclPrimeInstantMsg.Time).AddHours(utcTimeOffset);
            probeLogLine.UtcTimeOffset = utcTimeOffset;
            probeLogLine.dataSource = DataSource.RTR4chWS;
            probeLogLine.DataSourceId = dataSourceId;
            probeLogLine.Edc = measurementSuccesfull && iclPrimeInstantMsg.Edc <= 100 && iclPrimeInstantMsg.Edc >= -100 ? iclPrimeInstantMsg.Edc : null;
            probeLogLine.Uac = measurementSuccesfull && iclPrimeInstantMsg.Uac >= 0 ? iclPrimeInstantMsg.Uac : null;
            probeLogLine.EdcInstant = measurementSuccesfull ? iclPrimeInstantMsg.EdcInstant : null;
            // CampaingId must have a value, because .Value on an empty nullable throws.
            probeLogLine.CampaignId = (int)iclPrimeInstantMsg.CampaingId.Value;
            probeLogLine.TimeToFirstPps = iclPrimeInstantMsg.TimeTo1pps;
            probeLogLine.Power = Convert.ToDouble(iclPrimeInstantMsg.Vcc) / 1000;
            probeLogLine.Temperature = Convert.ToDouble(iclPrimeInstantMsg.Temp) / 10;
            return probeLogLine;
        }
    }
}
