/*
 * Flat data object for IPipelineTagDataClass that joins a pipeline, tag, zone and sensor. It holds
 * their ids and names, a chainage position, coordinates, a comment, the sensor type and a
 * ShowUntag flag. The Display attributes give the comment and coordinates their shown labels.
 */
using ModelLibrary.Interfaces;
using ModelLibrary.Models;
using System.ComponentModel.DataAnnotations;
using System.Web;

namespace DatabaseLibrary.DataClasses
{
    public class PipelineTagDataClass : IPipelineTagDataClass
    {
        public int PipelineTagId { get; set; }
        public int PipelineId { get; set; }
        public int TagId { get; set; }

        public int SensorId { get; set; }
        public int ZoneId { get; set; }

        public string PipeLine { get; set; }
        public string Tag { get; set; }
        public string Zone { get; set; }
        public double? ChainagePosition { get; set; }

        public string SensorSN { get; set; }

        [Display(Name = "Comment")]
        public string SensorTagComment { get; set; }


        [Display(Name = "Latitude")]
        public double? Latitude1 { get; set; }

        [Display(Name = "Longitude")]
        public double? Longitude1 { get; set; }
        public bool ShowUntag { get; set; }

        public string SensortypeAsString { get; set; }

        /// <summary>
        /// Holds the sensor type as an object, next to its string form in SensortypeAsString.
        /// </summary>
        public Sensortype MySensortype { get; set; }
    }
}
