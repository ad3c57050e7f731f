/*
 * Checks how Repository stores uploads, changes their processing state and counts them while a
 * service built by RawDataServiceProgram.Create is running. Through IAsyncLifetime, xUnit runs
 * InitializeAsync before each test and DisposeAsync after it, each time on a new instance with its
 * own database file name. Tests in the Database collection run one after another rather than in
 * parallel, so they never share a running service or database.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using DatabaseLibrary.Repositories;
using Microsoft.AspNetCore.Builder;
using ModelLibrary.Models;
using Stubs.RawDataService;
using Xunit;

namespace ProjectLibraries.Tests.RawDataService
{
    /// <summary>
    /// Repository's upload jobs against the raw-data service stand-in (stubs/RawDataService) on localhost:5000,
    /// started in this process on a fresh stand-in database for each test and stopped after it.
    /// </summary>
    [Collection("Database")]
    public class RawDataServiceJobTests : IAsyncLifetime
    {
        /// <summary>
        /// A GUID in format N gives each test instance a distinct file name in the temp folder.
        /// </summary>
        private readonly string dbFile = Path.Combine(Path.GetTempPath(), "rawdata-" + Guid.NewGuid().ToString("N") + ".db");
        private WebApplication service;

        public async Task InitializeAsync()
        {
            // --db makes the service use the file chosen for this instance.
            service = RawDataServiceProgram.Create(new[] { "--db", dbFile });
            await service.StartAsync();
        }

        public async Task DisposeAsync()
        {
            await service.DisposeAsync();
            // The file is removed only after the service is disposed, including when a test has
            // already stopped the service.
            File.Delete(dbFile);
        }

        [Fact]
        public void AddRawDataUpload_StoresUploadAndReturnsId_MarkSetsBeingProcessed()
        {
            var repository = new Repository();
            int id = repository.AddRawDataUpload(new RawDataUpload
            {
                CustomerId = 7, FileType = FileTypes.MldFile, ContentConvertedToJsonString = "{\"a\":1}"
            }, false);

            RawDataUpload stored;
            using (var ctx = new EFDbContext())
                stored = ctx.RawDataUploads.Find(id);
            Assert.Equal("{\"a\":1}", stored.ContentConvertedToJsonString);
            // A newly added upload starts in the ToBeProcessed state.
            Assert.Equal(ProcessingState.ToBeProcessed, stored.MyProcessingState);

            repository.MarkRawDataUploadAsBeingProcessed(stored);

            using (var ctx = new EFDbContext())
            {
                // Marking changes the existing row in place: there is still one row, now in the
                // BeingProcessed state.
                Assert.Equal(1, ctx.RawDataUploads.Count());
                Assert.Equal(ProcessingState.BeingProcessed, ctx.RawDataUploads.Find(id).MyProcessingState);
            }
        }

        [Fact]
        public async Task Counts_AnswerTheMatchingUploads()
        {
            using (var ctx = new EFDbContext())
            {
                // All ten rows added here are ToBeProcessed. Values of FileType and
                // RawDataUpload.RawDataFileType are cast to FileTypes by their numeric value.
                foreach (FileTypes type in new[] { (FileTypes)FileType.Masterlink, (FileTypes)FileType.Masterlink,
                    FileTypes.VolFromCircDataLog, FileTypes.ManualData, FileTypes.MldFile,
                    (FileTypes)RawDataUpload.RawDataFileType.MldBinaryFile1, (FileTypes)RawDataUpload.RawDataFileType.VolLogBinaryFile8,
                    (FileTypes)RawDataUpload.RawDataFileType.VolLogBinaryFile9, (FileTypes)RawDataUpload.RawDataFileType.CsvFile,
                    (FileTypes)RawDataUpload.RawDataFileType.RecalcLogRows })
                    ctx.RawDataUploads.Add(new RawDataUpload { FileType = type, MyProcessingState = ProcessingState.ToBeProcessed });
                ctx.RawDataUploads.Add(new RawDataUpload { FileType = (FileTypes)FileType.Masterlink, MyProcessingState = ProcessingState.BeingProcessed });
                ctx.SaveChanges();
            }
            var repository = new Repository();

            // The BeingProcessed row is not counted, giving 10 of the 11 rows and 2 of the 3
            // Masterlink rows.
            Assert.Equal(10, await repository.GetNbOfUploadsNotProcessed());
            Assert.Equal(2, await repository.GetNbOfMasterlinkFiles());
            Assert.Equal(2, await repository.GetNbOfManualAceUploadsOrManualEntered());
            Assert.Equal(3, await repository.GetNbOfBinaryFiles());
            Assert.Equal(1, await repository.GetNbOfDelLoggerLines());
        }

        [Fact]
        public async Task Counts_WithServiceStopped_Throw()
        {
            // With the service stopped, the count calls throw HttpRequestException, so they depend
            // on reaching the service over HTTP.
            await service.StopAsync();
            var repository = new Repository();

            await Assert.ThrowsAsync<HttpRequestException>(() => repository.GetNbOfMasterlinkFiles());
            await Assert.ThrowsAsync<HttpRequestException>(() => repository.GetNbOfBinaryFiles());
        }
    }
}
