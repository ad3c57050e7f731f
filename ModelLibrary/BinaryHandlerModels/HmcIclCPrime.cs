using System.Runtime.InteropServices;

namespace ModelLibrary.BinaryHandlerModels
{
    /// <summary>
    /// Payload of CMD_HMC_ICLC_PRIME: a probe reading where only uac and edc come per channel
    /// (index 0 and 1), plus the line-to-casing voltages ulcac and ulcdc. Units and errCode as in
    /// HmcIclPrime.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct HmcIclCPrime
    {
        public const int sizeOf_HmcIclCPrime = 56;

        public uint time;
        public int errCode;
        public float rr;
        public float rc;
        public float iac;
        public float idc;
        public float eoff;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public float[] uac;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public float[] edc;
        public float ulcac;
        public float ulcdc;
        public short temp;
        public ushort vcc;
    }
}
