using System;

namespace ModelLibrary.Interfaces
{
    /// <summary>
    /// A sensor tag together with its certificate (null for sensor types without one).
    /// </summary>
    public interface ISensorTagAndCertificate
    {
        ISensorTag SensorTag { get; set; }
        ISensorTagCertificate SensorTagCertificate { get; set; }
    }
}
