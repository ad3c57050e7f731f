/*
 * Holds one survey test's settings and bookkeeping as plain settable properties with no logic.
 * Start, end and last-change times are nullable, so they can be absent, while the other values are
 * plain ints that default to 0 when never set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ModelLibrary.Interfaces;

namespace ModelLibrary.Models
{
    /// <summary>
    /// A row of dbo.HmcSurveyTests.
    /// </summary>
    public class HmcSurveyTest
    {
        public int HmcSurveyTestId { get; set; }
        public int SowApproverProviderLevel { get; set; }
        public DateTime? LstChgdTimestamp { get; set; }
        public int SurveyTestStatusLevel { get; set; }
        public int CreatedByUsr { get; set; }
        public DateTime? StartTime { get; set; }
        public DateTime? EndTime { get; set; }
        public int LstChgByUsr { get; set; }
        /// <summary>
        /// ActionId is a byte, so it only holds 0 to 255.
        /// </summary>
        public byte ActionId { get; set; }
        public int MilliOffset { get; set; }
        public int DebounceTime { get; set; }
        public int SettlingTime { get; set; }
        public int AddSettlingTime { get; set; }
        public int PreArmTime { get; set; }
        public int NCycles { get; set; }
        public int PulseWidth { get; set; }
        public int CycleTime { get; set; }
        public int SurveyId { get; set; }
        public int Ctrl { get; set; }
    }
}
