namespace ModelLibrary.DataClasses
{
    /// <summary>
    /// Holder of shared enumerations, imported with "using static" by the data layer's
    /// interfaces. None of the first commit's files uses a member of it, so it has none here.
    /// </summary>
    public static class ModelEnumerations
    {
    }
}
