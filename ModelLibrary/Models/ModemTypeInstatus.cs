namespace ModelLibrary.Models
{
    /// <summary>
    /// Kind of modem a status row or modem entity is about; no value is named by the code yet.
    /// </summary>
    public enum ModemTypeInstatus
    {
    }
}
