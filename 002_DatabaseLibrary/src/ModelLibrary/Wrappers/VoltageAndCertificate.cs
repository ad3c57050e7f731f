/*
 * Exposes a VoltageSensorTag through ISensorTagAndCertificate with no certificate attached.
 */
using ModelLibrary.Interfaces;
using ModelLibrary.Models;

namespace ModelLibrary.Wrappers
{
    public class VoltageAndCertificate : ISensorTagAndCertificate
    {
        public VoltageSensorTag MyVoltageSensorTag { get; set; }

        public VoltageAndCertificate(VoltageSensorTag voltageSensorTag)
        {
            this.MyVoltageSensorTag = voltageSensorTag;
        }

        /// <summary>
        /// Setting SensorTag casts the value back to VoltageSensorTag, so assigning any other
        /// ISensorTag type throws InvalidCastException.
        /// </summary>
        public ISensorTag SensorTag { get => MyVoltageSensorTag; set => MyVoltageSensorTag = (VoltageSensorTag)value; }
        /// <summary>
        /// Reads always return null, and assigned certificates are discarded.
        /// </summary>
        public ISensorTagCertificate SensorTagCertificate { get => null; set { } }
    }
}
