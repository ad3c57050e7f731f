using System;

namespace ModelLibrary.Interfaces
{
    /// <summary>
    /// The certificate of a sensor tag; ISensorTagCertificateId is the certificate row's key.
    /// </summary>
    public interface ISensorTagCertificate
    {
        int ISensorTagCertificateId { get; }
    }
}
