using System;
using System.Collections.Generic;
using ModelLibrary.Ace;
using ModelLibrary.Helpers;
using ModelLibrary.Interfaces;
using ModelLibrary.Models;
using ModelLibrary.SensorTagAndCertificate;
using Xunit;

namespace ProjectLibraries.Tests.DatabaseLibrary
{
    /// <summary>
    /// The export file text that AceServiceGetFileGeneral hands out, built for a probe.
    /// </summary>
    public class AceExportTests
    {
        [Fact]
        public void ProbeExport_HasHeaderAndTimeOrderedSelectedColumns()
        {
            var probe = new Probe { SerialNo = "P 17", SensorTagComment = "km 12" };
            var certificate = new ProbeCertificate { ProbeArea = 2.5, ProbeType = "ER" };
            var t = new DateTime(2024, 3, 1, 12, 0, 0, DateTimeKind.Utc);
            var lines = new List<ILoggerline>
            {
                new ProbeLogLine { ReceivedTime = t.AddDays(1), Thickness = 0.75, Latitude = 55.5, dataSource = DataSource.Database },
                new ProbeLogLine { ReceivedTime = t, Thickness = 0.8, Uac = 1.5, dataSource = DataSource.Database },
            };
            var service = new AceServiceGetProbe(new ProbeAndCertificate(probe, certificate),
                (source, id) => "src:" + source,
                new ParametersViewModel { SelectedParameters = new List<string> { "thickness", "Uac" } });

            string text = new AceFileHandler(service).GetAceFile(probe.SerialNo, lines, true, out string fileName);

            Assert.Equal("P_17_20240301_20240302.ace", fileName);
            string[] rows = text.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
            Assert.Equal("[ACE]", rows[0]);
            Assert.Contains("SerialNo=P 17", rows);
            Assert.Contains("Certificate.ProbeArea=2.5", rows);
            Assert.Contains("NumberOfLines=2", rows);
            int data = Array.IndexOf(rows, "[DATA]");
            Assert.Equal("Time;Thickness;Uac;DataSource;Latitude;Longitude", rows[data + 1]);
            Assert.Equal("2024-03-01 12:00:00;0.8;1.5;src:Database;;", rows[data + 2]);
            Assert.Equal("2024-03-02 12:00:00;0.75;;src:Database;55.5;", rows[data + 3]);
        }
    }
}
