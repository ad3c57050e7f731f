namespace ModelLibrary.Interfaces
{
    /// <summary>
    /// Kind of sensor tag (or unit) a record or broker message is about.
    /// </summary>
    public enum SensorTagType
    {
        UNKNOWN,
        Probe,
        LCS,
        TR,
        Ij,
        Ga,
        Ca,
        TcSensorTag,
        SC,
        EarthResistance,
        Voltage,
        MCollarGW2,
        MCollarGW3
    }
}
