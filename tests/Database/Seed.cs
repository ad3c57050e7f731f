using System;
using DatabaseLibrary.Repositories;
using ModelLibrary.Models;
using Xunit;

namespace ProjectLibraries.Tests.Database
{
    /// <summary>Rows the tests start from, stored through the project's own Repository where it has a way.</summary>
    internal static class Seed
    {
        public static Customer Customer(string name)
        {
            var repo = new Repository();
            Assert.Null(repo.AddCustomer(new Customer { Name = name }, out int id));
            return repo.GetCustomer(id);
        }

        /// <summary>A tag in the customer's pipeline of that name (the pipeline is made when missing).</summary>
        public static Tag Tag(int customerId, string pipeline, string tag)
        {
            var repo = new Repository();
            if (repo.GetPipeline(null, customerId, pipeline) == null)
                repo.AddPipeline(new Pipeline { CustomerId = customerId, Name = pipeline });
            int pipelineId = repo.GetPipeline(null, customerId, pipeline).PipelineId;
            repo.AddTag(new Tag { Name = tag, PipelineId = pipelineId });
            return repo.GetTag(tag, pipelineId);
        }

        /// <summary>A probe in the tag with its certificate (the repository has no public probe insert).</summary>
        public static Probe Probe(int customerId, int tagId, string serialNo)
        {
            using (var ctx = new EFDbContext())
            {
                var probe = new Probe { SerialNo = serialNo, CustomerId = customerId, TagId = tagId };
                ctx.Probes.Add(probe);
                ctx.SaveChanges();
                var certificate = new ProbeCertificate { MyProbeId = probe.ProbeId, ProbeType = "ER", DateForCreation = DateTime.UtcNow };
                ctx.ProbeCertificates.Add(certificate);
                ctx.SaveChanges();
                probe.ProbeCertificateId = certificate.ProbeCertificateId;
                ctx.SaveChanges();
                return probe;
            }
        }
    }
}
