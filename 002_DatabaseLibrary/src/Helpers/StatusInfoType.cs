/*
 * Status entry kinds with explicit integer values from Info at 0 to Msg at 4.
 */
namespace DatabaseLibrary.Helpers {
    public enum StatusInfoType {
        Info = 0,
        Warning = 1,
        Error = 2,
        Ewi = 3,
        Msg = 4
    }
}
