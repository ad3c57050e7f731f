namespace CommonNetCode.Helpers
{
    /// <summary>
    /// Exception logging helpers, imported with "using static" by the data layer's interfaces.
    /// None of the first commit's files calls a member of it, so it has none here.
    /// </summary>
    public static class ExceptionLogger
    {
    }
}
