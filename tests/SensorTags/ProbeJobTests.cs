/*
 * Runs the probe wrapper's jobs on one EFDbContext per test. The jobs are registering a probe with
 * its certificate, computing averages and corrosion rate, deleting a log line or the whole probe,
 * moving it to another customer, and writing an Ace export for a probe and a TR sensor. NewProbe
 * registers the sensor and then builds a second wrapper from the new id, which the test works
 * with. Checks that need stored values read through AsNoTracking, a new context or the repository.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using DatabaseLibrary.Helpers;
using DatabaseLibrary.Helpers.Ace;
using DatabaseLibrary.Repositories;
using ModelLibrary.DataClasses;
using ModelLibrary.Helpers;
using ModelLibrary.Interfaces;
using ModelLibrary.Models;
using ModelLibrary.Wrappers;
using ProjectLibraries.Tests.Database;
using Xunit;

namespace ProjectLibraries.Tests.SensorTags
{
    /// <summary>
    /// The sensor-tag jobs where the probe wrapper takes its own path (through the repository),
    /// and the Ace export of a stored sensor, on the stand-in database.
    /// </summary>
    [Collection("Database")]
    public class ProbeJobTests
    {
        private static readonly DateTime Now = TrSensorTagJobTests.Now;
        /// <summary>
        /// A single context per test instance, shared by every wrapper the test creates.
        /// </summary>
        private readonly EFDbContext db;
        private readonly Repository repository;
        private readonly Customer customer;

        public ProbeJobTests()
        {
            TestDatabase.Fresh();
            db = new EFDbContext();
            repository = new Repository();
            customer = TrSensorTagJobTests.NewCustomer(db, "Customer A");
        }

        private ProbeWrapper NewProbe(string serialNo, ProbeCertificate certificate = null)
        {
            // ProbeNB 7 is the sensor data given at registration, and the first test checks it.
            var added = new ProbeWrapper(db, repository).FindOrAddSensor_And_UpdateCertificate(customer, serialNo, new Probe { ProbeNB = 7 }, certificate);
            // The returned wrapper is built from SensorTagId, not the object the registration
            // returned.
            return new ProbeWrapper(db, repository, added.SensorTagId);
        }

        /// <summary>
        /// daysAgo counts back from the shared Now, and thickness and edc fill the matching fields.
        /// </summary>
        private static ProbeLogLine Line(ProbeWrapper w, double daysAgo, double thickness, double? edc = null) =>
            new ProbeLogLine { ProbeId = w.MyProbe.ProbeId, ReceivedTime = Now.AddDays(-daysAgo), Thickness = thickness, Edc = edc };

        [Fact]
        public void FindOrAddSensor_RegistersProbeWithGivenCertificateUnderNotDefinedTag()
        {
            var w = NewProbe("P-1", new ProbeCertificate { ProbeArea = 2.5, ProbeType = "ER", DateForCreation = Now });

            Assert.Equal(7, w.MyProbe.ProbeNB);
            // A new probe goes under the customer's default tag, whose pipeline and tag names are
            // both Helper.DeFaultPipelineTag.
            Assert.Equal(repository.GetTag(customer.CustomerId, Helper.DeFaultPipelineTag, Helper.DeFaultPipelineTag).TagId, w.MyProbe.TagId);
            var cert = db.ProbeCertificates.AsNoTracking().Single();
            // The probe and its certificate point at each other, through ProbeCertificateId and
            // MyProbeId.
            Assert.Equal(w.MyProbe.ProbeCertificateId, cert.ProbeCertificateId);
            Assert.Equal(w.MyProbe.ProbeId, cert.MyProbeId);
            Assert.Equal(2.5, cert.ProbeArea);
            // Finding P-1 again with no data returns the same probe and adds no second one.
            Assert.Equal(w.MyProbe.ProbeId, new ProbeWrapper(db, repository).FindOrAddSensor_And_UpdateCertificate(customer, "P-1", null, null).SensorTagId);
            Assert.Equal(1, db.Probes.Count());

            // Found again with new sensor data and certificate: both are taken over.
            new ProbeWrapper(db, repository).FindOrAddSensor_And_UpdateCertificate(customer, "P-1", new Probe { ProbeNB = 9 }, new ProbeCertificate { ProbeArea = 3.5, dataSource = DataSource.MLinkWebPage, DateForCreation = Now });
            using (var readBack = new EFDbContext())
            {
                var probe = readBack.Probes.Single();
                Assert.Equal(9, probe.ProbeNB);
                Assert.Equal(3.5, readBack.ProbeCertificates.Find(probe.ProbeCertificateId).ProbeArea);
                // Two certificates remain: the first is kept, and the probe now points at the one
                // with ProbeArea 3.5.
                Assert.Equal(2, readBack.ProbeCertificates.Count());
            }
        }

        [Fact]
        public void CalculateData_ProbeGetsAveragesAndCorrosionRateThroughRepository()
        {
            var w = NewProbe("P-1");
            // Thickness falls 0.1 in 36.5 days: 1.0 per year.
            var first = Line(w, 37.5, 1.0, -900);
            // Together with Edc -900, these give -900 - 2 × 50 = -1000.
            first.Jdc = 2;
            first.Rs = 50;
            w.StoreLoggerlines(new List<ILoggerline> { first, Line(w, 1, 0.9, -1000) }, false, out _);

            // Runs with the same Now the lines were placed against.
            new SensorTagCalculations(db, repository).CalculateData(Now, w, false);

            w.GetCalculatedDataForSensor(out var c0, out _, out _, out var cAll, out _, out _, out _);
            var all = (CalculatedDataForProbe)cAll.CalculatedData;
            // Averages over both lines: thickness (1.0 + 0.9) / 2 = 0.95, Edc (-900 - 1000) / 2 =
            // -950.
            Assert.Equal(0.95, all.Thickness.Value, 9);
            Assert.Equal(-950, all.Edc);
            Assert.Equal(1.0, all.Vcorr.Value, 6);
            Assert.Equal(-1000, all.EirFree);      // Edc - Jdc * Rs of the one line that has all three
            // The first out value holds 0.9, the thickness of the newest line.
            Assert.Equal(0.9, ((CalculatedDataForProbe)c0.CalculatedData).Thickness);
        }

        [Fact]
        public void DeleteLoggerLine_ProbeIsMarkedAndNoticeSaysDeletedTimesteps()
        {
            var w = NewProbe("P-1");
            // The notices are read once and dropped before the delete, so the Assert.Single below
            // counts only notices read after it.
            TrSensorTagJobTests.TrRawDataNotices(w.MyProbe.ProbeId, SensorTagType.Probe);
            w.StoreLoggerlines(new List<ILoggerline> { Line(w, 2, 1.0), Line(w, 1, 0.9) }, false, out _);

            // The line to delete is picked by its thickness of 1.0, the older of the two.
            w.DeleteLoggerLine(new TrSensorTagJobTests.RabbitMqSettings(), db.ProbeLogLines.First(l => l.Thickness == 1.0).ProbeLogLineId, customer.CustomerId, "user", null);

            Assert.Equal(new double?[] { 0.9 }, db.ProbeLogLines.AsNoTracking().Select(l => l.Thickness).ToList());
            Assert.Equal(SensorTagProcessingState.DataDeletedStillCorrupted, db.Probes.AsNoTracking().Single().MyProcessingState);
            var notice = Assert.Single(TrSensorTagJobTests.TrRawDataNotices(w.MyProbe.ProbeId, SensorTagType.Probe));
            Assert.Equal(TypeOfDataInBrokerMsg.DeleteTimestepsViaCsvFile, notice.TypeOfData);
        }

        [Fact]
        public void DeleteSensorTag_RemovesProbeWithLinesCertificatesAndCalculatedData()
        {
            var w = NewProbe("P-1");
            // This adds a second certificate on top of the one from registration, so the delete
            // has two to remove.
            w.UpdateCertificateObjectAndCreateEvtHistory(new ProbeCertificate { ProbeArea = 3, dataSource = DataSource.MLinkWebPage, DateForCreation = Now }, false);
            w.StoreLoggerlines(new List<ILoggerline> { Line(w, 1, 0.9) }, false, out _);
            Assert.Equal(2, db.ProbeCertificates.Count());

            w.DeleteSensorTag();

            // The wrapper reports itself invalid once its probe is gone.
            Assert.False(w.IsValid());
            Assert.Equal(0, db.Probes.Count());
            Assert.Equal(0, db.ProbeLogLines.Count());
            Assert.Equal(0, db.ProbeCertificates.Count());
            Assert.Equal(0, db.CalculatedDataForProbes.Count());
        }

        [Fact]
        public void MoveSensor_PutsProbeUnderOtherCustomersDefaultTag()
        {
            var w = NewProbe("P-1");
            var other = TrSensorTagJobTests.NewCustomer(db, "Customer B");

            w.MoveSensor(other);

            var moved = db.Probes.AsNoTracking().Single();
            Assert.Equal(other.CustomerId, moved.CustomerId);
            Assert.Equal(TagHelper.GetDefaultTag(other).TagId, moved.TagId);
            // Nothing stays with the first customer; its probe list comes back empty.
            Assert.Empty(repository.GetAllProbes(customer));
            Assert.Equal(new[] { "P-1" }, repository.GetAllProbes(other).Select(p => p.SerialNo));
            // The wrapper's own list of default-tag sensors agrees with the repository.
            Assert.Equal(new[] { "P-1" }, new ProbeWrapper(db, repository).GetAllSensorsFromNotDefTag(other.CustomerId).Select(p => p.SerialNo));
        }

        [Fact]
        public void GetAceFile_ExportsStoredProbeAndTrSensorWithTheirData()
        {
            // The serial number holds a space, which becomes an underscore in the file name.
            var probe = NewProbe("P 17", new ProbeCertificate { ProbeArea = 2.5, ProbeType = "ER", DateForCreation = Now });
            var tr = new TrSensorTagWrapper(db, repository, (TrSensorTag)null);
            tr.FindOrAddSensor_And_UpdateCertificate(customer, "TR-1", null, null);
            var t = new DateTime(2024, 3, 1, 12, 0, 0, DateTimeKind.Utc);
            // The delegate names a data source as src: followed by the source, and ignores the id.
            var ace = new AceServiceGetFileGeneral(repository, db, (source, id) => "src:" + source);
            // Only thickness and Uac are asked for, and the lower-case thickness still gives the
            // Thickness column.
            var selected = new ParametersViewModel { SelectedParameters = new List<string> { "thickness", "Uac" } };

            // The lines are given newest first. Rows are found by their time prefix below, so
            // their order is not checked.
            string text = ace.GetAceFile(probe.MyProbe, new List<ILoggerline>
            {
                new ProbeLogLine { ReceivedTime = t.AddDays(1), Thickness = 0.75, Latitude = 55.5 },
                new ProbeLogLine { ReceivedTime = t, Thickness = 0.8, Uac = 1.5 },
            }, true, out string fileName, selected);

            Assert.StartsWith("P_17", fileName);
            string[] rows = text.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
            Assert.Contains("Thickness;Uac", text);
            Assert.DoesNotContain("Edc", text);
            Assert.Contains(";0.8;1.5;", Assert.Single(rows, r => r.StartsWith("2024-03-01 12:00")));
            string second = Assert.Single(rows, r => r.StartsWith("2024-03-02 12:00"));
            Assert.Contains(";0.75;", second);
            // Latitude is written on its row although it is not among the selected parameters.
            Assert.Contains("55.5", second);

            // No parameter selection is passed for the TR sensor.
            text = ace.GetAceFile(tr.MyTrSensorTag, new List<ILoggerline> { new TrLogline { ReceivedTime = t, VtrDc = 48.5, dataSource = DataSource.Excel } }, false, out fileName, null);

            // The TR file name starts with the tag's serial number unchanged.
            Assert.StartsWith("TR-1", fileName);
            Assert.Contains("48.5", text);
        }
    }
}
