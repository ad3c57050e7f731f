using DatabaseLibrary.ModelLibrary.Interfaces;
using ModelLibrary.Helpers;
using ModelLibrary.Models;

namespace DatabaseLibrary.ModelLibrary.Wrappers
{
    /// <summary>
    /// Tag operations shared by the sensor tag wrappers.
    /// </summary>
    public class TagWrapper
    {
        /// <summary>
        /// Returns the id of the customer's not-defined tag: the tag named like the default
        /// pipeline inside that pipeline, where new and moved sensors are placed until a user
        /// gives them a real position. The pipeline and the tag are created when missing.
        /// </summary>
        public static int GiveMeNotdefTagIdAndCreateIfNotDef(IRepository repository, Customer myCustomer)
        {
            Pipeline pipeline = repository.GetPipeline(null, myCustomer.CustomerId, Helper.DeFaultPipelineTag);
            if (pipeline == null)
            {
                repository.AddPipeline(new Pipeline() { CustomerId = myCustomer.CustomerId, Name = Helper.DeFaultPipelineTag, MyCpId = 0, PipelineId = 0 });
                // AddPipeline does not hand back the new row, so it is read again for its id.
                pipeline = repository.GetPipeline(null, myCustomer.CustomerId, Helper.DeFaultPipelineTag);
            }

            Tag tag = repository.GetTag(Helper.DeFaultPipelineTag, pipeline.PipelineId);
            if (tag == null)
            {
                repository.AddTag(new Tag() { Name = Helper.DeFaultPipelineTag, PipelineId = pipeline.PipelineId, TagId = 0 });
                tag = repository.GetTag(Helper.DeFaultPipelineTag, pipeline.PipelineId);
            }

            return tag.TagId;
        }
    }
}
