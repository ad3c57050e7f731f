/*
 * Returns a customer's default tag. When the default pipeline is missing, it creates the pipeline
 * and its tag. All reads and writes go through the shared Repository singleton, and the name
 * Helper.DeFaultPipelineTag identifies both the pipeline and the tag.
 */
using System.Linq;
using DatabaseLibrary.Repositories;
using ModelLibrary.Helpers;
using ModelLibrary.Models;

namespace DatabaseLibrary.Helpers
{
    public static class TagHelper 
    {
        public static Tag GetDefaultTag(int customerId)
        {
            Tag defaultTag = null;
            Pipeline pipeline = null;

            // 'Default' also defines a default pipeline
            pipeline = Repository.UniqueInstance.GetPipeline(null,customerId, Helper.DeFaultPipelineTag);
            // A new pipeline is read back after adding to obtain its database-assigned PipelineId,
            // which the new tag needs; that tag is then returned as created.
            if (pipeline == null)
            {
                pipeline = new Pipeline() { CustomerId = customerId, Name = Helper.DeFaultPipelineTag, MyCpId = 0, PipelineId = 0 };
                Repository.UniqueInstance.AddPipeline(pipeline);
                // To be able to get pipeline id
                pipeline = Repository.UniqueInstance.GetPipeline(null, customerId, Helper.DeFaultPipelineTag);
                defaultTag = new Tag() { Name = Helper.DeFaultPipelineTag, PipelineId = pipeline.PipelineId, TagId = 0 };
                Repository.UniqueInstance.AddTag(defaultTag);
            }
            // When the pipeline already exists, the tag is found by name; if the pipeline has no
            // such tag, null is returned and none is created.
            if (defaultTag == null)
            {
                pipeline = Repository.UniqueInstance.GetPipeline(null, customerId, Helper.DeFaultPipelineTag);
                defaultTag = Repository.UniqueInstance.GetAllTags(pipeline.PipelineId).Where(p => p.Name == Helper.DeFaultPipelineTag).FirstOrDefault();
            }
            return defaultTag;
        }

        public static Tag GetDefaultTag(Customer cust)
        {
            // A null customer returns null without touching the repository.
            if (cust != null)
            {
                return GetDefaultTag(cust.CustomerId);
            }
            return null;
        }
    }
}
