using ModelLibrary.Interfaces;
using ModelLibrary.Models;

namespace ModelLibrary.SensorTagAndCertificate
{
    /// <summary>
    /// A Probe together with the ProbeCertificate it references, handed out by the sensor tag wrapper as one object.
    /// </summary>
    public class ProbeAndCertificate : ISensorTagAndCertificate
    {
        public Probe MyProbe { get; set; }
        public ProbeCertificate MyProbeCertificate { get; set; }

        public ProbeAndCertificate(Probe sensorTag, ProbeCertificate certificate)
        {
            this.MyProbe = sensorTag;
            this.MyProbeCertificate = certificate;
        }

        /// <summary>
        /// The setter casts, so assigning another kind of sensor tag throws InvalidCastException.
        /// </summary>
        public ISensorTag SensorTag { get => MyProbe; set => MyProbe = (Probe)value; }
        public ISensorTagCertificate SensorTagCertificate { get => MyProbeCertificate; set => MyProbeCertificate = (ProbeCertificate)value; }
    }
}
