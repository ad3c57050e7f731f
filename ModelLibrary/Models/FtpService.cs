/*
 * Maps one customer's service settings (a day, up to four hours, a start and end date, a file
 * path) and checks them itself. Validate is found through IValidatableObject by validators such as
 * Validator.TryValidateObject. It returns all failures at once, each tagged with the member names
 * it concerns.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ModelLibrary.Interfaces;

namespace ModelLibrary.Models
{
    /// <summary>
    /// A row of dbo.FtpServices.
    /// </summary>
    public class FtpService : IValidatableObject
    {
        public int FtpServiceId { get; set; }
        public int CustomerId { get; set; }
        public bool AskforTempData { get; set; }
        public DateTime? EndDate { get; set; }
        public DateTime? LastTimeDataWasGenerated { get; set; }
        public int SelectedDay { get; set; }
        public int SelectedHour { get; set; }
        public int SelectedHour1 { get; set; }
        public int SelectedHour2 { get; set; }
        public int SelectedHour3 { get; set; }
        public int SelectedService { get; set; }
        public bool ServiceIsEnabledForCust { get; set; }
        public DateTime? StartDate { get; set; }
        public string FilePath { get; set; }

        /// <summary>
        /// An enabled service needs a file path; hours are 0 to 23, and a start date must not be after
        /// the end date.
        /// </summary>
        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            List<ValidationResult> results = new List<ValidationResult>();
            // IsNullOrWhiteSpace treats a path of only spaces as missing when the service is
            // enabled; a disabled service may have no path at all.
            if (ServiceIsEnabledForCust && string.IsNullOrWhiteSpace(FilePath))
                results.Add(new ValidationResult("A file path is required when the service is enabled.", new[] { "FilePath" }));
            // All four hours share one check. The break stops at the first bad hour, so at most
            // one hour error is added, and it is tagged SelectedHour even when, say, SelectedHour2
            // is 24.
            foreach (var hour in new[] { SelectedHour, SelectedHour1, SelectedHour2, SelectedHour3 })
            {
                if (hour < 0 || hour > 23)
                {
                    results.Add(new ValidationResult("An hour must be between 0 and 23.", new[] { "SelectedHour" }));
                    break;
                }
            }
            // Checked only when both dates are set. Equal dates pass, since only a strictly later
            // start fails.
            if (StartDate != null && EndDate != null && StartDate > EndDate)
                results.Add(new ValidationResult("The start date must not be after the end date.", new[] { "StartDate", "EndDate" }));
            return results;
        }
    }
}
