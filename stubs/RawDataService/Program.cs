// Stand-in for the raw-data REST service of the system (another program, not here) that Repository calls at
// http://localhost:5000/api/v1/RawDataUpload/ (Repository.ProbeLogLinesAndStatistics.cs,
// Repository.UploadsPlotsAndEmails.cs and PutJson in Repository.AlarmsAndZones.cs).
// It stores uploads in, and counts them from, the RawDataUploads table of the SQLite stand-in database
// (stubs/Database), bound to 127.0.0.1:5000. Start: dotnet RawDataService.dll --db <database file>
using System;
using System.Data.Entity;
using System.Linq;
using DatabaseLibrary.Repositories;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;
using ModelLibrary.Models;
using Stubs.DatabaseStandIn;

namespace Stubs.RawDataService
{
    public static class RawDataServiceProgram
    {
        public const string Url = "http://127.0.0.1:5000";

        public static void Main(string[] args)
        {
            Create(args).Run();
        }

        /// <summary>
        /// The service on the database file given as "--db path" (made with its tables when new); not started yet.
        /// </summary>
        public static WebApplication Create(string[] args)
        {
            WebApplicationBuilder builder = WebApplication.CreateBuilder(args);
            string dbFile = builder.Configuration["db"];
            if (string.IsNullOrWhiteSpace(dbFile))
                throw new ArgumentException("Usage: RawDataService --db <database file>");
            builder.WebHost.UseUrls(Url);
            SqliteStandIn.Install(dbFile);
            using (EFDbContext ctx = new EFDbContext())
                SqliteStandIn.CreateSchemaIfNew(ctx);

            WebApplication app = builder.Build();
            RouteGroupBuilder api = app.MapGroup("/api/v1/RawDataUpload");
            api.MapPut("/AddRawDataUpload", (RawDataUpload upload) => AddRawDataUpload(upload));
            // An empty fileType (the callers interpolate null) means any type. File types come as numbers or,
            // from the Count2FileTypes callers, as FileTypes names.
            api.MapGet("/Count", (string fileType, ProcessingState processingState) =>
                string.IsNullOrEmpty(fileType) ? Count(processingState) : Count(processingState, Enum.Parse<FileTypes>(fileType)));
            api.MapGet("/Count2FileTypes", (FileTypes fileType1, FileTypes fileType2, ProcessingState processingState) =>
                Count(processingState, fileType1, fileType2));
            api.MapGet("/Count3FileTypes", (FileTypes fileType1, FileTypes fileType2, FileTypes fileType3, ProcessingState processingState) =>
                Count(processingState, fileType1, fileType2, fileType3));
            // Deleted logger lines are recalculated from uploads of the kind RecalcLogRows (the caller sends no
            // parameters), so the number is that of such uploads still waiting to be processed.
            api.MapGet("/GetNbOfDelLoggerLines", () =>
                Count(ProcessingState.ToBeProcessed, (FileTypes)(int)RawDataUpload.RawDataFileType.RecalcLogRows));
            return app;
        }

        /// <summary>
        /// Stores a new upload (id 0) or the changed state of a stored one (MarkRawDataUploadAsBeingProcessed sends
        /// it again with its id); answers its id. PutJson has already set MyStatisticId when createStatistic was set.
        /// </summary>
        private static int AddRawDataUpload(RawDataUpload upload)
        {
            using (EFDbContext ctx = new EFDbContext())
            {
                ctx.Entry(upload).State = upload.RawDataUploadId == 0 ? EntityState.Added : EntityState.Modified;
                ctx.SaveChanges();
                return upload.RawDataUploadId;
            }
        }

        /// <summary>Uploads in the state, of any of the file types (of any type when none is given).</summary>
        private static int Count(ProcessingState processingState, params FileTypes[] fileTypes)
        {
            using (EFDbContext ctx = new EFDbContext())
            {
                IQueryable<RawDataUpload> uploads = ctx.RawDataUploads.Where(u => u.MyProcessingState == processingState);
                // Enumerable.Contains named outright: C# 14 binds array.Contains to a span overload EF6 can't translate.
                if (fileTypes.Length > 0)
                    uploads = uploads.Where(u => Enumerable.Contains(fileTypes, u.FileType));
                return uploads.Count();
            }
        }
    }
}
