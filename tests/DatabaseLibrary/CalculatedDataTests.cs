using System;
using System.Collections.Generic;
using System.Linq;
using DatabaseLibrary.DataClasses;
using ModelLibrary.Interfaces;
using ModelLibrary.Models;
using ModelLibrary.Wrappers;
using Xunit;

namespace ProjectLibraries.Tests.DatabaseLibrary
{
    /// <summary>
    /// The calculations of 002's calculated-data wrappers and the probe presenter, on loggerlines
    /// made in memory (none of these steps reads the database).
    /// </summary>
    public class CalculatedDataTests
    {
        private static readonly DateTime T0 = new DateTime(2024, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        private static ProbeLogLine Line(double days, double? thickness = null, double? uac = null, double? edc = null, double? jdc = null, double? rs = null)
        {
            return new ProbeLogLine { ProbeId = 1, ReceivedTime = T0.AddDays(days), Thickness = thickness, Uac = uac, Edc = edc, Jdc = jdc, Rs = rs };
        }

        [Fact]
        public void SetAverage_AveragesEachValueAndFitsCorrosionRate()
        {
            var data = new CalculatedDataForProbe();
            var wrapper = new CalculatedDataForProbeWrapper(null, null, data);
            // Thickness falls 0.1 in 36.5 days: 1.0 per year.
            var lines = new List<ILoggerline>
            {
                Line(0, thickness: 1.0, edc: -900, jdc: 2, rs: 50),
                Line(36.5, thickness: 0.9, uac: 4),
            };

            wrapper.SetAverage(lines);

            Assert.Equal(0.95, data.Thickness.Value, 9);
            Assert.Equal(T0.AddDays(36.5), data.ThicknessDate);
            Assert.Equal(4, data.Uac);
            Assert.Equal(-1000, data.EirFree);          // Edc - Jdc * Rs of the one line that has all three
            Assert.Equal(1.0, data.Vcorr.Value, 6);
            Assert.Null(data.Iac);
        }

        [Fact]
        public void CheckAndSetFoundAlarmValues_KeepsWorstValuesAfterReset()
        {
            var data = new CalculatedDataForIjSensorTag { UacForeign = 5 };
            var wrapper = new CalculatedDataForIjWrapper(data, null, null);
            var alarm = new IjSensorTagAlarm
            {
                UacAlarmEnabled = true,
                UacAlarm = 10,                           // one limit: an upper limit
                EdcAlarmEnabled = true,
                EdcAlarm = -850,                         // two limits: the allowed range
                EdcAlarm1 = -1200,
            };
            Func<double, double?, double?, ILoggerline> line = (days, uac, edc) =>
                new IjLogline { ReceivedTime = T0.AddDays(days), Uac = uac, Edc = edc };
            var lines = new List<ILoggerline> { line(1, 25, -1300), line(2, 5, -700), line(3, 15, -1000), line(4, 12, -800) };

            wrapper.CheckAndSetFoundAlarmValues(lines, null, default(AlarmsToCheckEnum), null, alarm);

            Assert.Equal(25, data.Uac);
            Assert.Equal(T0.AddDays(1), data.UacDate);
            Assert.Equal(-1300, data.Edc);               // lowest under the range
            Assert.Equal(-700, data.Edc1);               // highest above it
            Assert.Equal(T0.AddDays(2), data.EdcDate);
            Assert.Null(data.UacForeign);                // no alarm set for it: cleared
            Assert.False(wrapper.AllParametersNotSet((ISensorAlarm)alarm));

            // After a reset on day 2 only the later readings count.
            alarm.UacAlarmIsReset = true;
            alarm.UacAlarmIsResetDate = T0.AddDays(2);
            wrapper.CheckAndSetFoundAlarmValues(lines, null, default(AlarmsToCheckEnum), null, alarm);

            Assert.Equal(15, data.Uac);
            Assert.Equal(T0.AddDays(3), data.UacDate);
        }

        [Fact]
        public void DataPresenterHelper_AverageOverPeriodLeavesOlderLinesOut()
        {
            var helper = new DataPresenterHelper();
            helper.Set(new List<ProbeLogLine>
            {
                Line(0, thickness: 5.0),                 // older than the 45 days before the last line
                Line(40, thickness: 1.0, uac: 2),
                Line(76.5, thickness: 0.9, uac: 4),
            });

            var last30 = helper.GetAverageStartingFrom(45);

            Assert.True(last30.ThicknessIsValid);
            Assert.Equal(0.95, last30.Thickness, 9);
            Assert.Equal(3, last30.Uac);
            Assert.True(last30.VcorrIsValid);
            Assert.Equal(1.0, last30.Vcorr, 6);
            Assert.False(last30.IacIsValid);
        }
    }
}
