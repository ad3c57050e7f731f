namespace ModelLibrary.Interfaces
{
    /// <summary>
    /// How a bill event or sensor tag count of logger lines was taken.
    /// </summary>
    public enum NbOfLoglinesForPeriod
    {
        AlwaysUpdate,
        NbOfLoglinesWasDefiend,
        FromApi,
        Total,
        All,
        AllLoglines,
        FULL_PERIOD,
        Period1,
        Day,
        NbOfRecords,
        BasedonFirstLastTimestamp,
    }
}
