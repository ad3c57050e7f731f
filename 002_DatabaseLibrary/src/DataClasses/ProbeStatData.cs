/*
 * Per-probe summary: id, name, a count, and the dates of the first and last probe log lines.
 */
using ModelLibrary.Models;
using System;

namespace DatabaseLibrary.DataClasses
{
    public class ProbeStatData
    {
        public int ProbeId { get; set; }
        public string Name { get; set; }

        public int Numbers { get; set; }

        public DateTime? DateForFirstProbeLogline { get; set; }
        public DateTime? DateForLastProbeLogline { get; set; }
    }
}
