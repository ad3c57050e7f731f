namespace ModelLibrary.DataClasses
{
    /// <summary>
    /// Callback through which a decoder of an uploaded file reports its progress and problems to
    /// the caller, one text line at a time.
    /// </summary>
    public delegate void CallbackLog(string logText);
}
