/*
 * Groups ten independent boolean switches and one integer, DeleteDataOlderThan, into one settings
 * row; nothing here relates the flags to each other.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ModelLibrary.Interfaces;

namespace ModelLibrary.Models
{
    /// <summary>
    /// A row of dbo.LogSettings.
    /// </summary>
    public class LogSetting
    {
        public int LogSettingId { get; set; }
        public bool LoginEnabled { get; set; }
        public bool LogSystemError { get; set; }
        public bool LogCustomerError { get; set; }
        public bool LogInfo { get; set; }
        public bool LogUserActivity { get; set; }
        public bool LogDebug { get; set; }
        public bool LogSatelliteInfo { get; set; }
        public bool LogSatelliteSystemError { get; set; }
        public bool LogSocketInfo { get; set; }
        public bool LogSocketSystemError { get; set; }
        /// <summary>
        /// A plain int with no range attribute, so zero or negative values pass validation, and
        /// this code does not fix its unit.
        /// </summary>
        public int DeleteDataOlderThan { get; set; }
    }
}
