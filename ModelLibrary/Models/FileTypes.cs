namespace ModelLibrary.Models
{
    /// <summary>
    /// Kind of raw upload; stored in RawDataUpload.FileType and sent as its number or name to the
    /// raw-data count routes. FileType and RawDataUpload.RawDataFileType continue this numbering.
    /// </summary>
    public enum FileTypes
    {
        Unknown = 0,
        BINARY = 1,
        CSCBIN = 2,
        MasterlinkESdeviceJSON = 3,
        MasterlinkES = 4,
        MasterlinkES102 = 5,
        MasterlinkFTES = 6,
        MasterlinkFTES30 = 7,
        LCSLOGS = 8,
        LCSCERT = 9,
        MOALOGS = 10,
        MOACERT = 11,
        CircFile = 12,
        VolFromCircDataLog = 13,
        ManualData = 14,
        MldFile = 15,
        MeasureLogData = 16,
    }
}
