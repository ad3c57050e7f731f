using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ModelLibrary.Interfaces;

namespace ModelLibrary.Models
{
    /// <summary>
    /// A row of dbo.GaCertificates.
    /// </summary>
    public class GaCertificate : ISensorTagCertificate
    {
        public int GaCertificateId { get; set; }
        public DataSource dataSource { get; set; }
        public DateTime? DateForCreation { get; set; }
        public bool FixedCertificateValues { get; set; }
        public bool IsHistoricalData { get; set; }
        public int GaSensorTagId { get; set; }

        /// <summary>
        /// Copies the certificate values of source onto this row. The key is copied only when includeKey is
        /// set; the reference to the sensor tag is kept.
        /// </summary>
        public void Set(GaCertificate source, bool includeKey)
        {
            if (includeKey) GaCertificateId = source.GaCertificateId;
            dataSource = source.dataSource;
            DateForCreation = source.DateForCreation;
            FixedCertificateValues = source.FixedCertificateValues;
            IsHistoricalData = source.IsHistoricalData;
        }

        int ISensorTagCertificate.ISensorTagCertificateId { get { return GaCertificateId; } }

        /// <summary>
        /// A new, unsaved certificate with no measured values, marked as coming from the database.
        /// </summary>
        public static GaCertificate GetDefaultCertificate()
        {
            return new GaCertificate { dataSource = DataSource.Database, DateForCreation = DateTime.UtcNow, FixedCertificateValues = false, IsHistoricalData = false };
        }
    }
}
