using System.Runtime.InteropServices;

namespace ModelLibrary.BinaryHandlerModels
{
    /// <summary>
    /// Payload of CMD_HMC_ICL_PRIME_GNSS: the HmcIclPrime reading followed by the position, each
    /// coordinate packed as degrees times 100 plus minutes (5530.0 is 55 degrees 30 minutes).
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct HmcIclPrimeGnss
    {
        public const int sizeOf_HmcIclPrimeGnss = 84;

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
        public double latitude;
        public double longitude;
    }
}
