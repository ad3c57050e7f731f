using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ModelLibrary.Interfaces;

namespace ModelLibrary.Models
{
    /// <summary>
    /// A row of dbo.ProbeCertificates.
    /// </summary>
    public class ProbeCertificate : ISensorTagCertificate
    {
        public int ProbeCertificateId { get; set; }
        public double? ProbeArea { get; set; }
        public double? ProbeCertificateRc { get; set; }
        public double? ProbeCertificateRr { get; set; }
        public double? ProbeInitialThickness { get; set; }
        public string ProbeType { get; set; }
        public DataSource dataSource { get; set; }
        public int? DataSourceId { get; set; }
        public DateTime? DateForCreation { get; set; }
        public Guid? UserId { get; set; }
        public int MyProbeId { get; set; }
        public bool FixedCertificateValues { get; set; }
        public bool IsHistoricalData { get; set; }

        /// <summary>
        /// Copies the certificate values of source onto this row. The key is copied only when includeKey is
        /// set, and the reference to the sensor tag only when includeSensorTagReference is set.
        /// </summary>
        public void Set(ProbeCertificate source, bool includeKey, bool includeSensorTagReference)
        {
            if (includeKey) ProbeCertificateId = source.ProbeCertificateId;
            ProbeArea = source.ProbeArea;
            ProbeCertificateRc = source.ProbeCertificateRc;
            ProbeCertificateRr = source.ProbeCertificateRr;
            ProbeInitialThickness = source.ProbeInitialThickness;
            ProbeType = source.ProbeType;
            dataSource = source.dataSource;
            DataSourceId = source.DataSourceId;
            DateForCreation = source.DateForCreation;
            UserId = source.UserId;
            if (includeSensorTagReference) MyProbeId = source.MyProbeId;
            FixedCertificateValues = source.FixedCertificateValues;
            IsHistoricalData = source.IsHistoricalData;
        }

        int ISensorTagCertificate.ISensorTagCertificateId { get { return ProbeCertificateId; } }

        /// <summary>
        /// A new, unsaved certificate with no measured values, marked as coming from the database.
        /// </summary>
        public static ProbeCertificate GetDefaultCertificate(DateTime dateForCreation)
        {
            return new ProbeCertificate { dataSource = DataSource.Database, DateForCreation = dateForCreation, FixedCertificateValues = false, IsHistoricalData = false };
        }

        /// <summary>
        /// Checks the values the logger line calculation depends on: the probe area is a divisor and
        /// must be above zero, and a given resistance or initial thickness must not be negative.
        /// </summary>
        public bool Validate(out string errorText)
        {
            List<string> errors = new List<string>();
            if (ProbeArea == null || ProbeArea <= 0)
                errors.Add("Probe area must be greater than zero");
            if (ProbeCertificateRc < 0)
                errors.Add("Rc must not be negative");
            if (ProbeCertificateRr < 0)
                errors.Add("Rr must not be negative");
            if (ProbeInitialThickness < 0)
                errors.Add("Initial thickness must not be negative");
            errorText = string.Join("; ", errors);
            return errors.Count == 0;
        }
    }
}
