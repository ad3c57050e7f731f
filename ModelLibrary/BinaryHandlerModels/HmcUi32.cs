using System.Runtime.InteropServices;

namespace ModelLibrary.BinaryHandlerModels
{
    /// <summary>
    /// A payload of one unsigned 32-bit value, e.g. the clock or the number of measurements.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct HmcUi32
    {
        public const int sizeOf_HmcUi32 = 4;

        public uint value;
    }
}
