using System.Runtime.InteropServices;

namespace ModelLibrary.BinaryHandlerModels
{
    /// <summary>
    /// A payload of one unsigned 16-bit value, e.g. the measurement period.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct HmcUi16
    {
        public const int sizeOf_HmcUi16 = 2;

        public ushort value;
    }
}
