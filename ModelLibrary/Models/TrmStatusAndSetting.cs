/*
 * Holds an int key, a nullable date for the alarm value and three nullable converted values
 * (alarm, power fired and latest received power), where null means no value is stored.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ModelLibrary.Interfaces;

namespace ModelLibrary.Models
{
    /// <summary>
    /// A row of dbo.TrmStatusAndSettings.
    /// </summary>
    public class TrmStatusAndSetting
    {
        public int TrmStatusAndSettingId { get; set; }
        public DateTime? AlarmValueDate { get; set; }
        public double? AlarmConvertedValue { get; set; }
        public double? PowerFiredConvertedValue { get; set; }
        public double? LatestReceivedConvertedPowerValue { get; set; }
    }
}
