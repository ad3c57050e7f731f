using ModelLibrary.Interfaces;
using ModelLibrary.Models;

namespace ModelLibrary.SensorTagAndCertificate
{
    /// <summary>
    /// A CaSensorTag handed out by its sensor tag wrapper. This sensor type has no certificate.
    /// </summary>
    public class CaAndCertificate : ISensorTagAndCertificate
    {
        public CaSensorTag MyCaSensorTag { get; set; }

        public CaAndCertificate(CaSensorTag sensorTag)
        {
            this.MyCaSensorTag = sensorTag;
        }

        /// <summary>
        /// The setter casts, so assigning another kind of sensor tag throws InvalidCastException.
        /// </summary>
        public ISensorTag SensorTag { get => MyCaSensorTag; set => MyCaSensorTag = (CaSensorTag)value; }
        /// <summary>
        /// No certificate: the getter returns null and assignments are discarded.
        /// </summary>
        public ISensorTagCertificate SensorTagCertificate { get => null; set { } }
    }
}
