namespace ModelLibrary.BinaryHandlerModels
{
    /// <summary>
    /// Reads the error code (errCode) of a decoded payload.
    /// </summary>
    public static class BinaryStructEwiCodeHandler
    {
        /// <summary>
        /// The low byte of errCode is the measurement error number: zero when every measurement
        /// succeeded, anything else an error or warning. The bits above it are flags (channel
        /// enabled, native probe, intensive measurement) and do not count.
        /// </summary>
        public static bool ErrorCodeContainsErrOrWarn(int errCode)
        {
            return (errCode & 0xFF) != 0;
        }
    }
}
