/*
 * Tests two data classes fed directly: DataPresenterHelper with log lines built in memory, and
 * CsvManualUpload with semicolon-separated text inside a RawDataUpload. DataPresenterHelper gets
 * its lines once through Set. Each later call picks series or averages out of them by period,
 * leaving out warned lines and lines where the value is null. CsvManualUpload.Set parses the text,
 * reports rows it cannot read through the callback, and keeps the rest.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DatabaseLibrary.DataClasses;
using ModelLibrary.Models;
using ProjectLibraries.Tests.Database;
using Xunit;

namespace ProjectLibraries.Tests.SensorTags
{
    /// <summary>
    /// The probe chart series and period averages of DataPresenterHelper, on lines made in memory.
    /// </summary>
    public class DataPresenterHelperTests
    {
        private static readonly DateTime T0 = new DateTime(2024, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// Builds a line for probe 1 the given number of days after T0. Only the values passed in
        /// are set; the rest stay null.
        /// </summary>
        private static ProbeLogLine Line(double days, double? thickness, double? uac = null, double? edc = null, int warning = 0) =>
            new ProbeLogLine { ProbeId = 1, ReceivedTime = T0.AddDays(days), Thickness = thickness, Uac = uac, Edc = edc, Warning = warning };

        [Fact]
        public void SeriesLeaveOutWarnedLines_AverageLeavesOutLinesBeforePeriod()
        {
            var helper = new DataPresenterHelper();
            helper.Set(new List<ProbeLogLine>
            {
                Line(0, 5.0, edc: -900),                 // older than the 45 days before the last line
                Line(10, 0.5, edc: -800, warning: 1),    // warned: in no series
                Line(40, 1.0, uac: 2, edc: -950),
                Line(76.5, 0.9, uac: 4),
            });

            // Day 0 is before the start and day 10 is warned, so the series holds only days 40 and
            // 76.5.
            helper.GetThicknessDataFromPeriod(null, T0.AddDays(10), T0.AddDays(76.5), out var times, out var thickness, out var fitTimes, out var fit);
            Assert.Equal(new[] { T0.AddDays(40), T0.AddDays(76.5) }, times);
            Assert.Equal(new[] { 1.0, 0.9 }, thickness);
            Assert.Equal(times, fitTimes);
            Assert.Equal(1.0, fit[0], 9);             // the fitted line runs through both points
            Assert.Equal(0.9, fit[1], 9);
            helper.GetEdconDataFromPeriod(null, T0, T0.AddDays(76.5), out var edcTimes, out var edc);
            // This period starts at T0, so day 0 is in. Day 10 is warned, and day 76.5 has no Edc.
            Assert.Equal(new[] { T0, T0.AddDays(40) }, edcTimes);
            Assert.Equal(new[] { -900.0, -950.0 }, edc);

            // The period runs 45 days back from the last line, day 76.5, to day 31.5, which leaves
            // days 40 and 76.5.
            var last45 = helper.GetAverageStartingFrom(45);

            // Thickness is (1.0 + 0.9) / 2 = 0.95 and Uac is (2 + 4) / 2 = 3.
            Assert.Equal(0.95, last45.Thickness, 9);
            Assert.Equal(3, last45.Uac);
            Assert.True(last45.VcorrIsValid);
            Assert.Equal(1.0, last45.Vcorr, 6);       // 0.1 lost in 36.5 days
            // No line sets Iac, so the Iac average is not valid.
            Assert.False(last45.IacIsValid);
        }

        [Fact]
        public void LinesSharingTheFirstOrLastTime_GiveFirstAndLastElementAndAverage()
        {
            var helper = new DataPresenterHelper();
            helper.Set(new List<ProbeLogLine> { Line(0, 1.0), Line(0, 1.0), Line(5, 0.8), Line(5, 0.6) });

            Assert.Equal(T0, helper.FirstDataLineElement.Date);
            Assert.Equal(T0.AddDays(5), helper.LastDataLineElement.Date);
            // The last line is day 5, so 10 days back covers all four lines, duplicated times
            // included: (1.0 + 1.0 + 0.8 + 0.6) / 4 = 0.85.
            Assert.Equal(0.85, helper.GetAverageStartingFrom(10).Thickness, 9);
        }
    }

    /// <summary>
    /// CsvManualUpload gathering serial numbers and ACM lines from a manual CSV upload.
    /// </summary>
    [Collection("Database")]
    public class CsvManualUploadTests
    {
        [Fact]
        public void Set_GathersSerialNumbersAndLines_ReportsAndSkipsUnreadableLine()
        {
            // Being in the Database collection, this class does not run alongside the other
            // database test classes.
            TestDatabase.Fresh();
            var upload = new RawDataUpload
            {
                CustomerId = 4,
                ContentConvertedToJsonString = "SerialNo;ReceivedTime;Edc;Uac\r\n" +
                    "ACM-1;2024-03-01 12:00:00;-850 mV;3 V\r\n" +
                    "ACM-2;2024-03-01 12:00:00;-900;\r\n" +
                    "ACM-1;yesterday;-800;1\r\n" +
                    "ACM-1;2024-03-02 12:00:00;-820;2\r\n",
            };
            var log = new List<string>();
            var csv = new CsvManualUpload();

            // The first row holds column names, and each later row becomes one ACM line. log.Add
            // receives the message for any row that cannot be read.
            csv.Set(upload, log.Add);

            // One unreadable row marks the whole upload invalid, yet the readable rows are still
            // kept.
            Assert.False(csv.IsValid);
            Assert.Contains("yesterday", Assert.Single(log));
            Assert.Equal(4, csv.CustomerId);
            // Serial numbers appear once each, in the order first seen.
            Assert.Equal(new[] { "ACM-1", "ACM-2" }, csv.MyAcmSensorTagSNs);
            Assert.Equal(new[] { "ACM-1", "ACM-2", "ACM-1" }, csv.acmLoglines.Select(l => l.SensorDetails));
            Assert.Equal(new DateTime(2024, 3, 1, 12, 0, 0, DateTimeKind.Utc), csv.acmLoglines[0].ReceivedTime);
            Assert.Equal(DateTimeKind.Utc, csv.acmLoglines[0].ReceivedTime.Kind);
            // Unit suffixes such as mV and V are dropped when numbers are read, and an empty Uac
            // field gives null. The row with the unreadable time is left out.
            Assert.Equal(new double?[] { -850, -900, -820 }, csv.acmLoglines.Select(l => l.Edc));
            Assert.Equal(new double?[] { 3, null, 2 }, csv.acmLoglines.Select(l => l.Uac));
        }
    }
}
