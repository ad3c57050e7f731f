/*
 * Holds an alarm setting as two integers, Location and Option, plus a non-nullable MuteTime, which
 * is DateTime.MinValue when never set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ModelLibrary.Interfaces;

namespace ModelLibrary.Models
{
    /// <summary>
    /// A row of dbo.MasterlinkAlarms.
    /// </summary>
    public class MasterlinkAlarm
    {
        public int MasterlinkAlarmId { get; set; }
        public int Location { get; set; }
        public int Option { get; set; }
        public DateTime MuteTime { get; set; }
    }
}
