using System.Runtime.InteropServices;

namespace ModelLibrary.BinaryHandlerModels
{
    /// <summary>
    /// Payload of the commands that Hmc.HmcDataToMsp ties to this type. No file reads or writes a
    /// field of it, so it has none; an empty packed struct marshals as one byte.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct HmcMeasurementMask
    {
        public const int sizeOf_HmcMeasurementMask = 1;
    }
}
