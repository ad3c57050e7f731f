using ModelLibrary.Interfaces;
using ModelLibrary.Models;

namespace ModelLibrary.SensorTagAndCertificate
{
    /// <summary>
    /// A ScSensorTag handed out by its sensor tag wrapper. This sensor type has no certificate.
    /// </summary>
    public class ScAndCertificate : ISensorTagAndCertificate
    {
        public ScSensorTag MyScSensorTag { get; set; }

        public ScAndCertificate(ScSensorTag sensorTag)
        {
            this.MyScSensorTag = sensorTag;
        }

        /// <summary>
        /// The setter casts, so assigning another kind of sensor tag throws InvalidCastException.
        /// </summary>
        public ISensorTag SensorTag { get => MyScSensorTag; set => MyScSensorTag = (ScSensorTag)value; }
        /// <summary>
        /// No certificate: the getter returns null and assignments are discarded.
        /// </summary>
        public ISensorTagCertificate SensorTagCertificate { get => null; set { } }
    }
}
