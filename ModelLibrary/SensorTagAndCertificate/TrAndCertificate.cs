using ModelLibrary.Interfaces;
using ModelLibrary.Models;

namespace ModelLibrary.SensorTagAndCertificate
{
    /// <summary>
    /// A TrSensorTag together with the TrCertificate it references, handed out by the sensor tag wrapper as one object.
    /// </summary>
    public class TrAndCertificate : ISensorTagAndCertificate
    {
        public TrSensorTag MyTrSensorTag { get; set; }
        public TrCertificate MyTrCertificate { get; set; }

        public TrAndCertificate(TrSensorTag sensorTag, TrCertificate certificate)
        {
            this.MyTrSensorTag = sensorTag;
            this.MyTrCertificate = certificate;
        }

        /// <summary>
        /// The setter casts, so assigning another kind of sensor tag throws InvalidCastException.
        /// </summary>
        public ISensorTag SensorTag { get => MyTrSensorTag; set => MyTrSensorTag = (TrSensorTag)value; }
        public ISensorTagCertificate SensorTagCertificate { get => MyTrCertificate; set => MyTrCertificate = (TrCertificate)value; }
    }
}
