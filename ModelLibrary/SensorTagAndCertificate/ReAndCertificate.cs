using ModelLibrary.Interfaces;
using ModelLibrary.Models;

namespace ModelLibrary.SensorTagAndCertificate
{
    /// <summary>
    /// A ReSensorTag handed out by its sensor tag wrapper. This sensor type has no certificate.
    /// </summary>
    public class ReAndCertificate : ISensorTagAndCertificate
    {
        public ReSensorTag MyReSensorTag { get; set; }

        public ReAndCertificate(ReSensorTag sensorTag)
        {
            this.MyReSensorTag = sensorTag;
        }

        /// <summary>
        /// The setter casts, so assigning another kind of sensor tag throws InvalidCastException.
        /// </summary>
        public ISensorTag SensorTag { get => MyReSensorTag; set => MyReSensorTag = (ReSensorTag)value; }
        /// <summary>
        /// No certificate: the getter returns null and assignments are discarded.
        /// </summary>
        public ISensorTagCertificate SensorTagCertificate { get => null; set { } }
    }
}
