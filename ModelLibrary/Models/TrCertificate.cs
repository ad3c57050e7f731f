using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ModelLibrary.Interfaces;

namespace ModelLibrary.Models
{
    /// <summary>
    /// A row of dbo.TrCertificates.
    /// </summary>
    public class TrCertificate : ISensorTagCertificate
    {
        public int TrCertificateId { get; set; }
        public DataSource dataSource { get; set; }
        public DateTime? DateForCreation { get; set; }
        public bool FixedCertificateValues { get; set; }
        public bool IsHistoricalData { get; set; }
        public int TrSensorTagId { get; set; }

        /// <summary>
        /// Copies the certificate values of source onto this row. The key is copied only when includeKey is
        /// set; the reference to the sensor tag is kept.
        /// </summary>
        public void SetCertificateData(TrCertificate source, bool includeKey)
        {
            if (includeKey) TrCertificateId = source.TrCertificateId;
            dataSource = source.dataSource;
            DateForCreation = source.DateForCreation;
            FixedCertificateValues = source.FixedCertificateValues;
            IsHistoricalData = source.IsHistoricalData;
        }

        int ISensorTagCertificate.ISensorTagCertificateId { get { return TrCertificateId; } }

        /// <summary>
        /// A new, unsaved certificate with no measured values, marked as coming from the database.
        /// </summary>
        public static TrCertificate GetDefaultCertificate()
        {
            return new TrCertificate { dataSource = DataSource.Database, DateForCreation = DateTime.UtcNow, FixedCertificateValues = false, IsHistoricalData = false };
        }
    }
}
