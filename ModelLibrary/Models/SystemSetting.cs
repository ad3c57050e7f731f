/*
 * Stores up to three reset schedules, each made of a weekday, a start hour and an enabled flag.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ModelLibrary.Interfaces;

namespace ModelLibrary.Models
{
    /// <summary>
    /// A row of dbo.SystemSettings.
    /// </summary>
    public class SystemSetting
    {
        public int SystemSettingId { get; set; }
        /// <summary>
        /// Day and hour are nullable and range-free, so an enabled schedule may lack either;
        /// readers must check HasValue.
        /// </summary>
        public int? Reset1WeekDay { get; set; }
        public int? Reset1StartHour { get; set; }
        public bool Reset1Enabled { get; set; }
        public int? Reset2WeekDay { get; set; }
        public int? Reset2StartHour { get; set; }
        public bool Reset2Enabled { get; set; }
        public int? Reset3WeekDay { get; set; }
        public int? Reset3StartHour { get; set; }
        public bool Reset3Enabled { get; set; }
    }
}
