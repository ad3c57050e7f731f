namespace ModelLibrary.BinaryHandlerModels
{
    /// <summary>
    /// One message decoded from the byte stream: its header and the payload struct that
    /// MyHmcHead.cmd names (null for a command without payload or without a known payload type).
    /// </summary>
    public class ReceivedMsg
    {
        public HmcHead MyHmcHead { get; set; }
        public object MyBodyStruct { get; set; }
    }
}
