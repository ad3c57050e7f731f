using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ModelLibrary.Interfaces;

namespace ModelLibrary.Models
{
    /// <summary>
    /// A row of dbo.LcsCertificates.
    /// </summary>
    public class LcsCertificate : ISensorTagCertificate
    {
        public int LcsCertificateId { get; set; }
        public double? RLcsAc { get; set; }
        public double? RLcs { get; set; }
        public int LcsSensorTagId { get; set; }
        public DataSource dataSource { get; set; }
        public DateTime? DateForCreation { get; set; }
        public bool FixedCertificateValues { get; set; }
        public bool IsHistoricalData { get; set; }

        /// <summary>
        /// Copies the certificate values of source onto this row. The key is copied only when includeKey is
        /// set; the reference to the sensor tag is kept.
        /// </summary>
        public void Set(LcsCertificate source, bool includeKey)
        {
            if (includeKey) LcsCertificateId = source.LcsCertificateId;
            RLcsAc = source.RLcsAc;
            RLcs = source.RLcs;
            dataSource = source.dataSource;
            DateForCreation = source.DateForCreation;
            FixedCertificateValues = source.FixedCertificateValues;
            IsHistoricalData = source.IsHistoricalData;
        }

        int ISensorTagCertificate.ISensorTagCertificateId { get { return LcsCertificateId; } }

        /// <summary>
        /// A new, unsaved certificate with no measured values, marked as coming from the database.
        /// </summary>
        public static LcsCertificate GetDefaultCertificate()
        {
            return new LcsCertificate { dataSource = DataSource.Database, DateForCreation = DateTime.UtcNow, FixedCertificateValues = false, IsHistoricalData = false };
        }
    }
}
