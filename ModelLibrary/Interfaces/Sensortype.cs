namespace ModelLibrary.Interfaces
{
    /// <summary>
    /// Sensor kind of a pipeline tag data row.
    /// </summary>
    public enum Sensortype
    {
        Probe,
    }
}
