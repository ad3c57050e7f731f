/*
 * Runs Repository's customer calls against the database: adding, renaming and looking up
 * customers, linking user ids, deleting a customer together with its units, storing positions,
 * counting units, and the factories RegisterDBaccess shares. Each test builds its rows through
 * Seed, the repository, unit-of-work classes or a raw EFDbContext. It then reads them back through
 * the repository or a context of its own. xUnit makes a new instance for every test, so the
 * constructor's TestDatabase.Fresh() runs before each one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DatabaseLibrary.ModelLibrary;
using DatabaseLibrary.Repositories;
using ModelLibrary.Models;
using Xunit;

namespace ProjectLibraries.Tests.Database
{
    /// <summary>
    /// Customers, their user links, positions and unit inventory, and the factories that
    /// RegisterDBaccess hands out.
    /// </summary>
    [Collection("Database")]
    public class CustomerJobTests
    {
        private readonly Repository repo;

        public CustomerJobTests()
        {
            // Runs before the Repository is built. Checks below such as
            // Assert.Single(repo.GetAllPositions()) and Assert.Empty over whole tables count every
            // row, so they rely on each test starting without rows left by another.
            TestDatabase.Fresh();
            repo = new Repository();
        }

        [Fact]
        public void AddCustomer_InsertsAndUpdates_RefusingAnotherCustomersName()
        {
            // Two customers are needed: one to update in place and one whose name the update then
            // tries to take.
            int acme = Seed.Customer("Acme").CustomerId;
            Seed.Customer("Beta");

            // A new customer, with CustomerId left at 0, that takes a name already in use is
            // refused with this exact message and not inserted.
            Assert.Equal("Not allowed to have two customers with same name", repo.AddCustomer(new Customer { Name = "Acme" }));
            // With CustomerId set, the call updates instead of inserting. It returns null on
            // success and reports the id through the out parameter. The unchanged name passes
            // because it belongs to that same customer.
            Assert.Null(repo.AddCustomer(new Customer { CustomerId = acme, Name = "Acme", City = "Bergen" }, out int updated));
            Assert.Equal(acme, updated);
            Assert.Equal("Bergen", repo.GetCustomer(acme).City);
            // Renaming the first customer to the second one's name is refused; only a non-null
            // result is checked, not its text.
            Assert.NotNull(repo.AddCustomer(new Customer { CustomerId = acme, Name = "Beta" }));
            // Each name appears once, so neither the refused insert nor the refused rename added
            // or changed a row.
            Assert.Equal(new[] { "Acme", "Beta" }, repo.GetAllCustomers().Select(c => c.Name));
        }

        [Fact]
        public void GetCustomer_ByIdNameAndLinkedUser_WithUserRefs()
        {
            Customer acme = Seed.Customer("Acme");
            Guid user = Guid.NewGuid();

            // Null means the link row was stored.
            Assert.Null(repo.AddCustomerUserRef(new CustomerUserRef { CustomerId = acme.CustomerId, UserId = user }));

            Assert.Equal("Acme", repo.GetCustomer(acme.CustomerId).Name);
            // A lookup by user id goes through the link row to the linked customer.
            Assert.Equal(acme.CustomerId, repo.GetCustomer(user).CustomerId);
            Assert.Null(repo.GetCustomer(Guid.NewGuid()));
            // An empty name finds no customer.
            Assert.Null(repo.GetCustomer(""));
            // GetAllCustomerUserRef is called with the Customer here and with its id after the
            // delete; both reach the same links.
            CustomerUserRef link = Assert.Single(repo.GetAllCustomerUserRef(acme));
            repo.DelCustomerUserRef(link);
            Assert.Empty(repo.GetAllCustomerUserRef(acme.CustomerId));
            Assert.Null(repo.GetCustomer(user));
        }

        [Fact]
        public void DelCustomer_RemovesTheCustomersProbesMLinksModemsAndSensorTags()
        {
            Customer gone = Seed.Customer("Gone");
            int id = gone.CustomerId;
            // A second customer with an Ellanex of its own shows that the delete reaches only the
            // rows of the customer passed in.
            int other = Seed.Customer("Stays").CustomerId;
            Tag tag = Seed.Tag(id, "P1", "T1");
            Probe probe = Seed.Probe(id, tag.TagId, "A1");
            // From here to the FtpService, the customer gets one row of each kind DelCustomer must
            // clear: a probe log line, an MLink with an email, an Ellanex, a voltage sensor tag, a
            // Masterlink with its position, an LcsSensorTag and an FtpService.
            repo.AddProbeLogLine(new ProbeLogLine { ProbeId = probe.ProbeId, ReceivedTime = DateTime.UtcNow });
            repo.AddMLink(new MLink { CustomerId = id, Emei = "123456789012345" });
            repo.SaveEmailForMLink(new MLinkEmail { Received = 1 }, repo.GetMLink("123456789012345"));
            var ellanexs = new UnitOfWorkEllanex(new EFDbContext());
            ellanexs.CreateOrUpdate(new Ellanex { CustomerId = id, MobileID = "111112222233333", DeepSleepPeriodForOK = 6, DeepSleepPeriodForFailure = 6 });
            ellanexs.CreateOrUpdate(new Ellanex { CustomerId = other, MobileID = "999998888877777", DeepSleepPeriodForOK = 6, DeepSleepPeriodForFailure = 6 });
            // Save returns null on success; both Ellanex rows go in with this one save.
            Assert.Null(ellanexs.Save());
            new UnitOfWorkVoltLogline(new EFDbContext()).CreateVoltageSensorTag(id, null, tag, "V1", "volt");
            using (var ctx = new EFDbContext())
            {
                // The position is created through the repository and handed to the Masterlink, so
                // the Positions check below shows it leaves with the Masterlink.
                ctx.Masterlinks.Add(new Masterlink { CustomerId = id, MobileID = "ML-1", PositionId = repo.AddPosition(new Position()).PositionId });
                ctx.LcsSensorTags.Add(new LcsSensorTag { CustomerId = id, SerialNo = "L1" });
                ctx.SaveChanges();
            }
            repo.AddFtpService(new FtpService { CustomerId = id });

            // The first argument is passed as null, and the customer is given as an entity, not an
            // id.
            repo.DelCustomer(null, gone);

            using (var ctx = new EFDbContext())
            {
                Assert.Null(ctx.Custumers.Find(id));
                Assert.Empty(ctx.Probes.ToList());
                Assert.Empty(ctx.ProbeCertificates.ToList());
                Assert.Empty(ctx.ProbeLogLines.ToList());
                Assert.Empty(ctx.MLinks.ToList());
                Assert.Empty(ctx.MLinkEmails.ToList());
                // Only the deleted customer's Ellanex goes; the other customer's row is the single
                // one left.
                Assert.Equal(other, Assert.Single(ctx.Ellanexs.ToList()).CustomerId);
                Assert.Empty(ctx.Masterlinks.ToList());
                // The Masterlink's position was the only one created, so an empty table shows that
                // the delete also removes that position.
                Assert.Empty(ctx.Positions.ToList());
                Assert.Empty(ctx.VoltageSensorTags.ToList());
                Assert.Empty(ctx.LcsSensorTags.ToList());
                Assert.Empty(ctx.FtpServices.ToList());
                Assert.NotNull(ctx.Custumers.Find(other));
                // A failing lookup, here a bad include path, is not taken for "no rows".
                Assert.ThrowsAny<Exception>(() => new GenericRepository<Customer>(ctx).GetAll(null, null, "NoSuchNavigation"));
            }
        }

        [Fact]
        public void Positions_AddUpdateDelete_AndThoseOfModems()
        {
            // Inserting with PositionId 0 returns the stored entity with its new id.
            Position first = repo.AddPosition(new Position { Latitude = 1, Longitude = 2 });
            Position second = repo.AddPosition(new Position { Latitude = 3, Longitude = 4 });

            // A known PositionId turns the call into an update, which returns the position with
            // Latitude 5.
            Assert.Equal(5, repo.AddPosition(new Position { PositionId = first.PositionId, Latitude = 5, Longitude = 6 }).Latitude);
            // An id with no row is neither inserted nor updated; the call returns null.
            Assert.Null(repo.AddPosition(new Position { PositionId = 999 }));
            // The Ellanex without a PositionId adds nothing, so only the second position comes
            // back.
            Assert.Equal(3, Assert.Single(repo.GetAllPositionsForEllanexs(new List<Ellanex> { new Ellanex { PositionId = second.PositionId }, new Ellanex() })).Latitude);
            Assert.Equal(5, Assert.Single(repo.GetAllPositionsForMasterlinks(new List<Masterlink> { new Masterlink { PositionId = first.PositionId } })).Latitude);
            // A null list gives null, not an empty list.
            Assert.Null(repo.GetAllPositionsForMasterlinks(null));
            repo.DelPosition(first.PositionId);
            // Deleting an id that has no row is accepted and changes nothing.
            repo.DelPosition(999);
            Assert.Equal(second.PositionId, Assert.Single(repo.GetAllPositions()).PositionId);
        }

        [Fact]
        public void UnitInfoAndKeyData_CountTheCustomersUnits()
        {
            Customer acme = Seed.Customer("Acme");
            int id = acme.CustomerId;
            // The seeds give this customer 2 probes, 1 MLink, 1 Ellanex, 1 Masterlink and no
            // voltage sensor tag, the counts checked in order below.
            Tag tag = Seed.Tag(id, "P1", "T1");
            Seed.Probe(id, tag.TagId, "A1");
            Seed.Probe(id, tag.TagId, "A2");
            repo.AddMLink(new MLink { CustomerId = id, Emei = "123456789012345", SimServiceNumber = "12345678" });
            var ellanexs = new UnitOfWorkEllanex(new EFDbContext());
            ellanexs.CreateOrUpdate(new Ellanex { CustomerId = id, MobileID = "111112222233333", UsedWithSatComm = true });
            ellanexs.Save();
            using (var ctx = new EFDbContext())
            {
                ctx.Masterlinks.Add(new Masterlink { CustomerId = id, MobileID = "ML-1" });
                ctx.SaveChanges();
            }

            Assert.Equal("12345678", Assert.Single(repo.GetUnitInfoForMLink(id)).SimServiceNumber);
            // For a Masterlink, the unit info Name is its MobileID.
            Assert.Equal("ML-1", Assert.Single(repo.GetUnitInfoForMasterlink(id)).Name);
            // UsedWithSatComm on the Ellanex comes out as IsUsedForSatelliteCon in the unit info.
            Assert.True(Assert.Single(repo.GetUnitInfoForEllanex(id)).IsUsedForSatelliteCon);
            repo.GetCustomerKeyData(acme, out int probes, out int ellanexCount, out int mlinks, out int masterlinks, out int voltageTags);
            // The out values come in this order: probes, Ellanexs, MLinks, Masterlinks, voltage
            // tags.
            Assert.Equal(new[] { 2, 1, 1, 1, 0 }, new[] { probes, ellanexCount, mlinks, masterlinks, voltageTags });
            // A null customer gives -1 as the probe count instead of throwing.
            repo.GetCustomerKeyData(null, out probes, out _, out _, out _, out _);
            Assert.Equal(-1, probes);
        }

        [Fact]
        public void RegisterDBaccess_HandsOutWorkingFactories()
        {
            // The factories are registered on one instance and read from another, so what
            // DBAccessRegister keeps is shared between RegisterDBaccess instances.
            new RegisterDBaccess().DBAccessRegister(() => new Repository(), () => new UnitOfWork(new EFDbContext()), () => new EFDbContext());
            var access = new RegisterDBaccess();

            var uow = access.GiveMeUnitOfWork();
            var acme = new Customer { Name = "Acme" };
            uow.CustomerRepository.Create(acme);
            // Null means success. Once saved, acme.CustomerId is enough for GetById to find the
            // row again below, so the save writes the new key back onto the object.
            Assert.Null(uow.Save());
            using (var ctx = access.GiveMeEFDbContext())
                Assert.Equal("Acme", ctx.Custumers.Single().Name);
            Assert.NotNull(access.GiveMeRepository().GetCustomer("Acme"));

            // A fresh unit of work from the factory reads the customer and deletes it.
            uow = access.GiveMeUnitOfWork();
            uow.CustomerRepository.Delete(uow.CustomerRepository.GetById(acme.CustomerId));
            Assert.Null(uow.Save());
            // The check uses a context built directly, not one from the factory, to show the
            // delete reached the database.
            using (var ctx = new EFDbContext())
                Assert.Empty(ctx.Custumers);
        }
    }
}
