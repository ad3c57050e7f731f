namespace ModelLibrary.Models
{
    /// <summary>
    /// Upload kinds counted through the raw-data REST routes; the numbers share the FileType column
    /// of RawDataUpload with FileTypes and RawDataUpload.RawDataFileType.
    /// </summary>
    public enum FileType
    {
        Ellanex3GLogger = 30,
        Masterlink = 31,
    }
}
