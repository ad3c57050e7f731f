/*
 * Stores a customer's contact, invoicing and time-zone settings. It links an optional License
 * through LicenseId and holds a collection of CustomerUserRef rows tying users to the customer.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ModelLibrary.Interfaces;

namespace ModelLibrary.Models
{
    /// <summary>
    /// A row of dbo.Customers.
    /// </summary>
    public class Customer
    {
        public int CustomerId { get; set; }
        /// <summary>
        /// StartTimeForInvoicing and LastInvoiceDate may be null, while LastTimeDataWasRec is not
        /// nullable and reads DateTime.MinValue until set.
        /// </summary>
        public DateTime? StartTimeForInvoicing { get; set; }
        public DateTime LastTimeDataWasRec { get; set; }
        public string Name { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string City { get; set; }
        public string Country { get; set; }
        public string StateProvince { get; set; }
        public string Phone { get; set; }
        public string PostCode { get; set; }
        public string Fax { get; set; }
        public bool IsDistributor { get; set; }
        public bool HasCPSurveillanceProbes { get; set; }
        public string TimeZone { get; set; }
        public double UtcOffSet { get; set; }
        public DateTime? TimeForZoneSetting { get; set; }
        public int? LicenseId { get; set; }
        public int? ERPProjectId { get; set; }
        public int InvoicingPeriod { get; set; }
        public DateTime? LastInvoiceDate { get; set; }
        public string MCResponsible { get; set; }
        public string Comments { get; set; }
        public int MyAccountType { get; set; }

        /// <summary>
        /// LicenseId is nullable, so a customer may have no License at all.
        /// </summary>
        public virtual License License { get; set; }

        /// <summary>
        /// The collection is not created here, so on a new instance it is null until assigned.
        /// </summary>
        public virtual ICollection<CustomerUserRef> CustomerUserRefs { get; set; }
    }
}
