namespace ModelLibrary.Models
{
    /// <summary>
    /// Processing state of a raw upload, stored in RawDataUpload.MyProcessingState. ToBeProcessed
    /// has the number of RawDataUpload.RawDataProcessingState.NotProcessed.
    /// </summary>
    public enum ProcessingState
    {
        ToBeProcessed = 0,
        BeingProcessed = 1,
    }
}
