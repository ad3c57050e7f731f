/*
 * Exercises TrSensorTagWrapper, SensorTagCalculations, the sensor-tag collections and Repository
 * on a database that TestDatabase.Fresh resets in the constructor before each test. NewSensor
 * creates sensors by registering a serial number and then opening a second wrapper by id. Line
 * builds logger lines a whole number of days before the shared Now. Most checks read rows back
 * through AsNoTracking or a new context, so they see what was saved rather than tracked entities.
 * The delete test also needs a RabbitMQ broker on localhost, which it reads through
 * TrRawDataNotices.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using DatabaseLibrary.Helpers;
using DatabaseLibrary.ModelLibrary.Collections;
using DatabaseLibrary.ModelLibrary.DataClasses;
using DatabaseLibrary.ModelLibrary.Interfaces;
using DatabaseLibrary.Repositories;
using ModelLibrary.DataClasses;
using ModelLibrary.Helpers;
using ModelLibrary.Interfaces;
using ModelLibrary.Models;
using ModelLibrary.Wrappers;
using ProjectLibraries.Tests.Database;
using RabbitMQ.Client;
using Xunit;

namespace ProjectLibraries.Tests.SensorTags
{
    /// <summary>
    /// The sensor-tag jobs on the stand-in database, through the T/R wrapper (the wrappers of the
    /// other sensor types are copies of it) and the shared calculation code.
    /// </summary>
    [Collection("Database")]
    public class TrSensorTagJobTests
    {
        /// <summary>
        /// Now is rounded once and shared by all tests and by NewCustomer, so times written from it
        /// compare equal after a round trip through the database.
        /// </summary>
        internal static readonly DateTime Now = DateTime.UtcNow.RoundMilisecondsBeforeStoringInDb();
        private readonly EFDbContext db;
        private readonly Repository repository;
        private readonly Customer customer;

        public TrSensorTagJobTests()
        {
            TestDatabase.Fresh();
            db = new EFDbContext();
            repository = new Repository();
            customer = NewCustomer(db, "Customer A");
        }

        internal static Customer NewCustomer(EFDbContext db, string name)
        {
            // SaveChanges fills in the new CustomerId before the entity is returned.
            var c = db.Custumers.Add(new Customer { Name = name, LastTimeDataWasRec = Now });
            db.SaveChanges();
            return c;
        }

        /// <summary>
        /// The first wrapper registers the serial number under the customer. The returned wrapper
        /// is loaded from the database by the new TrSensorTagId.
        /// </summary>
        private TrSensorTagWrapper NewSensor(string serialNo)
        {
            var wrapper = new TrSensorTagWrapper(db, repository, (TrSensorTag)null);
            wrapper.FindOrAddSensor_And_UpdateCertificate(customer, serialNo, null, null);
            return new TrSensorTagWrapper(db, repository, wrapper.MyTrSensorTag.TrSensorTagId);
        }

        /// <summary>
        /// ReceivedTime is daysAgo days before Now. Edc and Uac carry the values that the averages
        /// and alarms are checked against.
        /// </summary>
        private static TrLogline Line(TrSensorTagWrapper w, double daysAgo, double edc, double uac) =>
            new TrLogline { ProbeId = w.MyTrSensorTag.TrSensorTagId, ReceivedTime = Now.AddDays(-daysAgo), Edc = edc, Uac = uac };

        [Fact]
        public void FindOrAddSensor_RegistersUnderNotDefinedTagThenFindsIt()
        {
            var wrapper = new TrSensorTagWrapper(db, repository, (TrSensorTag)null);
            var added = (TrSensorTag)wrapper.FindOrAddSensor_And_UpdateCertificate(customer, "TR-1", null, null);

            // The default tag name is used as both the pipeline and the tag name. A new sensor
            // lands on that tag, with its certificate, calculated-data and alarm rows created and
            // linked.
            Tag notDef = repository.GetTag(customer.CustomerId, Helper.DeFaultPipelineTag, Helper.DeFaultPipelineTag);
            Assert.Equal(notDef.TagId, added.TagId);
            Assert.Equal(customer.CustomerId, added.CustomerId);
            var certificate = db.TrCertificates.Find(added.CertificateId);
            Assert.Equal(added.TrSensorTagId, certificate.TrSensorTagId);
            Assert.NotNull(db.CalculatedDataForTrSensorTags.Find(added.CalculatedDataForProbeAll));
            Assert.NotNull(db.TrSensorTagAlarms.Find(added.MyProbeAlarmId1));

            // Looking up the same serial number again, also with spaces around it, returns the
            // existing sensor and adds no row.
            var found = new TrSensorTagWrapper(db, repository, (TrSensorTag)null).FindOrAddSensor_And_UpdateCertificate(customer, "TR-1", null, null);
            Assert.Equal(added.TrSensorTagId, found.SensorTagId);
            var padded = new TrSensorTagWrapper(db, repository, (TrSensorTag)null).FindOrAddSensor_And_UpdateCertificate(customer, " TR-1 ", null, null);
            Assert.Equal(added.TrSensorTagId, padded.SensorTagId);
            Assert.Equal(1, db.TrSensorTags.Count());
        }

        [Fact]
        public void StoreLoggerlines_StoresAndReadsBackWithFirstAndLastReferences()
        {
            var w = NewSensor("TR-1");
            // The lines are given newest first, and a null result means no error.
            string err = w.StoreLoggerlines(new List<ILoggerline> { Line(w, 1, -700, 6), Line(w, 5, -800, 12), Line(w, 20, -900, 4) }, true, out _);
            Assert.Null(err);

            var all = w.GetAllLoggerlinesTimelyOrderedFromDBAndUpdateMaxMin(out bool exc);
            Assert.False(exc);
            // Lines are read back oldest first, whatever the input order was.
            Assert.Equal(new double?[] { -900, -800, -700 }, all.Select(l => l.Edc));
            Assert.Equal(Now.AddDays(-20), w.GetFirstLoggerLine().ReceivedTime);
            Assert.Equal(Now.AddDays(-1), w.GetLatestLoggerLine().ReceivedTime);
            Assert.Equal(3, w.GetNumberOfLoggerlines());
            // The 7-day count keeps the lines of days -1 and -5 and leaves out day -20.
            Assert.Equal(2, w.GetNbOfLoggerlines(7));

            // Lines overlapping stored ones go one by one: a line of the same time is updated.
            // The wrapper keeps its context and reads them back.
            w.StoreLoggerlines(new List<ILoggerline> { Line(w, 5, -810, 12), Line(w, 3, -750, 8) }, false, out _);
            // Day -5 now holds -810 instead of -800, and day -3 is new, giving four rows. The
            // range from day -6 to day -2 returns only those two lines.
            Assert.Equal(new double?[] { -900, -810, -750, -700 }, w.GetAllLoggerlinesTimelyOrderedFromDB(false, out exc).Select(l => l.Edc));
            Assert.Equal(new double?[] { -810, -750 }, w.GetAllLoggerlinesTimelyOrderedFromDB(Now.AddDays(-6), Now.AddDays(-2), false, out exc).Select(l => l.Edc));
        }

        [Fact]
        public void CalculateData_AveragesEachWindowAndFindsAlarms_RecalculationHonoursReset()
        {
            var w = NewSensor("TR-1");
            // Lines at days -40, -20, -5 and -1 give each window a different set of lines.
            w.StoreLoggerlines(new List<ILoggerline> { Line(w, 40, -1000, 2), Line(w, 20, -900, 4), Line(w, 5, -800, 12), Line(w, 1, -700, 6) }, false, out _);
            var alarm = (TrSensorTagAlarm)w.GetProbeAlarmId1();
            alarm.UacAlarmEnabled = true;
            alarm.UacAlarm = 10;                  // upper limit
            alarm.EdcAlarmEnabled = true;
            alarm.EdcAlarm = -850;                // allowed range -1200 .. -850
            alarm.EdcAlarm1 = -1200;
            // The limits are saved before the calculation; cSet below shows they were read back.
            w.StoreProbeAlarmId1(alarm);

            // Now is the calculation time and ends up as the tag's LastTimeDataWasReceived.
            new SensorTagCalculations(db, repository).CalculateData(Now, w, true);

            // Read back through a new context: what was stored, not what the wrapper holds.
            new TrSensorTagWrapper(new EFDbContext(), repository, w.MyTrSensorTag.TrSensorTagId)
                .GetCalculatedDataForSensor(out var c0, out var c7, out var c30, out var cAll, out var cAlarm, out var cSet, out _);
            // Unwraps the calculated-data row held by each wrapper.
            Func<ICalculatedDataWrapper, CalculatedDataForTrSensorTag> d = c => (CalculatedDataForTrSensorTag)c.CalculatedData;
            // all lines: Edc (-1000-900-800-700)/4, Uac (2+4+12+6)/4
            Assert.Equal(-850, d(cAll).Edc);
            Assert.Equal(6, d(cAll).Uac);
            // EdcDate in the all-lines window is the newest line's time.
            Assert.Equal(Now.AddDays(-1), d(cAll).EdcDate);
            // 30 days back from the newest line (day -1): days -20, -5, -1
            Assert.Equal(-800, d(c30).Edc);
            // 22/3 has no exact binary value, so it is compared to 9 decimal places.
            Assert.Equal(22.0 / 3, d(c30).Uac.Value, 9);
            // 7 days: days -5, -1
            Assert.Equal(-750, d(c7).Edc);
            Assert.Equal(9, d(c7).Uac);
            // current: the newest line
            Assert.Equal(-700, d(c0).Edc);
            Assert.Equal(6, d(c0).Uac);
            // last 30 days: Uac 12 (day -5) over 10; Edc -700 (day -1) the highest above the range
            Assert.Equal(12, d(cAlarm).Uac);
            Assert.Equal(Now.AddDays(-5), d(cAlarm).UacDate);
            Assert.Null(d(cAlarm).Edc);
            Assert.Equal(-700, d(cAlarm).Edc1);
            // cSet mirrors the saved alarm settings: a Uac limit of 10 and an Edc range of -850
            // and -1200.
            Assert.Equal(10, d(cSet).Uac);
            Assert.Equal(-850, d(cSet).Edc);
            Assert.Equal(-1200, d(cSet).Edc1);
            Assert.Equal("Latest data from Database", c0.CalculatedData.SetupText);
            // AsNoTracking reads the saved row, not the entity this context is tracking.
            TrSensorTag storedTag = db.TrSensorTags.AsNoTracking().Single();
            Assert.False(storedTag.MissToUpdateCalculatedData);
            Assert.Equal(Now, storedTag.LastTimeDataWasReceived);   // stored at the very end

            // After a reset on day -3 only the line of day -1 (Uac 6) counts: no Uac alarm left.
            alarm.UacAlarmIsReset = true;
            alarm.UacAlarmIsResetDate = Now.AddDays(-3);
            w.StoreProbeAlarmId1(alarm);
            // Only the alarm-related results are recalculated after the reset is saved.
            new SensorTagCalculations(db, repository).RecalculateAlarmRelatedSettings(w, alarm, AlarmsToCheckEnum.SensortagAlarms);

            // The alarm row keeps its id, so the recalculated values are read from that same row.
            int alarmDataId = d(cAlarm).CalculatedDataForTrSensorTagId;
            var stored = db.CalculatedDataForTrSensorTags.AsNoTracking().Single(c => c.CalculatedDataForTrSensorTagId == alarmDataId);
            Assert.Null(stored.Uac);
            // The reset applies only to the Uac alarm, so Edc1 still holds -700.
            Assert.Equal(-700, stored.Edc1);
        }

        [Fact]
        public void UpdateCertificate_KeepsOldRowAsHistory_UnlessValuesAreFixed()
        {
            var w = NewSensor("TR-1");
            // NewSensor already created a certificate, and its id is kept to check that the row
            // becomes history.
            int oldId = ((TrCertificate)w.CertificateObject).TrCertificateId;

            // With false and no fixed values, a new certificate row replaces the old one on the
            // tag.
            w.UpdateCertificateObjectAndCreateEvtHistory(new TrCertificate { dataSource = DataSource.MLinkWebPage, DateForCreation = Now }, false);

            var tag = db.TrSensorTags.AsNoTracking().Single();
            Assert.NotEqual(oldId, tag.CertificateId);
            // The old row stays as history instead of being deleted.
            Assert.True(db.TrCertificates.AsNoTracking().Single(c => c.TrCertificateId == oldId).IsHistoricalData);
            var current = db.TrCertificates.AsNoTracking().Single(c => c.TrCertificateId == tag.CertificateId);
            Assert.Equal(tag.TrSensorTagId, current.TrSensorTagId);
            Assert.Equal(DataSource.MLinkWebPage, current.dataSource);
            Assert.False(current.IsHistoricalData);

            // Fixed values: a new certificate is refused unless alsoUpdateWhenFixedValues is set.
            var fixedCert = (TrCertificate)w.CertificateObject;
            // The flag is set on the wrapper's current certificate object with no explicit save;
            // the next update is refused.
            fixedCert.FixedCertificateValues = true;
            w.UpdateCertificateObjectAndCreateEvtHistory(new TrCertificate { dataSource = DataSource.Excel }, false);
            // There are still two rows, the historical one and the current one, and the wrapper
            // keeps the same object.
            Assert.Equal(2, db.TrCertificates.Count());
            Assert.Same(fixedCert, w.CertificateObject);
        }

        /// <summary>
        /// Broker settings that select RabbitMQ for the notices sent by the delete methods.
        /// </summary>
        internal class RabbitMqSettings : IMsgBrokerStoredConfig
        {
            public SelectedMessageBrokerTech MySelectedMessageBrokerTech => SelectedMessageBrokerTech.RabbitMq;
            public string AzureBusConnectionString => null;
            public string AzureBusQueueNameTr => null;
        }

        /// <summary>
        /// The notices on queue "TrRawData" about the given sensor tag (others are put back).
        /// </summary>
        internal static List<DataAndSensorBrokerMsg> TrRawDataNotices(int sensorTagId, SensorTagType type)
        {
            var found = new List<DataAndSensorBrokerMsg>();
            using (var connection = new ConnectionFactory { HostName = "localhost" }.CreateConnection())
            using (var channel = connection.CreateModel())
            {
                // Declaring an existing queue with the same settings changes nothing, and it lets
                // BasicGet run even before any notice has been published.
                channel.QueueDeclare("TrRawData", durable: false, exclusive: false, autoDelete: false, arguments: null);
                BasicGetResult got;
                // BasicGet returns null once nothing is left to deliver. Unacknowledged messages
                // are not handed out again on this channel, so the loop ends, and they go back to
                // the queue when the channel closes.
                while ((got = channel.BasicGet("TrRawData", autoAck: false)) != null)
                {
                    var msg = ObjectToByteHandler<DataAndSensorBrokerMsg>.ByteArrayToObject(got.Body.ToArray());
                    bool ours = msg.SensorTagId == sensorTagId && msg.MySensorTagType == type;
                    if (ours)
                    {
                        found.Add(msg);
                        // Acknowledged notices are removed from the queue for good.
                        channel.BasicAck(got.DeliveryTag, false);
                    }
                }
            }
            return found;
        }

        [Fact]
        public void DeleteLoggerLines_RemovesRowsMarksTagAndRequestsRecalculationOnTrRawData()
        {
            var w = NewSensor("TR-1");
            int id = w.MyTrSensorTag.TrSensorTagId;
            // Drains any notices already queued for this id, so only the two produced by this test
            // are counted.
            TrRawDataNotices(id, SensorTagType.TR);
            w.StoreLoggerlines(new List<ILoggerline> { Line(w, 1, -700, 6), Line(w, 5, -800, 12), Line(w, 20, -900, 4), Line(w, 40, -1000, 2) }, false, out _);
            int oneLine = db.TrLoglines.Single(l => l.Edc == -700).ProbeLogLineId;

            w.DeleteLoggerLine(new RabbitMqSettings(), oneLine, customer.CustomerId, "user", null);
            // Both ends of the range are inclusive: days -20 and -5 are removed, leaving only day
            // -40 after the single deletion above.
            w.DeleteLoggerLines(new RabbitMqSettings(), Now.AddDays(-20), Now.AddDays(-5), customer.CustomerId, "user", null);

            Assert.Equal(new double?[] { -1000 }, db.TrLoglines.AsNoTracking().Select(l => l.Edc).ToList());
            // Deleting lines sets the tag back to Unprocessed.
            Assert.Equal(SensorTagProcessingState.Unprocessed, db.TrSensorTags.AsNoTracking().Single().MyProcessingState);
            var notices = TrRawDataNotices(id, SensorTagType.TR);
            // Each delete call sends one LatestCalcDataRecalculated notice.
            Assert.Equal(2, notices.Count);
            Assert.All(notices, n => Assert.Equal(TypeOfDataInBrokerMsg.LatestCalcDataRecalculated, n.TypeOfData));
        }

        [Fact]
        public void AddBillEvent_RecordsSensorLinesAndTheirTimeSpan()
        {
            var w = NewSensor("TR-1");
            w.StoreLoggerlines(new List<ILoggerline> { Line(w, 1, -700, 6), Line(w, 5, -800, 12) }, false, out _);
            // The lines are first read with max and min updated. The bill then shows 2 lines,
            // spanning day -5 (MyTimeStamp) to day -1 (MyTimeStamp2).
            w.GetAllLoggerlinesTimelyOrderedFromDBAndUpdateMaxMin(out _);

            // default(BillEventType) is the enum's zero value.
            w.AddBillEvent("user", default(BillEventType));

            var bill = db.BillEvents.AsNoTracking().Single();
            Assert.Equal("TR-1", bill.SensorSerialNo);
            Assert.Equal(2, bill.NbOfLoglines);
            Assert.Equal(Now.AddDays(-5), bill.MyTimeStamp);
            Assert.Equal(Now.AddDays(-1), bill.MyTimeStamp2);
        }

        [Fact]
        public void Listings_GiveTheCustomersSensorsAndThoseUnderTheNotDefinedTag()
        {
            NewSensor("TR-B");
            var moved = NewSensor("TR-A");
            var other = NewCustomer(db, "Customer B");
            // While sensors are only registered, the customer's default pipeline holds exactly one
            // tag, the not-defined tag.
            var tag = repository.GetAllTags(repository.GetPipeline(null, customer.CustomerId, Helper.DeFaultPipelineTag).PipelineId).Single();
            var placed = new Tag { Name = "km 3", PipelineId = tag.PipelineId };
            repository.AddTag(placed);
            // TR-A moves to the new tag km 3 on the same pipeline. TR-B stays on the not-defined
            // tag, and TR-C belongs to another customer.
            moved.MyTrSensorTag.TagId = repository.GetTag("km 3", tag.PipelineId).TagId;
            moved.UpdateToDB();
            new TrSensorTagWrapper(db, repository, (TrSensorTag)null).FindOrAddSensor_And_UpdateCertificate(other, "TR-C", null, null);
            var w = new TrSensorTagWrapper(db, repository, (TrSensorTag)null);

            // TR-A comes first even though TR-B was registered first, and TR-C of Customer B is
            // left out.
            Assert.Equal(new[] { "TR-A", "TR-B" }, w.GetAllSensorTags(customer.CustomerId).Select(t => t.SerialNo));
            Assert.Equal(new[] { "TR-B" }, w.GetAllSensorsFromNotDefTag(customer.CustomerId).Select(t => t.SerialNo));
            var repos = new ColOfRepos { EFDbContext = db, Repository = repository };
            Assert.Equal(new[] { "TR-A", "TR-B" }, new TrSensorTagsCollection(repos).GetAllSensorTags(customer.CustomerId).Select(t => t.SerialNo));
            var pairs = new TrSensorTagsCollection(repos).GetAllSensorTagAndCertificates(customer.CustomerId);
            Assert.Equal(2, pairs.Count);
            // Each pair holds a sensor and the certificate its CertificateId points to.
            Assert.All(pairs, p => Assert.Equal(p.SensorTag.CertificateId, ((TrCertificate)p.SensorTagCertificate).TrCertificateId));
            // LcsSensorTagsCollection and GaSensorTagsCollection find nothing, because only T/R
            // sensors exist.
            Assert.Empty(new LcsSensorTagsCollection(repos).GetAllSensorTags(customer.CustomerId));
            Assert.Empty(new GaSensorTagsCollection(repos).GetAllSensorTags(customer.CustomerId));
        }

        [Fact]
        public void MoveSensor_UnlinksReportingTrModuleAndMovesTagToOtherCustomer()
        {
            var w = NewSensor("TR-1");
            // A module whose LastReportedSensorTagId is this sensor counts as its connected
            // logger.
            var module = db.TrMonitorModules.Add(new TrMonitorModule { LastReportedSensorTagId = w.MyTrSensorTag.TrSensorTagId });
            db.SaveChanges();
            Assert.True(w.DetailsForConnectedLogger(out int loggerId, out _));
            Assert.Equal(module.TrMonitorModuleId, loggerId);
            var other = NewCustomer(db, "Customer B");

            // Moving the sensor assigns the other customer and its default tag, and resets the
            // module's LastReportedSensorTagId to 0.
            w.MoveSensor(other);

            var moved = db.TrSensorTags.AsNoTracking().Single();
            Assert.Equal(other.CustomerId, moved.CustomerId);
            Assert.Equal(TagHelper.GetDefaultTag(other).TagId, moved.TagId);
            Assert.Equal(0, db.TrMonitorModules.AsNoTracking().Single().LastReportedSensorTagId);
        }
    }
}
