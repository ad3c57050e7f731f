using System.Runtime.InteropServices;

namespace ModelLibrary.BinaryHandlerModels
{
    /// <summary>
    /// Payload of CMD_HMC_ICL_PRIME: one reading of two probe channels, index 0 for channel 1 and
    /// index 1 for channel 2. time is seconds since 1970-01-01 UTC; the low byte of errCode is the
    /// measurement error number and bits 24 to 29 are flags; temp is in tenths of a degree and vcc
    /// in millivolts.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct HmcIclPrime
    {
        public const int sizeOf_HmcIclPrime = 68;

        public uint time;
        public int errCode;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public float[] eoff;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public float[] rr;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public float[] rc;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public float[] uac;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public float[] iac;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public float[] edc;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public float[] idc;
        public short temp;
        public ushort vcc;
    }
}
