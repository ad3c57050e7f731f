namespace ModelLibrary.Interfaces
{
    /// <summary>
    /// Bit positions in a sensor tag's DetectedSQLErrors, one per kind of database read that can
    /// fail (SensorTagWrapperCommon.SetAndStoreBitInDetectedSQLErrors sets 1 &lt;&lt; position).
    /// Keep the values stable: they are stored.
    /// </summary>
    public static class ErrorContants
    {
        public const int ErrGetAllLoggerlinesTimelyOrderedFromDB = 0;
        public const int ErrGetAllFromAdditionalLoggerLoggerlinesTimelyOrderedFromDB = 1;
        public const int ErrGetAllIntensivInfoFromLoggerlinesTimelyOrderedFromDB = 2;
        public const int ErrUpdateFirstLoggerlineFromDB = 3;
        public const int ErrUpdateLastLoggerLineFromDB = 4;
    }
}
