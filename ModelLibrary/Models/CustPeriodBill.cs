/*
 * Holds one customer bill for a billable period: file path, status flags, creation and update
 * times, a hash of the bill and whether it was sent.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ModelLibrary.Interfaces;

namespace ModelLibrary.Models
{
    /// <summary>
    /// A row of dbo.CustPeriodBills.
    /// </summary>
    public class CustPeriodBill
    {
        public int CustPeriodBillId { get; set; }
        public int CustomerId { get; set; }
        /// <summary>
        /// Required fails validation for null, empty or whitespace-only paths, and StringLength
        /// fails it for paths over 128 characters.
        /// </summary>
        [Required, StringLength(128)]
        public string BillFilePath { get; set; }
        public int PdfFilePath { get; set; }
        public int BillStatusFlags { get; set; }
        public DateTime BillableStart { get; set; }
        public DateTime BillableEnd { get; set; }
        public DateTime BillCreatTime { get; set; }
        public DateTime BillLastUpdateTime { get; set; }
        public byte[] BillSha256 { get; set; }
        public bool BillSentToCustomer { get; set; }
    }
}
