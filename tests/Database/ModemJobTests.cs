/*
 * Tests the modem side of Repository and the units of work: validating and storing MLinks by IMEI,
 * storing and reading their report e-mails, reading values out of an MLink report body, Ellanex
 * modems with their Icl rows and validation rules, status snapshots picked by time, and voltage
 * sensor tags with their logger lines. Each test starts from a new database holding only "Acme",
 * so uniqueness messages name that customer. Units of work are reopened on new EFDbContext
 * instances to check what was saved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DatabaseLibrary.DataClasses;
using DatabaseLibrary.Repositories;
using ModelLibrary.Helpers;
using ModelLibrary.Interfaces;
using ModelLibrary.Models;
using Xunit;

namespace ProjectLibraries.Tests.Database
{
    /// <summary>
    /// MLinks and their e-mail reports, Ellanex modems and their status rows, and voltage sensor
    /// tags with their logger lines.
    /// </summary>
    [Collection("Database")]
    public class ModemJobTests
    {
        /// <summary>
        /// A 15-digit IMEI, which passes the length and digit checks below.
        /// </summary>
        private const string Imei = "123456789012345";
        private readonly Repository repo;
        private readonly Customer acme;

        public ModemJobTests()
        {
            TestDatabase.Fresh();
            repo = new Repository();
            acme = Seed.Customer("Acme");
        }

        [Fact]
        public void MLink_ValidateAddGetUpdateDelete()
        {
            // Each rule gives its own message: length (3 here), non-digits, and a missing IMEI.
            Assert.StartsWith("Error: IMEI number length is: 3", repo.ValidateMLink(new MLink { Emei = "123" }));
            Assert.Equal("Error: IMEI contains non-digit characters", repo.ValidateMLink(new MLink { Emei = "12345678901234x" }));
            Assert.StartsWith("ERROR: IMEI number is mandatory", repo.ValidateMLink(new MLink()));

            // AddMLink returns null on success.
            Assert.Null(repo.AddMLink(new MLink { CustomerId = acme.CustomerId, Emei = Imei }));

            // A second MLink with the same IMEI is refused, and the message names the owning
            // customer.
            Assert.Equal("ERROR: IMEI number must be unique. It is already in use for the Customer: Acme", repo.ValidateMLink(new MLink { Emei = Imei }));
            repo.AddMLink(new MLink { CustomerId = acme.CustomerId, Emei = Imei });
            MLink stored = Assert.Single(repo.GetAllMLinks(acme));
            Assert.Equal(Imei, repo.GetMLink(stored.MLinkId).Emei);
            // Saving with the stored id edits the MLink, and it is then found by its IMEI.
            repo.AddMLink(new MLink { MLinkId = stored.MLinkId, CustomerId = acme.CustomerId, Emei = Imei, Note = "moved" });
            Assert.Equal("moved", repo.GetMLink(Imei).Note);
            repo.DelMLink(stored);
            Assert.Empty(repo.GetAllMLinks(acme.CustomerId));
        }

        [Fact]
        public void SaveEmailForMLink_StoresAndUpdates_AndTellsARepeatedMail()
        {
            repo.AddMLink(new MLink { CustomerId = acme.CustomerId, Emei = Imei });
            var mailed = new DateTime(2024, 5, 1, 8, 0, 0, DateTimeKind.Utc);
            // Received is stored as seconds since the helper's reference time, not as a DateTime.
            var mail = new MLinkEmail { Received = Helper.SecondsSinceRefTime(mailed), Subject = "first" };

            // Saving fills in the mail's MLinkId and MLinkEmailId, which the later calls reuse.
            repo.SaveEmailForMLink(mail, repo.GetMLink(Imei));
            // The single stored mail at that time is not a repeat.
            Assert.False(repo.HasEmailMLinkBeenReceivedBefore(mail.MLinkId, mailed));
            // Same MLinkEmailId, so this edits the first mail instead of adding one.
            repo.SaveEmailForMLink(new MLinkEmail { MLinkEmailId = mail.MLinkEmailId, Received = mail.Received, Subject = "edited" }, repo.GetMLink(Imei));
            // Sixty seconds later, so this is a second, newer mail.
            repo.SaveEmailForMLink(new MLinkEmail { Received = mail.Received + 60, Subject = "later" }, repo.GetMLink(Imei));

            MLink mlink = repo.GetMLink(Imei);
            // Newest first: "later", then the edited first mail.
            Assert.Equal(new[] { "later", "edited" }, repo.GetAllMLinkEmail(mlink).Select(e => e.Subject));
            // An MLink with no stored mails gives null, not an empty list.
            Assert.Null(repo.GetAllMLinkEmail(new MLink { MLinkId = 999 }));
            repo.SaveEmailForMLink(new MLinkEmail { Received = mail.Received }, mlink);
            // A second mail with the same Received time makes the check report a repeat.
            Assert.True(repo.HasEmailMLinkBeenReceivedBefore(mlink.MLinkId, mailed));
        }

        [Fact]
        public void EmailBodyMLink_ReadsImeiAndProbeSerialNumbers()
        {
            // The IMEI value sits in the span after the "IMEI:" label, preceded by a CR/LF. The
            // two probe serials follow the "Probe Serial No." label.
            string body = "<p><span>Report</span></p><p><span>IMEI:</span><span>\r\n" + Imei + "</span></p>"
                + "<p><span>Probe Serial No.</span><span>ER-000123</span><span>ER-000456</span></p>";

            // The value is read without the CR/LF that precedes it in the body.
            Assert.Equal(Imei, EmailBodyMLink.Emei(body));
            Assert.Equal("ER-000123", EmailBodyMLink.Probe1SN(body));
            Assert.Equal("ER-000456", EmailBodyMLink.Probe2SN(body));
            // With "Tag" in place of the second serial, Probe2SN gives an empty string.
            Assert.Equal("", EmailBodyMLink.Probe2SN(body.Replace("ER-000456", "Tag")));
            // Without the label, an empty string comes back rather than null.
            Assert.Equal("", EmailBodyMLink.Emei("<p>no label</p>"));
        }

        [Fact]
        public void UnitOfWorkEllanex_CreatesWithIcl_ReadsUpdatesAndDeletes()
        {
            var uow = new UnitOfWorkEllanex(new EFDbContext());
            var ellanex = new Ellanex { CustomerId = acme.CustomerId, MobileID = "111112222233333", UsedWithSatComm = true, DeepSleepPeriodForOK = 6, DeepSleepPeriodForFailure = 6 };
            // CreateOrUpdate only stages the change. Save returns null on success, and the modem
            // then has an Icl with ServiceId 200.
            uow.CreateOrUpdate(ellanex);
            Assert.Null(uow.Save());
            Assert.Equal(200, ellanex.Icl.ServiceId);

            // A new context, so the reads below come from the database rather than from tracked
            // objects.
            uow = new UnitOfWorkEllanex(new EFDbContext());
            Ellanex stored = uow.GetEllanex("111112222233333");
            Assert.Equal(stored.IclId, uow.GetEllanex(ellanex.EllanexId).Icl.IclId);
            // The modem can be found from its Icl id as well.
            Assert.Equal(ellanex.EllanexId, uow.GetEllanexForIcl(stored.IclId.Value).EllanexId);
            stored.Note = "north";
            uow.CreateOrUpdate(stored);
            Assert.Null(uow.Save());
            // The note is read back through yet another context, confirming that the update was
            // saved.
            Assert.Equal("north", Assert.Single(new UnitOfWorkEllanex(new EFDbContext()).GetAll(acme.CustomerId)).Note);
            uow.Delete(stored);
            Assert.Null(uow.Save());
            using (var ctx = new EFDbContext())
            {
                Assert.Empty(ctx.Ellanexs.ToList());
                Assert.Empty(ctx.Icls.ToList());
            }
        }

        [Fact]
        public void ValidateEllanex_Rules()
        {
            // The periods are valid here, so only the 3-digit MobileID fails, with the
            // mandatory-number message.
            var ellanex = new Ellanex { MobileID = "123", DeepSleepPeriodForOK = 168, DeepSleepPeriodForFailure = 1 };
            Assert.StartsWith("ERROR: Mobile number is mandatory", repo.ValidateEllanex(ellanex));
            ellanex.MobileID = "111112222233333";
            Assert.Null(repo.ValidateEllanex(ellanex));
            ellanex.DeepSleepPeriodForFailure = 0;
            Assert.Equal("ERROR: Deep sleep periods must be at least '1'", repo.ValidateEllanex(ellanex));
            ellanex.DeepSleepPeriodForFailure = 169;
            Assert.Equal("ERROR: Deep sleep periods must not exceed '168'", repo.ValidateEllanex(ellanex));
            ellanex.DeepSleepPeriodForFailure = 1;
            // A SIM service number must have exactly 8 characters, all digits. Each rule has its
            // own message.
            ellanex.SimServiceNumber = "1234567";
            Assert.Equal("ERROR: SIM Service number must be exacly '8' digits", repo.ValidateEllanex(ellanex));
            ellanex.SimServiceNumber = "1234567x";
            Assert.Equal("ERROR: SIM Service number must only contains digits", repo.ValidateEllanex(ellanex));

            // Stores a modem with the same MobileID, after which validation reports that it is
            // already used by "Acme".
            var uow = new UnitOfWorkEllanex(new EFDbContext());
            uow.CreateOrUpdate(new Ellanex { CustomerId = acme.CustomerId, MobileID = "111112222233333" });
            uow.Save();
            Assert.Equal("ERROR: Mobile ID for EllaNex must be unique. It is already in use for the Customer: Acme", repo.ValidateEllanex(ellanex));
        }

        [Fact]
        public void EllanexStatus_LatestSnapshotAtOrBeforeATime_OfOneModemType()
        {
            var t1 = new DateTime(2024, 3, 1, 0, 0, 0, DateTimeKind.Utc);
            var t2 = t1.AddHours(1);
            // Two modem types, written as casts of 0 and 1.
            var ellanex = (ModemTypeInstatus)0;
            repo.AddEllanexsStatusCustomers(new List<EllanexsStatusCustomer>
            {
                new EllanexsStatusCustomer { CustomerId = acme.CustomerId, TimeForCreation = t1, ModemType = ellanex, NbOfModems = 1 },
                new EllanexsStatusCustomer { CustomerId = acme.CustomerId, TimeForCreation = t2, ModemType = ellanex, NbOfModems = 2 },
                new EllanexsStatusCustomer { CustomerId = acme.CustomerId, TimeForCreation = t2, ModemType = (ModemTypeInstatus)1, NbOfModems = 3 },
            });

            // At t2 plus 5 minutes, the latest snapshot of type 0 is the one at t2, with 2 modems.
            // The type-1 row at t2 is left out, and the chosen time comes back through the out
            // parameter.
            Assert.Equal(2, Assert.Single(repo.GetLatestStoredEllanexStatusForAllCustomers(t2.AddMinutes(5), out DateTime chosen, ellanex)).NbOfModems);
            Assert.Equal(t2, chosen);
            // A time exactly equal to t1 still selects the t1 snapshot.
            Assert.Equal(1, Assert.Single(repo.GetLatestStoredEllanexStatusForAllCustomers(t1, out chosen, ellanex)).NbOfModems);
            // Before any snapshot the result is null and the chosen time is DateTime.MinValue.
            Assert.Null(repo.GetLatestStoredEllanexStatusForAllCustomers(t1.AddDays(-1), out chosen, ellanex));
            Assert.Equal(DateTime.MinValue, chosen);
        }

        [Fact]
        public void UnitOfWorkVoltLogline_CreatesTagForLogger_StoresAndQueriesLines()
        {
            int id = acme.CustomerId;
            var logger = new VoltageLogger { CustomerId = id, LoggerSN = "VL-1" };
            using (var ctx = new EFDbContext())
            {
                // The logger is stored directly through a context before the unit of work creates
                // its tag.
                ctx.VoltageLoggers.Add(logger);
                ctx.SaveChanges();
            }
            var uow = new UnitOfWorkVoltLogline(new EFDbContext());
            VoltageSensorTag tag = uow.CreateVoltageSensorTag(id, logger, Seed.Tag(id, "P1", "T1"), "Vs-1", "volt");
            int tagId = tag.VoltageSensorTagId;

            // Finding by logger serial also yields the tag created for it. An unknown serial gives
            // a null logger.
            uow.Find(acme, "VL-1", out VoltageLogger foundLogger, out VoltageSensorTag foundTag);
            Assert.Equal(tagId, foundTag.VoltageSensorTagId);
            uow.Find(acme, "VL-9", out foundLogger, out foundTag);
            Assert.Null(foundLogger);
            // "vs-1" finds the tag named "Vs-1" when the flag is false. With true it gives null.
            Assert.Equal(tagId, uow.GetVoltageSensorTag(id, "vs-1", false).VoltageSensorTagId);
            Assert.Null(uow.GetVoltageSensorTag(id, "vs-1", true));
            uow.GetCalculatedDataForVoltageSensorTag(tag, out var c0, out var cAlarm, out var cSetAlarm);
            Assert.Equal(tag.CalculatedDataForProbe0Days, c0.CalculatedDataForVoltSensorTagId);
            Assert.NotNull(cSetAlarm);

            var t0 = new DateTime(2024, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            // Lines at hours 0, 1 and 2, of which hour 1 is intensive.
            for (int i = 0; i < 3; i++)
                Assert.Null(uow.AddVolLogLine(new VoltLogline { ProbeId = tagId, ReceivedTime = t0.AddHours(i), Edc = i,
                    MeasurementTypes = i == 1 ? MeasurementType.IntensiveMeasurements : MeasurementType.Normal }, true));
            // A second line at hour 0. After this there is one line at hour 0, and its Edc is 10.
            Assert.Null(uow.AddVolLogLine(new VoltLogline { ProbeId = tagId, ReceivedTime = t0, Edc = 10 }, true));

            // Turns the lines into whole hours after t0, for comparing order.
            Func<List<ILoggerline>, int[]> hours = lines => lines.Select(l => (int)(l.ReceivedTime - t0).TotalHours).ToArray();
            Assert.Equal(10, uow.GetFirstLogline(tagId).Edc);
            Assert.Equal(t0.AddHours(2), uow.GetLastLogline(tagId).ReceivedTime);
            Assert.Equal(new[] { 0, 1, 2 }, hours(uow.GetAllVoltLogLinesTimelyOrdered(tagId, true, out bool failed)));
            Assert.False(failed);
            // With false the intensive hour-1 line is left out.
            Assert.Equal(new[] { 0, 2 }, hours(uow.GetAllVoltLogLinesTimelyOrdered(tagId, false, out failed)));
            // Both range bounds are included: hours 1 and 2.
            Assert.Equal(new[] { 1, 2 }, hours(uow.GetAllVoltLogLinesTimelyOrdered(tagId, t0.AddHours(1), t0.AddHours(2), true, out failed)));
            // From hour 1 onward without intensive lines, only hour 2 remains.
            Assert.Equal(new[] { 2 }, hours(uow.GetAllVoltLogLinesTimelyOrdered(tagId, t0.AddHours(1), false, out failed)));
            Assert.Equal(new[] { 0, 2 }, hours(uow.GetAllVoltLogLinesTimelyOrdered("Vs-1", id, false, out failed)));
            // Newest first, limited to the given count: two lines, then one.
            Assert.Equal(new[] { 2, 1 }, hours(uow.GetVoltLogLinesReverseTimelyOrdered("Vs-1", id, true, 2, out failed)));
            Assert.Equal(new[] { 2 }, hours(uow.GetVoltLogLinesReverseTimelyOrdered("Vs-1", id, false, 1, out failed)));

            // The call passes false, then SaveUnitOfWorkVoltLogline is called, and a new context
            // sees four lines: hours 0 to 3.
            Assert.Null(uow.AddVolLogLine(new VoltLogline { ProbeId = tagId, ReceivedTime = t0.AddHours(3) }, false));
            uow.SaveUnitOfWorkVoltLogline();
            Assert.Equal(4, new UnitOfWorkVoltLogline(new EFDbContext()).GetAllVoltLogLinesTimelyOrdered(tagId, true, out failed).Count);
        }
    }
}
