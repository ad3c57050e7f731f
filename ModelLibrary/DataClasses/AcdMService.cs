using System;

namespace ModelLibrary.DataClasses
{
    /// <summary>
    /// Probe and certificate values read from the service record of an ICL logger's ACD file;
    /// the probe wrapper stores them on the probe and as a new certificate (data source
    /// ICLOnlineUpdatedCert).
    /// </summary>
    public class AcdMService
    {
        public int ProbeNB { get; set; }
        public string LoggerserialNo { get; set; }
        public string LoggerFirmwareVersion { get; set; }
        public string LoggerType { get; set; }
        public string TagDescription { get; set; }

        public double? ProbeArea { get; set; }
        public double? ProbeCertificateRc { get; set; }
        public double? ProbeCertificateRr { get; set; }
        public double? ProbeInitialThickness { get; set; }
        public string ProbeType { get; set; }
        /// <summary>
        /// When the logger wrote the record; becomes the certificate's creation date.
        /// </summary>
        public DateTime? TimeForCreation { get; set; }
        public Guid? UserId { get; set; }
    }
}
