namespace ModelLibrary.DataClasses
{
    /// <summary>
    /// Severity of a log entry; MWebLog stores it, and MWebLogger's settings switch each kind on or off.
    /// </summary>
    public enum LogSeverity
    {
        SystemError,
        CustomerError,
        Info,
        UserActivity,
        Debug,
        SatelliteInfo,
        SatelliteSystemError,
        SocketInfo,
        SocketSystemError,
        DebugInfo,
        Error,
        Warning,
        Information,
        Critical,
        Failure,
        Minor,
        ReportableError,
        Verbose,
        ERROR,
        WARNING,
        INFORMATION,
        logError
    }
}
