/*
 * Checks that the Ij and Re sensor tag wrappers remove what they own. The Ij test creates a tag
 * with one log line. It then passes a tag read through another, already disposed context to a
 * wrapper built on a third context, and expects both tag and line to be gone. The Re test deletes
 * one log line through the wrapper. It expects the broker notice to be filed under the Re tag's
 * own type and none under Ij.
 */
using System.Linq;
using DatabaseLibrary.Repositories;
using ModelLibrary.Interfaces;
using ModelLibrary.Models;
using ModelLibrary.Wrappers;
using ProjectLibraries.Tests.Database;
using Xunit;

namespace ProjectLibraries.Tests.SensorTags
{
    /// <summary>
    /// Deleting an Ij sensor tag and an Re logger line, on the stand-in database and the real broker.
    /// </summary>
    [Collection("Database")]
    public class IjAndReSensorTagJobTests
    {
        private readonly Repository repository = new Repository();
        private readonly Customer customer;

        public IjAndReSensorTagJobTests()
        {
            TestDatabase.Fresh();
            using (var db = new EFDbContext())
                customer = TrSensorTagJobTests.NewCustomer(db, "Customer A");
        }

        [Fact]
        public void DeleteSensorTag_RemovesIjTagAndItsLinesAlsoWhenTheTagWasLoadedElsewhere()
        {
            using (var db = new EFDbContext())
            {
                // The null cast picks the IjSensorTag constructor. IJ-1 is registered for the
                // customer without sensor data or certificate.
                var tag = (IjSensorTag)new IjSensorTagWrapper(db, repository, (IjSensorTag)null).FindOrAddSensor_And_UpdateCertificate(customer, "IJ-1", null, null);
                // Ij log lines point at their tag through ProbeId.
                db.IjLoglines.Add(new IjLogline { ProbeId = tag.IjSensorTagId, ReceivedTime = TrSensorTagJobTests.Now });
                db.SaveChanges();
            }
            IjSensorTag loadedElsewhere;
            using (var other = new EFDbContext())
                loadedElsewhere = other.IjSensorTags.Single();

            using (var db = new EFDbContext())
                new IjSensorTagWrapper(db, repository, loadedElsewhere).DeleteSensorTag();

            using (var readBack = new EFDbContext())
            {
                Assert.Empty(readBack.IjSensorTags);
                Assert.Empty(readBack.IjLoglines);
            }
        }

        [Fact]
        public void DeleteLoggerLine_RemovesReLineAndSendsNoticeWithTheTagsOwnType()
        {
            using (var db = new EFDbContext())
            {
                var w = new ReSensorTagWrapper(db, repository, (ReSensorTag)null);
                var tag = (ReSensorTag)w.FindOrAddSensor_And_UpdateCertificate(customer, "RE-1", null, null);
                var line = db.ReLoglines.Add(new ReLogline { ProbeId = tag.ReSensorTagId, ReceivedTime = TrSensorTagJobTests.Now });
                db.SaveChanges();
                // The notices are read once and dropped before the delete, so the checks below see
                // only notices read after it.
                TrSensorTagJobTests.TrRawDataNotices(tag.ReSensorTagId, tag.MySensorTagType);

                // The Re line is passed by its ProbeLogLineId.
                w.DeleteLoggerLine(new TrSensorTagJobTests.RabbitMqSettings(), line.ProbeLogLineId, customer.CustomerId, "user", null);

                Assert.Empty(TrSensorTagJobTests.TrRawDataNotices(tag.ReSensorTagId, SensorTagType.Ij));
                Assert.Single(TrSensorTagJobTests.TrRawDataNotices(tag.ReSensorTagId, tag.MySensorTagType));
            }
            using (var readBack = new EFDbContext())
                Assert.Empty(readBack.ReLoglines);
        }
    }
}
