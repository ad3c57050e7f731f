/*
 * Checks Repository's calls for one customer's pipelines, zones and tags, for moving probes
 * between tags, and for the rows kept for a probe: time plots with their key data views, data
 * logs, calculated data and log lines. The constructor runs TestDatabase.Fresh() and seeds a
 * single customer before each test, so every lookup below is scoped to that customer's id. The
 * Validate methods return an error string, or null when the object passes. The Add methods insert
 * when no id is set and update the row with the given id otherwise.
 */
using System;
using System.Linq;
using DatabaseLibrary.Helpers;
using DatabaseLibrary.Repositories;
using ModelLibrary.Helpers;
using ModelLibrary.Interfaces;
using ModelLibrary.Models;
using Xunit;

namespace ProjectLibraries.Tests.Database
{
    /// <summary>
    /// Pipelines, tags, zones and probes in tags, and a probe's time plots, data logs, calculated
    /// rows and log lines.
    /// </summary>
    [Collection("Database")]
    public class PipelineTagJobTests
    {
        private readonly Repository repo;
        private readonly Customer acme;

        public PipelineTagJobTests()
        {
            TestDatabase.Fresh();
            repo = new Repository();
            // Seeded after Fresh(); the tests use its CustomerId for every scoped call.
            acme = Seed.Customer("Acme");
        }

        [Fact]
        public void Pipeline_ValidateAddGetUpdateDelete()
        {
            int id = acme.CustomerId;
            // Each case breaks one rule and gets a message of its own; a pipeline with just a
            // customer and a name passes.
            Assert.Equal("Error: Customer information is mandatory", repo.ValidatePipeline(new Pipeline { Name = "P1" }));
            Assert.Equal("Error: Pipeline must have a name", repo.ValidatePipeline(new Pipeline { CustomerId = id, Name = "" }));
            // A 71-character name is rejected; only the start of the message is fixed.
            Assert.StartsWith("Error: The name is too long", repo.ValidatePipeline(new Pipeline { CustomerId = id, Name = new string('x', 71) }));
            // Setting MyCpId makes PipLength and surface required, and this pipeline has neither.
            Assert.Equal("Error: Pipeline Length and Surface are mandatory", repo.ValidatePipeline(new Pipeline { CustomerId = id, Name = "P1", MyCpId = 1 }));
            // Without MyCpId the same pipeline is valid, although no length is given.
            Assert.Null(repo.ValidatePipeline(new Pipeline { CustomerId = id, Name = "P1" }));

            // The insert returns null here, while the update further down returns the stored
            // pipeline.
            Assert.Null(repo.AddPipeline(new Pipeline { CustomerId = id, Name = "P1" }));

            // Once stored, the name clashes for any pipeline with no id.
            Assert.Equal("Error: Pipeline with that name is already defined", repo.ValidatePipeline(new Pipeline { CustomerId = id, Name = "P1" }));
            // The first argument is null here, while a later call passes a real EFDbContext.
            Pipeline stored = repo.GetPipeline(null, id, "P1");
            // Carrying the stored PipelineId, the same name counts as the pipeline itself and not
            // as a clash.
            Assert.Null(repo.ValidatePipeline(new Pipeline { PipelineId = stored.PipelineId, CustomerId = id, Name = "P1" }));
            // The value 12.5 is read back below through a separate context, which shows it was
            // saved.
            Assert.Equal(12.5, repo.AddPipeline(new Pipeline { PipelineId = stored.PipelineId, CustomerId = id, Name = "P1", PipLength = 12.5 }).PipLength);
            using (var ctx = new EFDbContext())
                Assert.Equal(12.5, repo.GetPipeline(ctx, stored.PipelineId).PipLength);
            Assert.Equal(new[] { "P1" }, repo.GetPipelineNames(id));
            repo.DelPipeline(stored);
            Assert.Empty(repo.GetAllPipelines(id));
        }

        [Fact]
        public void Zone_ValidateAddGetUpdate()
        {
            int id = acme.CustomerId;
            // A null zone is answered with an error string, not an exception.
            Assert.Equal("Error: Invalid zone", repo.ValidateZone(null));
            Assert.Equal("Error: Zone must have a name", repo.ValidateZone(new Zone { CustomerId = id }));
            Assert.Null(repo.ValidateZone(new Zone { CustomerId = id, Name = "Z1" }));

            // The insert returns the zone with its generated id.
            Assert.NotEqual(0, repo.AddZone(new Zone { CustomerId = id, Name = "Z1" }).ZoneId);

            // The name clash works as for pipelines: it applies to a zone with no id and not to
            // the zone itself.
            Assert.Equal("Error: Zone with that name is already defined", repo.ValidateZone(new Zone { CustomerId = id, Name = "Z1" }));
            Zone zone = repo.GetZone(null, id, "Z1");
            Assert.Null(repo.ValidateZone(new Zone { ZoneId = zone.ZoneId, CustomerId = id, Name = "Z1" }));
            // The update by ZoneId renames the zone to Z2. GetAllZones still holds one row, so
            // nothing was inserted.
            Assert.Equal("Z2", repo.AddZone(new Zone { ZoneId = zone.ZoneId, CustomerId = id, Name = "Z2" }).Name);
            Assert.Equal("Z2", repo.GetZone(null, zone.ZoneId).Name);
            Assert.Single(repo.GetAllZones(id));
        }

        [Fact]
        public void Tag_AddUpdateAndItsLookups()
        {
            int id = acme.CustomerId;
            Tag tag = Seed.Tag(id, "P1", "T1");
            // Both tags are named T1, under different pipelines, so a lookup has to match the
            // pipeline name as well.
            Seed.Tag(id, "P2", "T1");

            Assert.Equal(tag.TagId, repo.GetTag(id, "P1", "T1").TagId);
            using (var ctx = new EFDbContext())
                Assert.Equal(tag.TagId, repo.GetTag(ctx, id, "P1", "T1").TagId);
            // A tag name with no row gives null.
            Assert.Null(repo.GetTag(id, "P1", "T9"));
            // The update by TagId returns null on success and changes both the name and
            // ChainagePosition.
            Assert.Null(repo.AddTag(new Tag { TagId = tag.TagId, Name = "T1b", PipelineId = tag.PipelineId, ChainagePosition = 7 }));
            Assert.Equal(7, repo.GetTag(tag.TagId).ChainagePosition);
            Assert.Equal("T1b", Assert.Single(repo.GetAllTags(tag.PipelineId)).Name);
            // With a name filter, the renamed tag is still found once under its pipeline.
            Assert.Single(repo.GetAllTags(tag.PipelineId, "T1b"));
        }

        [Fact]
        public void ProbesMoveBetweenTheDefaultTagAndATag()
        {
            Tag notDef = TagHelper.GetDefaultTag(acme.CustomerId);
            Assert.Equal(Helper.DeFaultPipelineTag, notDef.Name);
            // The default tag is the same whether reached by CustomerId or by Customer.
            Assert.Equal(notDef.TagId, TagHelper.GetDefaultTag(acme).TagId);
            // The cast picks the Customer overload for the null argument.
            Assert.Null(TagHelper.GetDefaultTag((Customer)null));
            Tag tag = Seed.Tag(acme.CustomerId, "P1", "T1");
            Probe probe = Seed.Probe(acme.CustomerId, notDef.TagId, "A1");
            // Before the move, A1 is listed among the probes under the default tag.
            Assert.Equal("A1", Assert.Single(repo.GetAllProbesFromNotDefTag(acme)).SerialNo);

            repo.MoveProbeToTag(probe, tag);

            // The move changes the stored probe's TagId, which is read back by id.
            Assert.Equal(tag.TagId, repo.GetProbe(probe.ProbeId).TagId);
            Assert.Empty(repo.GetAllProbesFromNotDefTag(acme));
            // AddProbeToTag takes the tag first and the probe second, the reverse of
            // MoveProbeToTag. Here it puts the probe back under the default tag.
            repo.AddProbeToTag(notDef, probe);
            Assert.Equal(notDef.TagId, repo.GetProbe(probe.ProbeId).TagId);
        }

        [Fact]
        public void TimePlot_AddEditAndDeleteWithItsKeyDataView()
        {
            Probe probe = Seed.Probe(acme.CustomerId, Seed.Tag(acme.CustomerId, "P1", "T1").TagId, "A1");
            // The plot carries a new KeyDataView, which is stored together with it.
            var plot = new TimePlot { ProbeId = probe.ProbeId, Name = "plot", KeyDataView = new KeyDataView { VtrDcMax = "9" } };

            repo.AddTimePlot(plot);

            Assert.Equal("9", Assert.Single(repo.GetAllTimePlotsForProbe(probe)).KeyDataView.VtrDcMax);
            // After the add, plot.TimePlotId and plot.KeyDataViewId hold the stored keys. The
            // update reuses them and names the view only by KeyDataViewId.
            repo.AddTimePlot(new TimePlot { TimePlotId = plot.TimePlotId, ProbeId = probe.ProbeId, Name = "renamed", KeyDataViewId = plot.KeyDataViewId });
            Assert.Equal("renamed", repo.GetTimePlot(plot.TimePlotId).Name);
            repo.DelTimePlot(plot.TimePlotId);
            Assert.Empty(repo.GetAllTimePlotsForProbe(probe.ProbeId));
            // Deleting the plot also removed its KeyDataView, the only one stored.
            using (var ctx = new EFDbContext())
                Assert.Empty(ctx.KeyDataViews.ToList());
        }

        [Fact]
        public void ProbeDataLogAndCalculatedData_AddEditDelete()
        {
            // An empty ProbeDataLog is accepted; null means it was stored.
            Assert.Null(repo.AddProbeDataLog(new ProbeDataLog()));
            repo.DelProbeDataLog(Assert.Single(repo.GetAllProbeDataLogs()));
            Assert.Empty(repo.GetAllProbeDataLogs());

            // ProbeId 5 matches no seeded probe, yet the row is stored and updated.
            var calculated = new CalculatedDataForProbe { ProbeId = 5, Thickness = 1.5 };
            repo.AddCalculatedDataForProbe(calculated);
            // Passing the generated id turns this call into an update: the thickness read back is
            // 1.25, not 1.5.
            repo.AddCalculatedDataForProbe(new CalculatedDataForProbe { CalculatedDataForProbeId = calculated.CalculatedDataForProbeId, ProbeId = 5, Thickness = 1.25 });
            Assert.Equal(1.25, repo.GetCalculatedDataForProbe(calculated.CalculatedDataForProbeId).Thickness);
        }

        [Fact]
        public void ProbeLogLine_SameSecondReplaces_CountAndDelete()
        {
            Probe probe = Seed.Probe(acme.CustomerId, Seed.Tag(acme.CustomerId, "P1", "T1").TagId, "A1");
            // t is 12:00:00.400 UTC. The second line comes 300 ms later, at 12:00:00.700, within
            // the same second.
            var t = new DateTime(2024, 1, 1, 12, 0, 0, 400, DateTimeKind.Utc);

            Assert.Null(repo.AddProbeLogLine(new ProbeLogLine { ProbeId = probe.ProbeId, ReceivedTime = t, Edc = -900 }));
            // Null again, though a line for this probe and second already exists. The new line
            // takes its place, so Edc -850 is what is read back.
            Assert.Null(repo.AddProbeLogLine(new ProbeLogLine { ProbeId = probe.ProbeId, ReceivedTime = t.AddMilliseconds(300), Edc = -850 }));

            ProbeLogLine line = repo.GetProbeLogLine(probe.ProbeId, t.RoundMilisecondsBeforeStoringInDb());
            Assert.Equal(-850, line.Edc);
            Assert.Equal(line.Edc, repo.GetProbeLogLine(line.ProbeLogLineId).Edc);
            // A count of one, not two, confirms the replacement.
            Assert.Equal(1, repo.GetNumberOfProbeLogLinesLine(probe.ProbeId));
            repo.DelProbeLogLine(line);
            // The count also takes the Probe instead of its id.
            Assert.Equal(0, repo.GetNumberOfProbeLogLinesLine(probe));
            using (var ctx = new EFDbContext())
            {
                Probe stored = ctx.Probes.Find(probe.ProbeId);
                // With NbOfLinesForPeriod set to AlwaysUpdate, the count comes from the stored
                // NbOfLines, 42, even though no log line rows remain.
                stored.NbOfLines = 42;
                stored.NbOfLinesForPeriod = NbOfLoglinesForPeriod.AlwaysUpdate;
                ctx.SaveChanges();
            }
            Assert.Equal(42, repo.GetNumberOfProbeLogLinesLine(probe.ProbeId));
        }
    }
}
