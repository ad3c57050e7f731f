/*
 * Extends the pipeline-tag row with a Cp id and text, plus optional pipe length and surface
 * values.
 */
using ModelLibrary.Models;
using System.ComponentModel.DataAnnotations;
using System.Web;

namespace DatabaseLibrary.DataClasses
{
    public class CpPipelineTagDataClass: PipelineTagDataClass
    {

        public int CpId { get; set; }

        public string Cp { get; set; }


        public double? PipLength { get; set; }
        public double? PipSurface { get; set; }

    }
}
