using System;
using DatabaseLibrary.ModelLibrary;
using DatabaseLibrary.Repositories;
using ModelLibrary.DataClasses;
using ModelLibrary.Models;
using Xunit;

namespace ProjectLibraries.Tests.Database
{
    /// <summary>
    /// The stand-in database's own jobs (issue 9): the first commit's Repository, UnitOfWork and
    /// MWebLogger on a fresh SQLite file.
    /// </summary>
    [Collection("Database")]
    public class StandInJobTests
    {
        public StandInJobTests()
        {
            TestDatabase.Fresh();
        }

        [Fact]
        public void AddCustomer_ThenGetCustomerByName()
        {
            var repo = new Repository();

            Assert.Null(repo.AddCustomer(new Customer { Name = "Acme", City = "Oslo" }, out int id));

            Assert.True(id > 0);
            Customer back = repo.GetCustomer("Acme");
            Assert.Equal(id, back.CustomerId);
            Assert.Equal("Oslo", back.City);
        }

        [Fact]
        public void UnitOfWork_CreateSaveReadBackDelete_ThroughGenericRepository()
        {
            var position = new Position { Latitude = 59.5, Longitude = 10.25 };
            var uow = new UnitOfWork(new EFDbContext());
            uow.PositionRepository.Create(position);
            Assert.Null(uow.Save());
            Assert.True(position.PositionId > 0);

            uow = new UnitOfWork(new EFDbContext());
            Position back = uow.PositionRepository.GetById(position.PositionId);
            Assert.Equal(10.25, back.Longitude);
            uow.PositionRepository.Delete(back);
            Assert.Null(uow.Save());

            Assert.Null(new UnitOfWork(new EFDbContext()).PositionRepository.GetById(position.PositionId));
        }

        [Fact]
        public void MWebLoggerLog_WritesRowThatTheMWebLogQueriesReturn()
        {
            TestDatabase.StartLogger();
            var repo = new Repository();
            DateTime now = DateTime.UtcNow;

            int id = MWebLogger.Log(repo, now, LogSeverity.SystemError, "Acme", "Pump FAILED at km 12");

            Assert.True(id > 0);
            Assert.Equal("Acme", repo.GetMWebLog(id).LogDataCustomer);
            Assert.Equal(id, Assert.Single(repo.GetAllMWebLogDescending(false, now.AddMinutes(-1), now.AddMinutes(1), "pump failed")).MWebLogId);
            Assert.Empty(repo.GetAllMWebLogDescending(true, now.AddMinutes(-1), now.AddMinutes(1), "pump failed"));
            Assert.Single(repo.GetAllMWebLogSystemErrorsDescending(true, now.AddMinutes(-1), now.AddMinutes(1), "FAILED",
                true, false, false, false, false, false, false, false));
            Assert.Equal(1, repo.GetNumberOfSevereMweblogsTheLast(5));
        }
    }
}
