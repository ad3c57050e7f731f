namespace ModelLibrary.Models
{
    /// <summary>
    /// Imported with "using static" by the wrapper interfaces; they use none of its members yet.
    /// </summary>
    public static class Supported
    {
    }
}
