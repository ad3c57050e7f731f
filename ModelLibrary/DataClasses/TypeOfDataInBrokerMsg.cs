namespace ModelLibrary.DataClasses
{
    /// <summary>
    /// What a DataAndSensorBrokerMsg tells the receiver about its sensor tag.
    /// </summary>
    public enum TypeOfDataInBrokerMsg
    {
        SensorTagData,
        SensorTagInformation,
        RawDataUpdate,
        DeleteRaw,
        DeletedLoggerLines,
        DeleteTimestepsViaCsvFile,
        JustBeenModified,
        JustLoggerlinesWasDeleted,
        LatestCalcDataRecalculated,
        LatestWinData,
        SPECIFIED_LINES_DELETED_DATA
    }
}
