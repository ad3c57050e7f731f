/*
 * Turns three kinds of incoming prime records into one message shape with per-channel nullable
 * values. The two-channel constructors split each measurement array into Ch1 (index 0) and Ch2
 * (index 1). The single-value constructor fills only Ch1 for rr, rc, iac, idc and eoff and sets
 * Ch2 to null. Ulcac and Ulcdc are filled only from HmcIclCPrime, and Longitude and Latitude only
 * from HmcIclPrimeGnss; every other path leaves them null.
 */
using ModelLibrary.BinaryHandlerModels;

namespace MspBinaryHandler
{
    public class IclPrimeMsg
    {
        private enum PrimeType
        {
            None, Icl, iclC
        }

        /// <summary>
        /// Each array is read at indices 0 and 1, so every array must hold at least two elements or
        /// an IndexOutOfRangeException is thrown. Longitude and Latitude are never assigned here,
        /// so they stay null.
        /// </summary>
        public IclPrimeMsg(HmcIclPrime hmcIclPrime)
        {
            ErrCode = hmcIclPrime.errCode;
            EoffCh1 = hmcIclPrime.eoff[0];
            EoffCh2 = hmcIclPrime.eoff[1];
            RrCh1 = hmcIclPrime.rr[0];
            RrCh2 = hmcIclPrime.rr[1];
            RcCh1 = hmcIclPrime.rc[0];
            RcCh2 = hmcIclPrime.rc[1];
            UacCh1 = hmcIclPrime.uac[0];
            UacCh2 = hmcIclPrime.uac[1];
            IacCh1 = hmcIclPrime.iac[0];
            IacCh2 = hmcIclPrime.iac[1];
            EdcCh1 = hmcIclPrime.edc[0];
            EdcCh2 = hmcIclPrime.edc[1];
            IdcCh1 = hmcIclPrime.idc[0];
            IdcCh2 = hmcIclPrime.idc[1];
            Temp = hmcIclPrime.temp;
            Vcc = hmcIclPrime.vcc;
            Time = hmcIclPrime.time;
            Ulcac = null;
            Ulcdc = null;
        }
        /// <summary>
        /// Maps the same fields as the HmcIclPrime constructor, with the same two-element array
        /// requirement, and also copies the position. Ulcac and Ulcdc are set to null.
        /// </summary>
        public IclPrimeMsg(HmcIclPrimeGnss hmcIclPrime)
        {
            ErrCode = hmcIclPrime.errCode;
            EoffCh1 = hmcIclPrime.eoff[0];
            EoffCh2 = hmcIclPrime.eoff[1];
            RrCh1 = hmcIclPrime.rr[0];
            RrCh2 = hmcIclPrime.rr[1];
            RcCh1 = hmcIclPrime.rc[0];
            RcCh2 = hmcIclPrime.rc[1];
            UacCh1 = hmcIclPrime.uac[0];
            UacCh2 = hmcIclPrime.uac[1];
            IacCh1 = hmcIclPrime.iac[0];
            IacCh2 = hmcIclPrime.iac[1];
            EdcCh1 = hmcIclPrime.edc[0];
            EdcCh2 = hmcIclPrime.edc[1];
            IdcCh1 = hmcIclPrime.idc[0];
            IdcCh2 = hmcIclPrime.idc[1];
            Temp = hmcIclPrime.temp;
            Vcc = hmcIclPrime.vcc;
            Time = hmcIclPrime.time;
            Ulcac = null;
            Ulcdc = null;
            Longitude = hmcIclPrime.longitude;
            Latitude = hmcIclPrime.latitude;
        }
        /// <summary>
        /// In this source rr, rc, iac, idc and eoff are single values. They go to Ch1, and Ch2 is
        /// set to null so consumers can tell the record has only one channel. Uac and edc are still
        /// read as two-element arrays.
        /// </summary>
        public IclPrimeMsg(HmcIclCPrime hmcIclCPrime)
        {
            ErrCode = hmcIclCPrime.errCode;
            Time = hmcIclCPrime.time;
            RrCh1 = hmcIclCPrime.rr;
            RrCh2 = null;
            RcCh1 = hmcIclCPrime.rc;
            RcCh2 = null;
            UacCh1 = hmcIclCPrime.uac[0];
            UacCh2 = hmcIclCPrime.uac[1];
            IacCh1 = hmcIclCPrime.iac;
            IacCh2 = null;
            EdcCh1 = hmcIclCPrime.edc[0];
            EdcCh2 = hmcIclCPrime.edc[1];
            IdcCh1 = hmcIclCPrime.idc;
            IdcCh2 = null;
            EoffCh1 = hmcIclCPrime.eoff;
            EoffCh2 = null;
            Ulcac = hmcIclCPrime.ulcac;
            Ulcdc = hmcIclCPrime.ulcdc;
            Vcc = hmcIclCPrime.vcc;
            Temp = hmcIclCPrime.temp;
        }

        /// <summary>
        /// Time is a non-nullable uint with a public setter, so it can be changed after
        /// construction. Most measurement properties below have private setters.
        /// </summary>
        public uint Time { get; set; }
        public int ErrCode { get; private set; }
        public double? EoffCh1 { get; private set; }
        public double? EoffCh2 { get; private set; }
        public double? RrCh1 { get; private set; }
        public double? RrCh2 { get; private set; }
        public double? RcCh1 { get; private set; }
        public double? RcCh2 { get; private set; }
        public double? UacCh1 { get; private set; }
        public double? UacCh2 { get; private set; }
        public double? IacCh1 { get; private set; }
        public double? IacCh2 { get; private set; }
        public double? EdcCh1 { get; private set; }
        public double? EdcCh2 { get; private set; }
        public double? IdcCh1 { get; private set; }
        public double? IdcCh2 { get; private set; }
        public int? Temp { get; private set; }
        public int? Vcc { get; private set; }
        public double? Ulcac { get; set; }
        public double? Ulcdc { get; set; }

        public double? Longitude { get; set; }
        public double? Latitude { get; set; }
    }
}
