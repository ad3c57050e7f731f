using ModelLibrary.Interfaces;
using ModelLibrary.Models;

namespace ModelLibrary.SensorTagAndCertificate
{
    /// <summary>
    /// A IjSensorTag handed out by its sensor tag wrapper. This sensor type has no certificate.
    /// </summary>
    public class IjAndCertificate : ISensorTagAndCertificate
    {
        public IjSensorTag MyIjSensorTag { get; set; }

        public IjAndCertificate(IjSensorTag sensorTag)
        {
            this.MyIjSensorTag = sensorTag;
        }

        /// <summary>
        /// The setter casts, so assigning another kind of sensor tag throws InvalidCastException.
        /// </summary>
        public ISensorTag SensorTag { get => MyIjSensorTag; set => MyIjSensorTag = (IjSensorTag)value; }
        /// <summary>
        /// No certificate: the getter returns null and assignments are discarded.
        /// </summary>
        public ISensorTagCertificate SensorTagCertificate { get => null; set { } }
    }
}
