using ModelLibrary.Interfaces;
using ModelLibrary.Models;

namespace ModelLibrary.SensorTagAndCertificate
{
    /// <summary>
    /// A ErSensorTag handed out by its sensor tag wrapper. This sensor type has no certificate.
    /// </summary>
    public class EarthAndCertificate : ISensorTagAndCertificate
    {
        public ErSensorTag MyErSensorTag { get; set; }

        public EarthAndCertificate(ErSensorTag sensorTag)
        {
            this.MyErSensorTag = sensorTag;
        }

        /// <summary>
        /// The setter casts, so assigning another kind of sensor tag throws InvalidCastException.
        /// </summary>
        public ISensorTag SensorTag { get => MyErSensorTag; set => MyErSensorTag = (ErSensorTag)value; }
        /// <summary>
        /// No certificate: the getter returns null and assignments are discarded.
        /// </summary>
        public ISensorTagCertificate SensorTagCertificate { get => null; set { } }
    }
}
