/*
 * Holds an optional position fix and the time it was taken.
 */
using System;

namespace MspBinaryHandler
{
    public class ReceivedAdditionalInfo
    {
        public double? Latitude { get; set; }
        public double? Longitude { get; set; }

        public DateTime? TimeStampForPosition { get; set; }
    }
}
