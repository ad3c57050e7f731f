using System.Runtime.InteropServices;

namespace ModelLibrary.BinaryHandlerModels
{
    /// <summary>
    /// A payload of one time stamp, seconds since 1970-01-01 UTC as in the other payloads' time.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct HmcTime
    {
        public const int sizeOf_HmcTime = 4;

        public uint time;
    }
}
