using System.Runtime.InteropServices;

namespace ModelLibrary.BinaryHandlerModels
{
    /// <summary>
    /// A payload of one unsigned byte.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct HmcUi8
    {
        public const int sizeOf_HmcUi8 = 1;

        public byte value;
    }
}
