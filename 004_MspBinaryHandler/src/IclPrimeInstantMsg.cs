/*
 * Flattens one prime-instant record, of either the plain or the C type, into a single message
 * shape by copying its fields through the matching constructor. Readings that the plain record
 * lacks stay null in messages built from it.
 */
using ModelLibrary.BinaryHandlerModels;

namespace MspBinaryHandler
{
    public class IclPrimeInstantMsg
    {
        private enum PrimeType
        {
            None,
            Icl,
            iclC
        }

        /// <summary>
        /// Builds the message from the plain record. ULcsDcInstant is never assigned here, so it
        /// keeps its default null, alongside Ulcac and Ulcdc, which are set to null explicitly.
        /// </summary>
        public IclPrimeInstantMsg(HmcIclPrimeInstant hmcIclPrimeInstant)
        {
            Time = hmcIclPrimeInstant.time;
            Uac = hmcIclPrimeInstant.uacOn;
            Edc = hmcIclPrimeInstant.edcOn;
            EdcInstant = hmcIclPrimeInstant.edcInstant;
            CampaingId = hmcIclPrimeInstant.campaignId;
            TimeTo1pps = hmcIclPrimeInstant.timeTo1pps;
            ErrCode = hmcIclPrimeInstant.errCode;
            Temp = hmcIclPrimeInstant.temp;
            Vcc = hmcIclPrimeInstant.vcc;
            Ulcac = null;
            Ulcdc = null;
        }

        /// <summary>
        /// Builds the message from the C record, which also supplies both ULC on-readings and the
        /// ULC DC instant value.
        /// </summary>
        public IclPrimeInstantMsg(HmcIclCPrimeInstant hmcIclCPrimeInstant)
        {
            Time = hmcIclCPrimeInstant.time;
            Uac = hmcIclCPrimeInstant.uacOn;
            Edc = hmcIclCPrimeInstant.edcOn;
            Ulcac = hmcIclCPrimeInstant.ulcacOn;
            Ulcdc = hmcIclCPrimeInstant.ulcdcOn;
            EdcInstant = hmcIclCPrimeInstant.edcInstant;
            ULcsDcInstant = hmcIclCPrimeInstant.ulcdcInstant;
            CampaingId = hmcIclCPrimeInstant.campaignId;
            TimeTo1pps = hmcIclCPrimeInstant.timeTo1pps;
            ErrCode = hmcIclCPrimeInstant.errCode;
            Vcc = hmcIclCPrimeInstant.vcc;
            Temp = hmcIclCPrimeInstant.temp;
        }

        public uint Time { get; set; }
        /// <summary>
        /// Properties with private setters are fixed once a constructor runs; the public ones can
        /// still be overwritten later.
        /// </summary>
        public double? Uac { get; private set; }
        public double? Edc { get; private set; }
        public double? Ulcac { get; set; }
        public double? Ulcdc { get; set; }
        public double? EdcInstant { get; private set; }
        public double? ULcsDcInstant { get; set; }
        public uint? CampaingId { get; private set; }
        public int TimeTo1pps { get; set; }
        public int ErrCode { get; private set; }
        public int? Vcc { get; private set; }
        public int? Temp { get; private set; }
    }
}
