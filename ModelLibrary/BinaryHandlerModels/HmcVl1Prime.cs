using System.Runtime.InteropServices;

namespace ModelLibrary.BinaryHandlerModels
{
    /// <summary>
    /// Payload of CMD_HMC_VL1_PRIME: the time stamp (seconds since 1970-01-01 UTC) and error code
    /// of the reading.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct HmcVl1Prime
    {
        public const int sizeOf_HmcVl1Prime = 8;

        public uint time;
        public int errCode;
    }
}
