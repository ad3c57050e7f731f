namespace MspBinaryHandler
{
    /// <summary>
    /// specifies which type of data was received, and is of interest after having received data from binary handler
    /// </summary>
    public enum ReceivingTypeOfData
    {
        /// <summary>
        /// NotDef is the first member and therefore the default value, used before any data type
        /// has been set.
        /// </summary>
        NotDef,
        AString,
        Bytes,
        Traces
    }
}
