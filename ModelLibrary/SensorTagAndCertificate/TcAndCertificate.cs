using ModelLibrary.Interfaces;
using ModelLibrary.Models;

namespace ModelLibrary.SensorTagAndCertificate
{
    /// <summary>
    /// A TcSensorTag handed out by its sensor tag wrapper. This sensor type has no certificate.
    /// </summary>
    public class TcAndCertificate : ISensorTagAndCertificate
    {
        public TcSensorTag MyTcSensorTag { get; set; }

        public TcAndCertificate(TcSensorTag sensorTag)
        {
            this.MyTcSensorTag = sensorTag;
        }

        /// <summary>
        /// The setter casts, so assigning another kind of sensor tag throws InvalidCastException.
        /// </summary>
        public ISensorTag SensorTag { get => MyTcSensorTag; set => MyTcSensorTag = (TcSensorTag)value; }
        /// <summary>
        /// No certificate: the getter returns null and assignments are discarded.
        /// </summary>
        public ISensorTagCertificate SensorTagCertificate { get => null; set { } }
    }
}
