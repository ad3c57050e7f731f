using System.Runtime.InteropServices;

namespace ModelLibrary.BinaryHandlerModels
{
    /// <summary>
    /// Payload of CMD_HMC_ICL_PRIME_I: an instant-off reading of one campaign; the on values, the
    /// instant-off edc and the offset to the first 1PPS pulse. Units and errCode as in HmcIclPrime.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct HmcIclPrimeInstant
    {
        public const int sizeOf_HmcIclPrimeInstant = 32;

        public uint time;
        public int errCode;
        public float uacOn;
        public float edcOn;
        public float edcInstant;
        public uint campaignId;
        public int timeTo1pps;
        public short temp;
        public ushort vcc;
    }
}
