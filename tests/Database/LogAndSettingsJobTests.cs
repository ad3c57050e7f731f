/*
 * Tests the web log and its severity switches, activity records, logon events, queued e-mails,
 * admin e-mail settings, the single-row system records, FTP services and raw handling results, all
 * through Repository against an SQLite database file. The constructor gives each test a new
 * database file, so no rows carry over between tests. Row times are set relative to one fixed
 * time. Most tests store rows and read them back, and they show that saving an object whose id is
 * already stored edits that row instead of adding one.
 */
using System;
using System.Linq;
using DatabaseLibrary.DataClasses;
using DatabaseLibrary.Helpers;
using DatabaseLibrary.ModelLibrary;
using DatabaseLibrary.Repositories;
using ModelLibrary.DataClasses;
using ModelLibrary.Models;
using Xunit;

namespace ProjectLibraries.Tests.Database
{
    /// <summary>
    /// The web log, log settings, activity records and logon events; the e-mail queue and admin
    /// e-mail settings; the single-row system records, FTP services and raw handling results.
    /// </summary>
    [Collection("Database")]
    public class LogAndSettingsJobTests
    {
        /// <summary>
        /// Used by every test. Seed opens its own Repository, but it writes to the same current
        /// database file.
        /// </summary>
        private readonly Repository repo;
        /// <summary>
        /// Id of the customer "Acme" seeded for this test. Rows that need an owning customer point
        /// at it.
        /// </summary>
        private readonly int id;
        /// <summary>
        /// One base time per test, so "now.AddMinutes(-10)" and later range bounds in the same test
        /// agree exactly.
        /// </summary>
        private readonly DateTime now = DateTime.UtcNow;

        /// <summary>
        /// xUnit creates a new instance for each test, so this runs before every test and gives it
        /// an empty database holding only "Acme".
        /// </summary>
        public LogAndSettingsJobTests()
        {
            // Must run before Repository and Seed open any EFDbContext, because Fresh sets the
            // file that new contexts open.
            TestDatabase.Fresh();
            repo = new Repository();
            id = Seed.Customer("Acme").CustomerId;
        }

        [Fact]
        public void MWebLoggerLog_WritesSeveritiesTheLogSettingTurnsOnOrHasNoSwitchFor()
        {
            // Starts the logger once per process with default settings, which leave only Debug
            // off.
            TestDatabase.StartLogger();

            // A severity that LogSetting switches off is not stored, and Log returns -1 instead of
            // a row id.
            Assert.Equal(-1, MWebLogger.Log(repo, now, LogSeverity.Debug, "Acme", "debug is off"));
            // Warning has no switch in LogSetting, so it is always written, and the returned id is
            // used at the end.
            int warning = MWebLogger.Log(repo, now.AddSeconds(2), LogSeverity.Warning, "Acme", "no switch for it");
            // The text arguments are joined in order: "socket " and "up" are stored as "socket
            // up".
            MWebLogger.Log(repo, now, LogSeverity.SocketInfo, "Acme", "socket ", "up");
            // One character over the 500000 limit. The test expects the row's severity to become
            // SystemError and its text to start with a truncation warning that gives the original
            // length 500001.
            int truncated = MWebLogger.Log(repo, now.AddSeconds(1), LogSeverity.Info, "Acme", new string('x', 500001));

            MWebLog longLine = repo.GetMWebLog(truncated);
            Assert.Equal(LogSeverity.SystemError, longLine.Severity);
            Assert.StartsWith("WARNING: Truncated (500001)x", longLine.Observation);
            // Three rows, Warning, SocketInfo and the truncated Info, because the Debug call
            // stored nothing.
            Assert.Equal(3, repo.GetAllMWebLog1().Count);
            Assert.Equal("no switch for it", repo.GetMWebLog(warning).Observation);
            // Looking up by time finds the socket row, the only one stored at exactly now, since
            // the others are 1 and 2 seconds later.
            Assert.Equal("socket up", repo.GetMWebLog(now).Observation);
        }

        [Fact]
        public void MWebLogQueries_FilterOrderCountAndArchive()
        {
            // Stores a row the given number of minutes before now and returns its new id.
            int Add(double minutesAgo, LogSeverity severity, string text) =>
                repo.AddMWebLog(new MWebLog { ReceivedTime = now.AddMinutes(-minutesAgo), Severity = severity, Observation = text });
            Add(3 * 1440, LogSeverity.SystemError, "old system");
            Add(60, LogSeverity.CustomerError, "customer");
            Add(30, LogSeverity.DebugInfo, "debug stats");
            int latest = Add(10, LogSeverity.SystemError, "system");

            // Over the last day, newest first. The 30-minute DebugInfo row is absent from this
            // listing, and the 3-day row is outside the range.
            Assert.Equal(new[] { "system", "customer" }, repo.GetAllMWebLogDescending(false, now.AddDays(-1), now, null).Select(l => l.Observation));
            // With all eight flags false and no filter string, the result is null rather than an
            // empty list.
            Assert.Null(repo.GetAllMWebLogSystemErrorsDescending(false, now.AddDays(-5), now, null, false, false, false, false, false, false, false, false));
            // With "S" and these two flags set, SystemError and DebugInfo rows over five days come
            // back newest first, and the CustomerError row does not.
            Assert.Equal(new[] { "system", "debug stats", "old system" }, repo.GetAllMWebLogSystemErrorsDescending(false, now.AddDays(-5), now, "S",
                true, false, false, false, false, false, true, false).Select(l => l.Observation));
            // Only one row counts here: the SystemError 10 minutes old. The 3-day-old SystemError
            // is not counted.
            Assert.Equal(1, repo.GetNumberOfSevereMweblogsTheLast(20));
            // Rows received in the last two hours: those 60, 30 and 10 minutes old.
            Assert.Equal(3, repo.GetNumbOfAllMWebLogDescending(now.AddHours(-2)));
            Assert.Equal(0, repo.AddMWebLog(new MWebLog { MWebLogId = latest, Comment = "seen", Observation = "ignored" }));
            Assert.Equal("seen", repo.GetMWebLog(latest).Comment);
            Assert.Equal("system", repo.GetMWebLog(latest).Observation);

            // With 2 and null, only the 3-day-old row is removed, leaving three.
            repo.DelAllMWebLogsOlderThan(2, null);
            Assert.Equal(3, repo.GetAllMWebLog1().Count);
            repo.DelMWebLog(repo.GetMWebLog(latest));
            // After the latest row is deleted, this call removes the remaining 60- and
            // 30-minute-old rows, emptying the table.
            repo.DelAllMWebLogsOlderThan(30, 1);
            Assert.Empty(repo.GetAllMWebLog1());
        }

        [Fact]
        public void LogSetting_CreatedWithDefaults_ThenUpdated()
        {
            // Reading row 1 before any is stored gives the defaults: login on, debug off.
            LogSetting setting = repo.GetLogSetting(1);
            Assert.True(setting.LoginEnabled);
            Assert.False(setting.LogDebug);

            // Returns null on success. Without an id it overwrites row 1 instead of adding a
            // second row.
            Assert.Null(repo.AddLogSetting(new LogSetting { LoginEnabled = true, LogDebug = true, LogSatelliteInfo = false, LogSocketSystemError = true }));

            setting = repo.GetLogSetting(1);
            Assert.True(setting.LogDebug);
            // Flags left unset on the new object are stored as false, so saving replaces every
            // flag, not only the ones set.
            Assert.Equal(new[] { false, false, false, true }, new[] { setting.LogSatelliteInfo, setting.LogSatelliteSystemError, setting.LogSocketInfo, setting.LogSocketSystemError });
        }

        [Fact]
        public void ActivityRecordHandler_RecordsModemsAndReports_TellingFreshFromRepeated()
        {
            // A modem first received 10 hours ago, with DeepSleepPeriodForOK 6.
            var ellanexs = new UnitOfWorkEllanex(new EFDbContext());
            var ellanex = new Ellanex { CustomerId = id, MobileID = "111112222233333", DeepSleepPeriodForOK = 6, ReceivedTime = now.AddHours(-10) };
            ellanexs.CreateOrUpdate(ellanex);
            ellanexs.Save();
            // Moves the stored modem's received time and saves it through a new context before
            // recording a report, so the handler reads the new time.
            void Report(double hoursAgo)
            {
                var uow = new UnitOfWorkEllanex(new EFDbContext());
                Ellanex stored = uow.GetEllanex(ellanex.EllanexId);
                stored.ReceivedTime = now.AddHours(-hoursAgo);
                uow.CreateOrUpdate(stored);
                uow.Save();
                ActivityRecordHandler.AddRecordForMld(repo, id, "A1", null, 5, DataSource.Ellanex, "mail", ellanex.EllanexId, null, null);
            }

            // The period "30" given as text is stored as the number 30 in Integer1 of a ModemAdded
            // record.
            ActivityRecordHandler.AddEllanexUnit(repo, id, "admin", "111112222233333", "30", "module");
            // The first report sees the 10-hour-old received time and is recorded with
            // Reason.Server.
            ActivityRecordHandler.AddRecordForMld(repo, id, "A1", null, 5, DataSource.Ellanex, "mail", ellanex.EllanexId, null, null);
            // Only half an hour after the previous time, so this report is recorded with
            // Reason.Emailed.
            Report(9.5);
            // Six hours after the previous time, equal to DeepSleepPeriodForOK, so Reason.Server
            // again.
            Report(3.5);
            // An MLinkWebPage report for id 999, which does not exist. It is still recorded, with
            // an error text in ModemName.
            ActivityRecordHandler.AddRecordForMld(repo, id, "A1", null, 5, DataSource.MLinkWebPage, "mail", 999, now, null);
            // A record for customer 0 is stored only to show that the customer filter leaves it
            // out of the five.
            repo.AddActivityRecord(new ActivityRecord { CustomerId = 0, ReceivedTime = now });

            var records = repo.GetAllActivityRecords(id, now.AddDays(-1), now.AddDays(1));
            // Records come back in insertion order: the modem addition, then the four reports.
            Assert.Equal(new[] { EventType.ModemAdded, EventType.ProbeLogLines, EventType.ProbeLogLines, EventType.ProbeLogLines, EventType.ProbeLogLines },
                records.Select(r => r.MyEventType));
            Assert.Equal(30, records[0].Integer1);
            Assert.Equal(new[] { Reason.Server, Reason.Emailed, Reason.Server }, records.Skip(1).Take(3).Select(r => r.MyReason));
            // Reports from an Ellanex carry the modem's MobileID as ModemName.
            Assert.Equal("111112222233333", records[1].ModemName);
            Assert.Equal("ERROR: MLINK,ID = 999, Not found", records[4].ModemName);
        }

        [Fact]
        public void LogonEvents_AddEditAndReadInTimeRange()
        {
            var logon = new LogonEvent { CustomerId = id, LoginName = "anna", LogonActivityTime = now };
            repo.AddLogonEvent(logon);
            repo.AddLogonEvent(new LogonEvent { CustomerId = id, LoginName = "bo", LogonActivityTime = now.AddDays(-2) });
            // Same id, so the "anna" row becomes "anna2" instead of a third row being added.
            repo.AddLogonEvent(new LogonEvent { LogonEventId = logon.LogonEventId, CustomerId = id, LoginName = "anna2", LogonActivityTime = now });

            // The one-hour range drops "bo" (two days old), leaving the edited row alone.
            Assert.Equal("anna2", Assert.Single(repo.GetLogonEvents(id, now.AddHours(-1), now)).LoginName);
        }

        [Fact]
        public void HandleEmailAlarms_QueuesAlarmMailOnlyForCustomersWithAlarmEmail()
        {
            // A probe with serial "A1" in tag "KP 12" of pipeline "North". Its name and pipeline
            // appear in the mail built below.
            Probe probe = Seed.Probe(id, Seed.Tag(id, "North", "KP 12").TagId, "A1");
            using (var ctx = new EFDbContext())
            {
                IHandleEmailAlarms alarms = new HandleEmailAlarms(ctx, repo);
                alarms.MyCurrentAlarmText = "Edc below limit";
                // Stores the current alarm text so the next mail lists it as an item in the body.
                alarms.AddCurrentEmailAlarmTxt();

                // The customer has no AlarmEmail row yet, so nothing is queued.
                alarms.IsEmailGoingToBeSent(probe, "Probe");
                Assert.Empty(repo.GetAllEmailContents());
                // Alarm mail is turned on for the customer, so the same call now queues a mail.
                ctx.AlarmEmails.Add(new AlarmEmail { CustomerId = id, AlertEmail = true });
                ctx.SaveChanges();
                alarms.IsEmailGoingToBeSent(probe, "Probe");
                ((HandleEmailAlarms)alarms).StoreEmailToBeSent(new EmailContent { CustomerId = id, Subject = "direct" });
            }

            // The alarm mail is first in the queue and the directly stored one is last.
            EmailContent mail = repo.GetAllEmailContents().First();
            Assert.Equal("Warning!: Alarm triggered for sensor: 'A1', Type: 'Probe'", mail.Subject);
            Assert.Contains("North", mail.Body);
            Assert.Contains("<li>Edc below limit</li>", mail.Body);
            Assert.Equal("direct", repo.GetAllEmailContents().Last().Subject);
        }

        [Fact]
        public void EmailContents_AddEditDeleteAndDeleteAll()
        {
            var first = new EmailContent { Subject = "a" };
            // AddEmailContent fills in EmailContentId on the object, which the edit below reuses.
            repo.AddEmailContent(first);
            repo.AddEmailContent(new EmailContent { Subject = "b" });
            var edited = new EmailContent { EmailContentId = first.EmailContentId, Subject = "a2" };
            repo.AddEmailContent(edited);
            Assert.Equal(first.EmailContentId, edited.EmailContentId);   // saving it again edits, not adds

            Assert.Equal("a2", repo.GetEmailContent(first.EmailContentId).Subject);
            repo.DelEmailContent(first.EmailContentId);
            Assert.Equal("b", Assert.Single(repo.GetAllEmailContents()).Subject);
            // The entities to delete are loaded from the same context that is passed in.
            using (var ctx = new EFDbContext())
                repo.DelAllEmailContents(ctx, ctx.EmailContents.ToList());
            Assert.Empty(repo.GetAllEmailContents());
        }

        [Fact]
        public void AdminEmails_AddEditDelete_AndAdminEmailSetting()
        {
            repo.AddAdminEmail(new AdminEmail { EmailAddress = "b@example.com" });
            repo.AddAdminEmail(new AdminEmail { EmailAddress = "a@example.com" });
            // The list is sorted by address, so "a@" comes first although it was added second.
            var all = repo.GetAllAdminEmails();
            Assert.Equal("a@example.com", all[0].EmailAddress);
            // all[1] is "b@". Saving with its id changes the address to "c@" and sets
            // MasterlinkError.
            repo.AddAdminEmail(new AdminEmail { AdminEmailsId = all[1].AdminEmailsId, EmailAddress = "c@example.com", MasterlinkError = true });
            Assert.True(repo.GetAdminEmail(all[1].AdminEmailsId).MasterlinkError);
            // Deleting "a@" leaves only the edited "c@" row.
            repo.DelAdminEmail(all[0].AdminEmailsId);
            Assert.Equal("c@example.com", Assert.Single(repo.GetAllAdminEmails()).EmailAddress);

            // The settings row is created on first read, with a last-reading time more than 360
            // days back.
            Assert.True(repo.GetAdminEmailSettings(null).TimeForLastSystemErrorReading < now.AddDays(-360));
            var read = new DateTime(2024, 6, 1, 12, 0, 0, DateTimeKind.Utc);
            repo.SetAdminEmailSetting(new AdminEmailSetting { TimeForLastSystemErrorReading = read, LastSendingOfSkyStatusMail = read });
            Assert.Equal(read, repo.GetAdminEmailSettings(null).TimeForLastSystemErrorReading);
            using (var ctx = new EFDbContext())
                Assert.Single(ctx.AdminEmailSettings.ToList());
        }

        [Fact]
        public void SingleRowSystemRecords_CreatedOnFirstReadThenSet()
        {
            // The first read creates the row, with Frequency 30.
            EwsSetting ews = repo.GetEwsSetting();
            Assert.Equal(30, ews.Frequency);
            repo.AddEwsSetting(new EwsSetting { EwsSettingId = ews.EwsSettingId, Frequency = 5 });
            Assert.Equal(5, repo.GetEwsSetting().Frequency);

            // The satellite state is also created on first read, with NextReturnID 0. It is set
            // below without an id and still updated in place.
            Assert.Equal(0, repo.GetSatelliteStates(null).NextReturnID);
            repo.SetSatelliteState(new SatelliteState { NextReturnID = 77 });
            Assert.Equal(77, repo.GetSatelliteStates(null).NextReturnID);

            // The Lua row defaults to "Not defined" and is then overwritten through id 1.
            Assert.Equal("Not defined", repo.GetLuaUpdate().LuaCmdString);
            repo.AddLuaUpdate(new LuaUpdate { LuaUpdateId = 1, LuaCmdString = "reboot" });
            Assert.Equal("reboot", repo.GetLuaUpdate().LuaCmdString);
            // Each of the three tables ends with exactly one row, so neither the first reads nor
            // the saves added extra rows.
            using (var ctx = new EFDbContext())
                Assert.Equal(new[] { 1, 1, 1 }, new[] { ctx.EwsSettings.Count(), ctx.SatelliteStates.Count(), ctx.LuaUpdates.Count() });
        }

        [Fact]
        public void FtpService_ValidateAddEditGetDelete()
        {
            // SelectedHour 24 is rejected with a message, while 23 passes.
            Assert.NotNull(repo.ValidateFtpService(new FtpService { CustomerId = id, SelectedHour = 24 }));
            Assert.Null(repo.ValidateFtpService(new FtpService { CustomerId = id, SelectedHour = 23 }));

            // Returns the stored entity, whose id the edit below reuses.
            FtpService service = repo.AddFtpService(new FtpService { CustomerId = id, FilePath = "/a" });

            Assert.Equal("/b", repo.AddFtpService(new FtpService { FtpServiceId = service.FtpServiceId, CustomerId = id, FilePath = "/b" }).FilePath);
            // An id that is not stored gives null instead of creating a row.
            Assert.Null(repo.AddFtpService(new FtpService { FtpServiceId = 999 }));
            // Services are looked up by the customer's id.
            Assert.Equal("/b", repo.GetFtpService(new Customer { CustomerId = id }).FilePath);
            repo.DeleteFtpService(id);
            // A second delete when nothing is left does not throw.
            repo.DeleteFtpService(id);
            Assert.Empty(repo.GetAllFtpServices());
        }

        [Fact]
        public void RawHandlingResult_AddEditAndListNewestFirst()
        {
            // Returns the stored row with its new id.
            RawHandlingResult first = repo.AddRawHandlingResult(new RawHandlingResult { CustomerId = id, Name = "a", MyDateTime = now.AddHours(-1) });
            repo.AddRawHandlingResult(new RawHandlingResult { CustomerId = id, Name = "b", MyDateTime = now });

            Assert.Equal("a2", repo.AddRawHandlingResult(new RawHandlingResult { RawHandlingResultId = first.RawHandlingResultId, CustomerId = id, Name = "a2", MyDateTime = now.AddHours(-1) }).Name);
            // An unknown id gives null.
            Assert.Null(repo.AddRawHandlingResult(new RawHandlingResult { RawHandlingResultId = 999 }));
            // Newest MyDateTime first: "b" at now, then the edited "a2" an hour earlier.
            Assert.Equal(new[] { "b", "a2" }, repo.GetRawHandlingResult(id).Select(r => r.Name));
        }
    }
}
