using ModelLibrary.Interfaces;

namespace ModelLibrary.DataClasses
{
    /// <summary>
    /// Notice sent through the message broker (as bytes from ObjectToByteHandler) telling which
    /// sensor tag or raw-data upload changed and how.
    /// </summary>
    public class DataAndSensorBrokerMsg
    {
        public int RawDataUploadId { get; set; }
        public int SensorTagId { get; set; }
        public TypeOfDataInBrokerMsg TypeOfData { get; set; }
        public SensorTagType MySensorTagType { get; set; }
    }
}
