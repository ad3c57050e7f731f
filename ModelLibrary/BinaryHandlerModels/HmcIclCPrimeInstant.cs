/*
 * Fixed layout of the CMD_HMC_ICLC_PRIME_I payload, with fields read in declared order and no
 * padding.
 */
using System.Runtime.InteropServices;

namespace ModelLibrary.BinaryHandlerModels
{
    /// <summary>
    /// Payload of CMD_HMC_ICLC_PRIME_I: HmcIclPrimeInstant plus the line-to-casing voltages, on
    /// and instant-off.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct HmcIclCPrimeInstant
    {
        /// <summary>
        /// 4+4 for time and errCode, 6 floats give 24, campaignId and timeTo1pps 4 each, temp and
        /// vcc 2 each: 44.
        /// </summary>
        public const int sizeOf_HmcIclCPrimeInstant = 44;

        /// <summary>
        /// Seconds since 1970 UTC, converted by Time_t_AsDateTime.
        /// </summary>
        public uint time;
        public int errCode;
        public float uacOn;
        public float edcOn;
        public float ulcacOn;
        public float ulcdcOn;
        public float edcInstant;
        public float ulcdcInstant;
        public uint campaignId;
        public int timeTo1pps;
        public short temp;
        public ushort vcc;
    }
}
