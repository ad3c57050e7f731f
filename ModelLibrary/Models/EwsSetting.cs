/*
 * Maps one row of email settings: an address and password, whether the feature is enabled, whether
 * emails are deleted, a Frequency, and TimeforLastRead, which is stored as a long rather than a
 * DateTime.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ModelLibrary.Interfaces;

namespace ModelLibrary.Models
{
    /// <summary>
    /// A row of dbo.EwsSettings.
    /// </summary>
    public class EwsSetting
    {
        public int EwsSettingId { get; set; }
        public bool DeleteEmails { get; set; }
        public string EMailAddress { get; set; }
        public string Password { get; set; }
        public bool FeatureEnabled { get; set; }
        public int Frequency { get; set; }
        public long TimeforLastRead { get; set; }
    }
}
