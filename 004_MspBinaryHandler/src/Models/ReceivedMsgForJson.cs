/*
 * Holds one decoded message in a shape meant for JSON output: the decode flag, the header, and the
 * body as an untyped object. It also has one nullable slot per body struct type, so the concrete
 * body can be shown under its own typed property, plus a start index and count.
 */
using ModelLibrary.BinaryHandlerModels;

namespace MspBinaryHandler.Models
{
    public class ReceivedMsgForJson
    {
        public bool DecodingWasSuccesful { get; set; }
        public HmcHead MyHmcHead { get; set; }
        public object MyBodyStruct { get; set; }

        public HmcTrmInfo? MyHmcTrmInfo { get; set; }
        public HmcTrmPrime? MyHmcTrmPrime { get; set; }
        public HmcTrmPrimeInstant? MyHmcTrmPrimeInstant { get; set; }

        public HmcIclInfo? MyHmcIclInfo { get; set; }
        public HmcIclPrime? MyHmcIclPrime { get; set; }
        public HmcIclPrimeInstant? MyHmcIclPrimeInstant { get; set; }

        public HmcIclCInfo? MyHmcIclCInfo { get; set; }
        public HmcIclCPrime? MyHmcIclCPrime { get; set; }
        public HmcIclCPrimeInstant? MyHmcIclCPrimeInstant { get; set; }

        public HmcVl1Info? MyHmcVl1Info { get; set; }
        public HmcVl1Prime? MyHmcVl1Prime { get; set; }
        public HmcVl1PrimeInstant? MyHmcVl1PrimeInstant { get; set; }


        public int StartIndex { get; set; }
        public int Count { get; set; }

        public override string ToString()
        {
            // Prints the flag first, then the header and body text built by BinaryStructHelpers.
            // The typed slots, StartIndex and Count are not part of this text.
            return DecodingWasSuccesful.ToString() + ", " + BinaryStructHelpers.ObjectToStringStatic(MyHmcHead, MyBodyStruct, true);
        }
    }
}
