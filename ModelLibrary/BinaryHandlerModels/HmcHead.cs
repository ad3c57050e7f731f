using System.Runtime.InteropServices;

namespace ModelLibrary.BinaryHandlerModels
{
    /// <summary>
    /// Header in front of every payload. crc comes first because Hmc leaves the first two bytes
    /// out of the checksum input; len counts this header plus the payload.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct HmcHead
    {
        public const int sizeOf_HmcHead = 8;

        public ushort crc;
        public ushort len;
        public HmcCmd cmd;
    }
}
