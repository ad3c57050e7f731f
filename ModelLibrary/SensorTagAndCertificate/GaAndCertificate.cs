using ModelLibrary.Interfaces;
using ModelLibrary.Models;

namespace ModelLibrary.SensorTagAndCertificate
{
    /// <summary>
    /// A GaSensorTag together with the GaCertificate it references, handed out by the sensor tag wrapper as one object.
    /// </summary>
    public class GaAndCertificate : ISensorTagAndCertificate
    {
        public GaSensorTag MyGaSensorTag { get; set; }
        public GaCertificate MyGaCertificate { get; set; }

        public GaAndCertificate(GaSensorTag sensorTag, GaCertificate certificate)
        {
            this.MyGaSensorTag = sensorTag;
            this.MyGaCertificate = certificate;
        }

        /// <summary>
        /// The setter casts, so assigning another kind of sensor tag throws InvalidCastException.
        /// </summary>
        public ISensorTag SensorTag { get => MyGaSensorTag; set => MyGaSensorTag = (GaSensorTag)value; }
        public ISensorTagCertificate SensorTagCertificate { get => MyGaCertificate; set => MyGaCertificate = (GaCertificate)value; }
    }
}
