using ModelLibrary.Interfaces;
using ModelLibrary.Models;

namespace ModelLibrary.SensorTagAndCertificate
{
    /// <summary>
    /// A LcsSensorTag together with the LcsCertificate it references, handed out by the sensor tag wrapper as one object.
    /// </summary>
    public class LcsAndCertificate : ISensorTagAndCertificate
    {
        public LcsSensorTag MyLcsSensorTag { get; set; }
        public LcsCertificate MyLcsCertificate { get; set; }

        public LcsAndCertificate(LcsSensorTag sensorTag, LcsCertificate certificate)
        {
            this.MyLcsSensorTag = sensorTag;
            this.MyLcsCertificate = certificate;
        }

        /// <summary>
        /// The setter casts, so assigning another kind of sensor tag throws InvalidCastException.
        /// </summary>
        public ISensorTag SensorTag { get => MyLcsSensorTag; set => MyLcsSensorTag = (LcsSensorTag)value; }
        public ISensorTagCertificate SensorTagCertificate { get => MyLcsCertificate; set => MyLcsCertificate = (LcsCertificate)value; }
    }
}
