/*
 * Runs the masterlink-side database jobs against a freshly reset database for each test. These
 * cover provisioning a masterlink with its socket and position, linking and releasing connected
 * modules, refusing modules owned by another customer, moving a masterlink to another customer,
 * and deleting modems. They also cover counting active modems, writing history and opening logger
 * wrappers. Each test writes through the long-lived ctx and repo and then checks the result
 * through a separate context in Fresh, so the asserts see what was saved rather than what ctx
 * still holds in memory.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using DatabaseLibrary.Helpers;
using DatabaseLibrary.ModelLibrary.Interfaces;
using DatabaseLibrary.ModelLibrary.Wrappers;
using DatabaseLibrary.Repositories;
using ModelLibrary.Helpers;
using ModelLibrary.Models;
using ModelLibrary.Wrappers;
using ProjectLibraries.Tests.Database;
using Xunit;

namespace ProjectLibraries.Tests.Masterlinks
{
    /// <summary>
    /// Masterlink, modem and logger-module jobs (MasterlinkWrapper, EllanexWrapper, AddHistoryHandler,
    /// GetLoggerHandler, ProbeBinaryHandler) on a fresh stand-in database per test.
    /// </summary>
    [Collection("Database")]
    public class MasterlinkJobTests : IDisposable
    {
        /// <summary>
        /// One context for the whole test. The wrappers under test share it, so the entities a test
        /// changes are the same instances the wrappers track.
        /// </summary>
        private readonly EFDbContext ctx;
        private readonly Repository repo;

        /// <summary>
        /// xUnit runs this before every test and Dispose after it, so each test starts from an
        /// emptied database and a new context.
        /// </summary>
        public MasterlinkJobTests()
        {
            TestDatabase.Fresh();
            ctx = new EFDbContext();
            repo = new Repository();
        }

        public void Dispose() => ctx.Dispose();

        /// <summary>
        /// Saving at once gives the customer its CustomerId before it is used as a foreign key.
        /// </summary>
        private Customer AddCustomer(string name)
        {
            var c = new Customer { Name = name };
            ctx.Custumers.Add(c);
            ctx.SaveChanges();
            return c;
        }

        /// <summary>A new masterlink as the device server provisions it (unknown customer when none is given).</summary>
        private MasterlinkWrapper NewMasterlink(string mobileId, Customer customer)
        {
            // The third constructor argument is passed as null, as it stands.
            var w = new MasterlinkWrapper(ctx, repo, null);
            // On success this sets MyMasterlink, which the tests read next; when the database
            // fails it stays null.
            w.SetDefaultValues_And_CreateMLSocket_And_Pos(mobileId, customer);
            return w;
        }

        /// <summary>
        /// This returns a value so the lambdas that only assert can return 0, since the generic
        /// method needs a result type. The context is disposed right after the read.
        /// </summary>
        private static T Fresh<T>(Func<EFDbContext, T> read)
        {
            using (var c = new EFDbContext())
                return read(c);
        }

        [Fact]
        public void Provision_CreatesMasterlinkSocketAndPosition_UnderUnknownCustomerWhenNoneGiven()
        {
            // No customer is given, so the masterlink must land under the unknown customer.
            Masterlink ml = NewMasterlink("ML-1", null).MyMasterlink;
            Customer a = AddCustomer("A");
            Masterlink ml2 = NewMasterlink("ML-2", a).MyMasterlink;

            Fresh(c =>
            {
                Customer unknown = c.Custumers.Single(x => x.Name == Helper.UnknownCustomerName);
                Masterlink stored = c.Masterlinks.Find(ml.MasterlinkId);
                Assert.Equal(unknown.CustomerId, stored.CustomerId);
                Assert.Equal(ConnectedModuletype.NoneRegistered, stored.MyConnectedModuletype);
                // The socket points back to its masterlink, so the link runs both ways.
                Assert.Equal(ml.MasterlinkId, c.MasterlinkSockets.Find(stored.MasterlinkSocketId).MyMasterlinkId);
                Position p = c.Positions.Find(stored.PositionId);
                Assert.False(p.PositionFoundOrDefined);
                // A new position is marked as not found, and its update time holds the helper's
                // not-set value.
                Assert.Equal(Helper.MyNotSetValue, p.LastUpdated);
                Assert.Equal(a.CustomerId, c.Masterlinks.Find(ml2.MasterlinkId).CustomerId);
                // One socket for each of the two provisioned masterlinks.
                Assert.Equal(2, c.MasterlinkSockets.Count());
                return 0;
            });
        }

        [Fact]
        public void Provision_WhenTheDatabaseFails_IsCaughtAndLeavesNoMasterlink()
        {
            // A disposed context makes every database call inside provisioning fail.
            var broken = new EFDbContext();
            broken.Dispose();
            var w = new MasterlinkWrapper(broken, repo, null);

            // AddCustomer uses the working ctx, so only the provisioning runs on the broken
            // context. The call returning normally shows the failure is caught inside.
            w.SetDefaultValues_And_CreateMLSocket_And_Pos("ML-9", AddCustomer("A"));

            Assert.Null(w.MyMasterlink);
            Assert.Equal(0, Fresh(c => c.Masterlinks.Count()));
        }

        [Fact]
        public void NewIclModule_IsCreatedAndLinked_ThenReleasedWithSupporterHistory()
        {
            // A customerless masterlink is provisioned first, as in most of the tests below.
            NewMasterlink("ML-U", null);
            MasterlinkWrapper w = NewMasterlink("ML-1", AddCustomer("A"));
            // user, trace and prio are passed by ref, and the module jobs update them as they go.
            string user = null, trace = "";
            var prio = StatusPriorityEnum.Error;

            // An unknown serial creates a new IclModule under the masterlink's customer and links
            // it both ways.
            Assert.True(w.UpdateReferencesToTheNewModule(ConnectedModuletype.IclModuleProbe1AndProbe2, "ICL-7", ref user, ref trace, ref prio));

            IclModule module = Fresh(c => c.IclModules.Single());
            Assert.Equal(w.MyMasterlink.MasterlinkId, module.MasterlinkId);
            Assert.Equal(w.MyMasterlink.CustomerId, module.CustomerId);
            Assert.Equal(module.IclModuleId, w.MyMasterlink.ConnectedModuleId);
            w.GetCurrentRegisteredConnectedSNInML(out string type, out string sn, out string ch1, out string ch2);
            // With no probes attached to the module, both channels report their probe as disabled.
            Assert.Equal(new[] { "ICL_Module", "ICL-7", "Probe 1 disabled", "Probe 2 disabled" }, new[] { type, sn, ch1, ch2 });
            Assert.Equal("ICL module: 'ICL-7'", w.ConnectedModuleInformation(out string name));
            Assert.Equal("ICL-7", name);

            // Releasing the module clears its MasterlinkId but keeps the module row. It also
            // resets the masterlink and writes one history entry.
            Assert.True(w.UpdateReferencesToTheCurrentModule(ref user, ref trace, ref prio));

            // Neither the link nor the release set a user message.
            Assert.Null(user);
            Fresh(c =>
            {
                Assert.Null(c.IclModules.Single().MasterlinkId);
                Masterlink ml = c.Masterlinks.Find(w.MyMasterlink.MasterlinkId);
                Assert.Equal(ConnectedModuletype.NoneRegistered, ml.MyConnectedModuletype);
                Assert.Null(ml.ConnectedModuleId);
                History h = c.Historys.Single();
                Assert.Equal("Masterlink lost connection to IOB module: 'moduleType = 'IclModuleProbe1AndProbe2', serialNumber = 'ICL-7'", h.Description);
                Assert.True(h.OnlyShowForSupporter);
                Assert.Equal(HistSource.modem, h.myHistSource);
                // Writing the release history also gave the socket a latest-event record.
                Assert.NotNull(c.MasterlinkSockets.Find(ml.MasterlinkSocketId).HistoryLatestEventId);
                return 0;
            });
        }

        [Fact]
        public void ModuleOfAnotherCustomer_IsRefused_AndMasterlinkMarkedAlreadyRegistered()
        {
            NewMasterlink("ML-U", null);
            Customer b = AddCustomer("B");
            // The logger already belongs to customer B before A's masterlink reports it.
            ctx.VoltageLoggers.Add(new VoltageLogger { CustomerId = b.CustomerId, LoggerSN = "VL-1", ActivationDate = DateTime.UtcNow });
            ctx.SaveChanges();
            MasterlinkWrapper w = NewMasterlink("ML-1", AddCustomer("A"));
            string user = null, trace = "";
            var prio = StatusPriorityEnum.Neutral_Normal;

            // The link is refused with false. The user gets a short error, and the owner's name
            // goes only into the trace.
            Assert.False(w.UpdateReferencesToTheNewModule(ConnectedModuletype.VoltageLogger, "VL-1", ref user, ref trace, ref prio));

            Assert.Equal("Error: Voltage logger module already in use", user);
            Assert.Contains("already in use for customer: B", trace);
            // The refusal is saved on the masterlink as AlreadyRegistered rather than leaving it
            // unchanged.
            Assert.Equal(ConnectedModuletype.AlreadyRegistered, Fresh(c => c.Masterlinks.Find(w.MyMasterlink.MasterlinkId)).MyConnectedModuletype);
            w.GetCurrentRegisteredConnectedSNInML(out string type, out string sn, out _, out _);
            Assert.Equal("Module already in use", type);
            // While a module is refused, the masterlink reports no serial number.
            Assert.Null(sn);
        }

        [Fact]
        public void NewTrMonitorModule_IsCreatedAndLinked_AndRefusedToAnotherCustomersMasterlink()
        {
            NewMasterlink("ML-U", null);
            MasterlinkWrapper w = NewMasterlink("ML-1", AddCustomer("B"));
            MasterlinkWrapper other = NewMasterlink("ML-2", AddCustomer("A"));
            string user = null, trace = "";
            var prio = StatusPriorityEnum.Neutral_Normal;

            Assert.True(w.UpdateReferencesToTheNewModule(ConnectedModuletype.TrMonitorModule, "TRM-1", ref user, ref trace, ref prio));
            // The same serial on a masterlink of customer A is refused, because the first link
            // made B the owner.
            Assert.False(other.UpdateReferencesToTheNewModule(ConnectedModuletype.TrMonitorModule, "TRM-1", ref user, ref trace, ref prio));

            Assert.Equal("Error: TR Monitor module already in use", user);
            Assert.Contains("already in use for customer: B", trace);
            Fresh(c =>
            {
                TrMonitorModule module = c.TrMonitorModules.Single();
                // MyModemId holds the id of the masterlink that created the module.
                Assert.Equal(new object[] { w.MyMasterlink.CustomerId, "TRM-1", w.MyMasterlink.MasterlinkId }, new object[] { module.CustomerId, module.LoggerSN, module.MyModemId });
                Masterlink ml = c.Masterlinks.Find(w.MyMasterlink.MasterlinkId);
                Assert.Equal(new object[] { ConnectedModuletype.TrMonitorModule, module.TrMonitorModuleId }, new object[] { ml.MyConnectedModuletype, ml.ConnectedModuleId });
                Assert.Equal(ConnectedModuletype.AlreadyRegistered, c.Masterlinks.Find(other.MyMasterlink.MasterlinkId).MyConnectedModuletype);
                return 0;
            });
        }

        [Fact]
        public async Task LoggerUnderUnknownCustomer_IsTakenOverFromItsMasterlink_AndReachesItsTag()
        {
            MasterlinkWrapper old = NewMasterlink("ML-U", null);
            string user = null, trace = "";
            var prio = StatusPriorityEnum.Neutral_Normal;
            // This creates VL-2 under the unknown customer, linked to ML-U.
            old.UpdateReferencesToTheNewModule(ConnectedModuletype.VoltageLogger, "VL-2", ref user, ref trace, ref prio);
            Customer a = AddCustomer("A");
            MasterlinkWrapper w = NewMasterlink("ML-1", a);

            // Unlike the refusal for customer B above, a logger held by the unknown customer is
            // taken over. The logger moves to A and to the new masterlink, and ML-U is reset.
            Assert.True(w.UpdateReferencesToTheNewModule(ConnectedModuletype.VoltageLogger, "VL-2", ref user, ref trace, ref prio));

            VoltageLogger logger = ctx.VoltageLoggers.Single();
            Assert.Equal(a.CustomerId, logger.CustomerId);
            Assert.Equal(w.MyMasterlink.MasterlinkId, logger.MasterlinkId);
            Assert.Equal(ConnectedModuletype.NoneRegistered, Fresh(c => c.Masterlinks.Find(old.MyMasterlink.MasterlinkId)).MyConnectedModuletype);
            Masterlink stored = Fresh(c => c.Masterlinks.Find(w.MyMasterlink.MasterlinkId));
            // Assert.Same shows that GetLogger returns the instance ctx already tracks, not a
            // second copy.
            Assert.Same(logger, (await GetLoggerHandler.GetLogger(ctx, stored.MyConnectedModuletype, stored.ConnectedModuleId.Value)).Logger);

            // The logger's voltage sensor, filed under the customer's not-defined tag, is what the masterlink reaches.
            var sensor = (VoltageSensorTag)new VoltageSensorTagWrapper(ctx, repo, (VoltageSensorTag)null).FindOrAddSensor_And_UpdateCertificate(a, "VS-1", null, null);
            logger.MyComponentId = sensor.VoltageSensorTagId;
            // Channel 1 now reports the sensor; channel 2 stays null because no second component
            // is set.
            logger.MySelectedCompentType = SelectedComponentType.Voltage_1;
            ctx.SaveChanges();
            w.GetCurrentRegisteredConnectedSNInML(out string type, out string sn, out string ch1, out string ch2);
            Assert.Equal(new[] { "VL100", "VL-2", "VS-1", null }, new[] { type, sn, ch1, ch2 });
            // The masterlink's tag is reached through the logger's component, which is the
            // sensor's tag.
            Assert.Equal(sensor.TagId, w.FindTagWhereThisMasterlinkIsConnected().Single().TagId);
        }

        [Fact]
        public void NoModuleReported_ReturnsNeutralWarning_AndIcl02iIsCreatedThenDeletedOnRelease()
        {
            NewMasterlink("ML-U", null);
            MasterlinkWrapper w = NewMasterlink("ML-1", AddCustomer("A"));
            string user = null, trace = "";
            var prio = StatusPriorityEnum.Error;

            // When no module is reported, the call returns false with a warning and lowers prio
            // from Error to Neutral_Normal.
            Assert.False(w.UpdateReferencesToTheNewModule(ConnectedModuletype.NoneRegistered, null, ref user, ref trace, ref prio));
            Assert.Equal("WARNING: No Connected Module detected", user);
            Assert.Equal(StatusPriorityEnum.Neutral_Normal, prio);

            // This module type needs no serial. It creates an Icl row with ServiceId 1000 that is
            // tied to the masterlink by id and mobile id.
            Assert.True(w.UpdateReferencesToTheNewModule(ConnectedModuletype.iclModuleWithOneProbe, null, ref user, ref trace, ref prio));
            Icl icl = Fresh(c => c.Icls.Single());
            Assert.Equal(new object[] { 1000, w.MyMasterlink.MasterlinkId, "ML-1" }, new object[] { icl.ServiceId, icl.ModemId, icl.MobileID });
            w.GetCurrentRegisteredConnectedSNInML(out string type, out _, out string ch1, out string ch2);
            Assert.Equal(new[] { "ICL 02i", "Probe 1 disabled", "Probe 2 disabled" }, new[] { type, ch1, ch2 });

            // Unlike the IclModule above, which is only unlinked, the Icl row is deleted on
            // release.
            w.UpdateReferencesToTheCurrentModule(ref user, ref trace, ref prio);

            Assert.Equal(0, Fresh(c => c.Icls.Count()));
            Assert.Equal(ConnectedModuletype.NoneRegistered, Fresh(c => c.Masterlinks.Find(w.MyMasterlink.MasterlinkId)).MyConnectedModuletype);
        }

        [Fact]
        public void Move_TakesLoggerAlong_ReleasesItsSensor_AndBillsMoveAndInstall()
        {
            NewMasterlink("ML-U", null);
            Customer a = AddCustomer("A"), b = AddCustomer("B");
            MasterlinkWrapper w = NewMasterlink("ML-1", a);
            string user = null, trace = "";
            var prio = StatusPriorityEnum.Neutral_Normal;
            w.UpdateReferencesToTheNewModule(ConnectedModuletype.VoltageLogger, "VL-1", ref user, ref trace, ref prio);
            var sensor = (VoltageSensorTag)new VoltageSensorTagWrapper(ctx, repo, (VoltageSensorTag)null).FindOrAddSensor_And_UpdateCertificate(a, "VS-1", null, null);
            // The sensor and socket values are set so the move can be seen to clear them.
            sensor.SensorId = 1;
            VoltageLogger logger = ctx.VoltageLoggers.Single();
            logger.MyComponentId = sensor.VoltageSensorTagId;
            logger.MySelectedCompentType = SelectedComponentType.Voltage_1;
            MasterlinkSocket socket = ctx.MasterlinkSockets.Find(w.MyMasterlink.MasterlinkSocketId);
            socket.TimeStampForLatestReceivedLoggerline = DateTime.UtcNow;
            // The socket's receive state is filled in so the test can show that the move resets
            // it.
            socket.HmcCmdIndex = 3;
            ctx.SaveChanges();
            // The activation date is read before the move, because the move bill must carry the
            // old one.
            DateTime activated = w.MyMasterlink.ActivationDate;

            // "op" is the login name stored on the bills. The out value returns the serial of the
            // module that moved with the masterlink.
            string text = w.MoveMLAndConnectedModuleToOtherCustomer(b.CustomerId, out string moved, "op");

            Assert.Equal("The Masterlink: 'ML-1', Has been linked to the customer 'B'. The connected Voltagelogger: 'VL-1' is also moved.", text);
            Assert.Equal("VL-1", moved);
            Fresh(c =>
            {
                BillEvent[] bills = c.BillEvents.OrderBy(x => x.BillEventId).ToArray();
                // Two bills are written in this order: a move billed to the old customer A, then
                // an install billed to the new customer B.
                Assert.Equal(new[] { BillEventType.RmuMove, BillEventType.RmuInstall }, bills.Select(x => x.MyBillEventType));
                Assert.Equal(new[] { a.CustomerId, b.CustomerId }, bills.Select(x => x.CustomerId));
                Assert.Equal(activated, bills[0].ActivationDate);
                Assert.All(bills, x => Assert.Equal(new[] { "Standard", "ML-1", "op" }, new[] { x.SubscriptionCategory, x.RmuSerialNumber, x.LoginName }));
                Assert.All(bills, x => Assert.NotEqual(default(DateTime), x.TimeForEvent));
                Assert.Equal(b.CustomerId, c.Masterlinks.Find(w.MyMasterlink.MasterlinkId).CustomerId);
                VoltageLogger l = c.VoltageLoggers.Single();
                Assert.Equal(b.CustomerId, l.CustomerId);
                // The logger goes along to B but loses its channel link, and the sensor it used
                // loses its SensorId.
                Assert.Null(l.MyComponentId);
                Assert.Equal(SelectedComponentType.None, l.MySelectedCompentType);
                Assert.Null(c.VoltageSensorTags.Single().SensorId);
                MasterlinkSocket s = c.MasterlinkSockets.Find(socket.MasterlinkSocketId);
                Assert.Null(s.TimeStampForLatestReceivedLoggerline);
                Assert.Null(s.HmcCmdIndex);
                return 0;
            });
        }

        [Fact]
        public void DeleteModem_RemovesMasterlinkWithModuleSocketPositionLogsAndHistory()
        {
            NewMasterlink("ML-U", null);
            Customer a = AddCustomer("A");
            MasterlinkWrapper w = NewMasterlink("ML-1", a);
            MasterlinkWrapper bare = NewMasterlink("ML-2", a);
            string user = null, trace = "";
            var prio = StatusPriorityEnum.Neutral_Normal;
            w.UpdateReferencesToTheNewModule(ConnectedModuletype.VoltageLogger, "VL-1", ref user, ref trace, ref prio);
            var sensor = (VoltageSensorTag)new VoltageSensorTagWrapper(ctx, repo, (VoltageSensorTag)null).FindOrAddSensor_And_UpdateCertificate(a, "VS-1", null, null);
            sensor.SensorId = 1;
            ctx.VoltageLoggers.Single().MyComponentId = sensor.VoltageSensorTagId;
            int id = w.MyMasterlink.MasterlinkId;
            ctx.MasterlinkSessionLogs.Add(new MasterlinkSessionLog { MasterlinkId = id });
            ctx.Historys.Add(new History { SourceId = id, myHistSource = HistSource.modem, CustomerId = a.CustomerId, ReceivedTime = DateTime.UtcNow });
            ctx.SaveChanges();

            // The wrapper is used through IModem, the interface the Ellanex test also uses.
            IModem modem = w;
            modem.DeleteModem();
            ((IModem)bare).DeleteModem();

            // The wrapper drops its masterlink reference after deleting it.
            Assert.Null(w.MyMasterlink);
            Fresh(c =>
            {
                // Only ML-U is left, so the single remaining socket and position are its own.
                Assert.Equal(new[] { "ML-U" }, c.Masterlinks.Select(m => m.MobileID));
                Assert.Equal(0, c.VoltageLoggers.Count());
                Assert.Null(c.VoltageSensorTags.Single().SensorId);
                Assert.Equal(1, c.MasterlinkSockets.Count());
                Assert.Equal(1, c.Positions.Count());
                // Session logs and history entries tied to the masterlink id are removed with it.
                Assert.Equal(0, c.MasterlinkSessionLogs.Count());
                Assert.Equal(0, c.Historys.Count());
                return 0;
            });
        }

        [Fact]
        public void Ellanex_SetWebStatusMarksErrors_AndDeleteModemRemovesIt()
        {
            Customer a = AddCustomer("A");
            var ellanex = new Ellanex { CustomerId = a.CustomerId, MobileID = "EX-1" };
            ctx.Ellanexs.Add(ellanex);
            ctx.SaveChanges();
            IModem modem = new EllanexWrapper(ctx, ellanex);

            // Plain text is stored with an "Error: " prefix and sets the priority to Error.
            modem.SetWebStatus("timeout");
            Assert.Equal("Error: timeout", Fresh(c => c.Ellanexs.Single()).Status);
            Assert.Equal(StatusPriorityEnum.Error, ellanex.StatusPriority);
            modem.SetWebStatus("Modem ERROR 5");
            modem.SetWebStatus(null);
            // "Modem ERROR 5" is stored as given. A later null status leaves it unchanged.
            Assert.Equal("Modem ERROR 5", Fresh(c => c.Ellanexs.Single()).Status);

            modem.DeleteModem();
            // Setting a status after deletion neither throws nor brings the row back.
            modem.SetWebStatus("late");
            Assert.Equal(0, Fresh(c => c.Ellanexs.Count()));
        }

        [Fact]
        public void ModemStatusForAllCustomers_CountsModemsAndThoseActiveInTheLastDay()
        {
            NewMasterlink("ML-U", null);
            Customer a = AddCustomer("A");
            // This fixed reference time is passed in, so the day window does not depend on the
            // clock.
            DateTime t = new DateTime(2025, 6, 2, 12, 0, 0, DateTimeKind.Utc);
            MasterlinkWrapper m1 = NewMasterlink("ML-1", a), m2 = NewMasterlink("ML-2", a);
            // Two hours before t falls inside the last day and counts as active; two days before
            // does not.
            ctx.MasterlinkSockets.Find(m1.MyMasterlink.MasterlinkSocketId).TimeStampForLatestReceivedLoggerline = t.AddHours(-2);
            ctx.MasterlinkSockets.Find(m2.MyMasterlink.MasterlinkSocketId).TimeStampForLatestReceivedLoggerline = t.AddDays(-2);
            ctx.Ellanexs.Add(new Ellanex { CustomerId = a.CustomerId, ReceivedTime = t.AddHours(-23) });
            // Twenty-three hours before t counts as active. A time one hour after t is counted as
            // a modem but not as active.
            ctx.Ellanexs.Add(new Ellanex { CustomerId = a.CustomerId, ReceivedTime = t.AddHours(1) });
            ctx.SaveChanges();

            var ml = ((IModem)m1).GetModemStatusForAllCustomers(t);
            var ex = ((IModem)new EllanexWrapper(ctx, null)).GetModemStatusForAllCustomers(t);

            // One masterlink row per customer: the unknown customer with ML-U (1 modem, 0 active),
            // then A (2 modems, 1 active).
            Assert.Equal(new[] { Helper.UnknownCustomerName, "A" }, ml.Select(r => r.CustomerName));
            Assert.Equal(new[] { 0, 1 }, ml.Select(r => r.EllanexsStatusCustomer.NbOfActiveModems));
            Assert.Equal(new[] { 1, 2 }, ml.Select(r => r.EllanexsStatusCustomer.NbOfModems));
            Assert.All(ml, r => Assert.Equal(t, r.EllanexsStatusCustomer.TimeForCreation));
            var row = Assert.Single(ex).EllanexsStatusCustomer;
            // Ellanex status comes as one row for A: 2 modems, 1 active.
            Assert.Equal(new[] { a.CustomerId, 2, 1 }, new[] { row.CustomerId, row.NbOfModems, row.NbOfActiveModems });
        }

        [Fact]
        public void AddHistory_CreatesLatestEventOnce_ShortensTexts_AndStoresHistory()
        {
            MasterlinkWrapper w = NewMasterlink("ML-1", null);
            MasterlinkSocket socket = ctx.MasterlinkSockets.Find(w.MyMasterlink.MasterlinkSocketId);
            DateTime t = DateTime.UtcNow;
            // The texts are longer than their limits so the shortening can be measured.
            var h = new History { Description = new string('d', 10050), WhoHasDoneThis = new string('w', 300), ReceivedTime = t, CustomerId = w.CustomerId };

            string shortText = AddHistoryHandler.AddHistoryAndInfoToStatus(StatusInfoType.Warning, ctx, h, socket);

            // The returned status text is the first 60 characters of the description plus "..".
            // Even a short text such as "ok" gets the "..".
            Assert.Equal(new string('d', 60) + "..", shortText);
            Assert.Equal("ok..", AddHistoryHandler.AddHistoryAndInfoToStatus(StatusInfoType.Info, ctx, new History { Description = "ok", ReceivedTime = t }, socket));
            Fresh(c =>
            {
                // The socket's latest-event record is created on the first call and reused by the
                // second, so only one exists.
                HistoryLatestEvent latest = c.HistoryLatestEvents.Single();
                Assert.Equal(shortText, latest.HistWarningAdded);
                Assert.Equal(t, latest.HistWarningAddedTime);
                Assert.Equal(socket.MasterlinkSocketId, latest.MasterlinkSocketId);
                Assert.Equal(latest.HistoryLatestEventId, c.MasterlinkSockets.Find(socket.MasterlinkSocketId).HistoryLatestEventId);
                History stored = c.Historys.OrderBy(x => x.HistoryId).First();
                // The 10050-character description is stored as 9997 characters, and the
                // 300-character name as 252.
                Assert.Equal(9997, stored.Description.Length);
                Assert.Equal(252, stored.WhoHasDoneThis.Length);
                Assert.Equal(2, c.Historys.Count());
                return 0;
            });
        }

        [Fact]
        public async Task GetLogger_OpensTheWrapperOfEachModuleType_ReloadDiscards_UpdateSaves()
        {
            Customer a = AddCustomer("A");
            // The constructor arguments are used as they stand.
            var icl = new Icl(1, 2, "M", a.CustomerId, ModemType.IridiumModem1);
            var vol = new VoltageLogger { CustomerId = a.CustomerId, LoggerSN = "VL-1", ActivationDate = DateTime.UtcNow };
            var module = new IclModule { CustomerId = a.CustomerId, LoggerSN = "ICL-1", ActivationDate = DateTime.UtcNow };
            var trm = new TrMonitorModule { RelayReleaseTime = 5 };
            ctx.Icls.Add(icl); ctx.VoltageLoggers.Add(vol); ctx.IclModules.Add(module); ctx.TrMonitorModules.Add(trm);
            ctx.SaveChanges();

            ILoggerWrapper iclWrapper = await GetLoggerHandler.GetLogger(ctx, ConnectedModuletype.ICL_02i, icl.IclId);
            ILoggerWrapper volWrapper = await GetLoggerHandler.GetLogger(ctx, ConnectedModuletype.VOL, vol.VoltageLoggerId);
            Assert.Same(icl, iclWrapper.Logger);
            Assert.Same(vol, volWrapper.Logger);
            Assert.Same(module, (await GetLoggerHandler.GetLogger(ctx, ConnectedModuletype.ICL_Module, module.IclModuleId)).Logger);
            // ICL_Module and ICL_PortEx both open the same IclModule row.
            Assert.Same(module, (await GetLoggerHandler.GetLogger(ctx, ConnectedModuletype.ICL_PortEx, module.IclModuleId)).Logger);
            Assert.Same(trm, (await GetLoggerHandler.GetLogger(ctx, ConnectedModuletype.TrMonitor_CC1, trm.TrMonitorModuleId)).Logger);
            // UnKnown yields null, while NoneRegistered throws. Callers must check for null and
            // also handle the exception.
            Assert.Null(await GetLoggerHandler.GetLogger(ctx, ConnectedModuletype.UnKnown, 1));
            var ex = await Assert.ThrowsAsync<Exception>(() => GetLoggerHandler.GetLogger(ctx, ConnectedModuletype.NoneRegistered, 1));
            Assert.Equal("GetLogger default kaldt!!!", ex.Message);

            icl.Probe1SN = "changed";
            // Reload throws away the unsaved change, so Probe1SN returns to the stored null.
            iclWrapper.Reload();
            Assert.Null(icl.Probe1SN);
            vol.TimeShiftInMinutes = 30;
            // Update saves the change, and a separate context reads back 30.
            volWrapper.Update();
            Assert.Equal(30, Fresh(c => c.VoltageLoggers.Single().TimeShiftInMinutes));
        }

        [Fact]
        public void HandleProbe_AddsOrFindsTheCustomersProbe_AndSetsItsPosition()
        {
            Customer a = AddCustomer("A");
            var handler = new MspBinaryHandler.ProbeBinaryHandler(ctx, repo);

            // A serial the customer does not have yet is added and returns true. Through
            // handleProbe2 it becomes probe number 2 with its own certificate.
            Assert.True(handler.handleProbe2(a, "P-1", out Probe probe, out ProbeCertificate certificate));
            Assert.Equal(2, probe.ProbeNB);
            Assert.Equal(probe.ProbeCertificateId, certificate.ProbeCertificateId);

            // A serial that already exists is found rather than added, and returns false. The
            // probe keeps number 2 even when found through handleProbe1.
            Assert.False(handler.handleProbe1(a, "P-1", out Probe again, out _));
            Assert.Equal(probe.ProbeId, again.ProbeId);
            Assert.False(handler.handleProbe2(a, "P-1", out _, out _));
            Fresh(c =>
            {
                Probe stored = c.Probes.Single();
                Assert.Equal(2, stored.ProbeNB);
                Assert.Equal(a.CustomerId, stored.CustomerId);
                // A newly added probe is also given a tag.
                Assert.NotNull(stored.TagId);
                return 0;
            });
        }
    }
}
