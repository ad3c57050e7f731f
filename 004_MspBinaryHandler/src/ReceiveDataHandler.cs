using DatabaseLibrary.ModelLibrary;
using DatabaseLibrary.ModelLibrary.Interfaces;
using ModelLibrary.BinaryHandlerModels;
using ModelLibrary.DataClasses;
using ModelLibrary.Helpers;
using ModelLibrary.Logging;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;

namespace MspBinaryHandler
{
    /// <summary>
    /// Collects the socket chunks of one incoming message. The first byte fixes whether it is
    /// binary or text, and the message ends when a chunk's last byte is 0x04.
    /// </summary>
    public class ReceiveDataHandler : IReceiveDataProvider, IReceiveDataConsumer
    {
        private static byte endOfMsg = 4;
#pragma warning disable 414
        private static byte endOfCmd = 192;
#pragma warning restore 414

        /// <summary>
        /// 0xC0 as the first byte marks a binary message. Any other first byte means text.
        /// </summary>
        private const byte startOFMsgIsBinary = 192;
        private const char endOFMsg = '\x04';

        IRepository repository;

        IBinaryHandlerInterface binaryHandlerInterface;

        private bool LastbyteReceived { get; set; }

        bool? _heavyTracesEnabled = null;
        /// <summary>
        /// Read once from config and then cached. Any value containing "true" in any case enables
        /// it. A missing setting disables it.
        /// </summary>
        bool HeavyTracesEnabled
        {
            get
            {
                if (!_heavyTracesEnabled.HasValue)
                {
                    string show = ConfigFileWrapper.ReadSetting("HeavyDataTrace");
                    if (show != null)
                    {
                        if (show.ToLower().Contains("true"))
                        {
                            _heavyTracesEnabled = true;
                        }
                        else
                        {
                            _heavyTracesEnabled = false;
                        }
                    }
                    else
                    {
                        _heavyTracesEnabled = false;
                    }
                }
                return _heavyTracesEnabled.Value;
            }
        }

        /// <summary>
        /// Received data buffer
        /// </summary>
        public List<byte> ReceivedBytes { get; private set; }

        /// <summary>
        /// All received messages ( several may be received simultaneous)
        /// </summary>
        public List<ReceivedMsg> ReceivedMessages { get; private set; }

        /// <summary>
        /// Buffer for string data received.
        /// Received bytes will be copied to the string buffer
        /// when whole message is received.
        /// </summary>
        private StringBuilder ReceivedMsgStrBuilder { get; set; }

        /// <summary>
        /// This is true if received data is completed and string(s) or msg(s) is produced.
        /// Fetch the data at once because this object doesn't contain the 'NewRecMsg' anylonger
        /// Just a copy of them.
        /// </summary>
        public bool ThisObjectContainsACompleteMsg { get; private set; }

        /// <summary>
        /// String message received split into a list of words.
        /// </summary>
        public List<string> SplitStr { get; private set; }

        /// <summary>
        /// Can be 'bytes' or 'string' depending on first byte received wheter it is start commando for a binary message or a string message that is received 
        /// </summary>
        public ReceivingTypeOfData ReceivedTypeOfData { get; private set; }

        /// <summary>
        /// Buffer for string data received.
        /// Received bytes will be copied to the string buffer
        /// when whole message is received.
        /// </summary>
        private string _ReceivedString = null;
        /// <summary>
        /// This getter has side effects. The first read of a text message moves the builder's
        /// content here and empties the builder, and later reads append anything added since. It
        /// returns null while no text has arrived.
        /// </summary>
        public string ReceivedString
        {
            get
            {
                if (_ReceivedString == null && ReceivedTypeOfData == ReceivingTypeOfData.AString && ReceivedMsgStrBuilder != null && ReceivedMsgStrBuilder.Length > 0)
                {
                    _ReceivedString = ReceivedMsgStrBuilder.ToString();
                    ReceivedMsgStrBuilder.Clear();
                }
                if (_ReceivedString != null && ReceivedMsgStrBuilder != null && ReceivedMsgStrBuilder.Length > 0)
                {
                    /* There are remaining data in .Net buffer ( that somehow didn't fit in buffer ) fetch them if they are "ready" */
                    _ReceivedString += ReceivedMsgStrBuilder.ToString();
                    ReceivedMsgStrBuilder.Clear();
                }
                return _ReceivedString;
            }
        }

        /// <summary>
        /// Following info will be included in all received messages just for saving them into the database.
        /// </summary>
        public ReceivedAdditionalInfo ReceivedAdditionalInfo { get; set; }

        /// <summary>
        /// Strips the trailing 0x04 terminator. Reading ReceivedString first makes sure the builder
        /// content has been moved into _ReceivedString.
        /// </summary>
        private void RemoveLastCharacterInReceivedString()
        {
            if (ReceivedString != null && ReceivedString.Length > 0)
            {
                _ReceivedString = _ReceivedString.Substring(0, (_ReceivedString.Length - 1));
            }
        }

        void MyDetectedErrorDelegate(int index, string message, ErrorCategory errorCategory)
        {
            LogSeverity severity = LogSeverity.Verbose;
            if (errorCategory == ErrorCategory.severe)
            {
                severity = LogSeverity.Critical;
            }
            MWebLogger.Log(
             repository,
             DateTime.UtcNow,
             severity,
             Helper.System,
             message);
        }


        /// <summary>
        /// Constructor.
        /// </summary>
        public ReceiveDataHandler(IRepository repository)
        {
            Helper.WriteDebugLine("SocketData Constructor Called");
            this.repository = repository;
            ThisObjectContainsACompleteMsg = false;
            LastbyteReceived = false;
            ReceivedMsgStrBuilder = new StringBuilder();
            ReceivedBytes = new List<byte>();

            ReceivedTypeOfData = ReceivingTypeOfData.NotDef;
            binaryHandlerInterface = new BinaryHandlerInterface(MyDetectedErrorDelegate);
            ReceivedMessages = null;

            SplitStr = null;

            _ReceivedString = null;
        }


        /// <summary>
        /// Copy constructor.
        /// </summary>
        public ReceiveDataHandler(IRepository repository, ReceiveDataHandler socketData)
        {
            Helper.WriteDebugLine("SocketData Copy Constructor Called");
            this.repository = repository;
            binaryHandlerInterface = new BinaryHandlerInterface(MyDetectedErrorDelegate);

            /* Copy all local variables */
            ThisObjectContainsACompleteMsg = socketData.ThisObjectContainsACompleteMsg;
            Helper.WriteDebugLine("SocketData Copy Constructor Called, ");
            LastbyteReceived = socketData.LastbyteReceived;
            Helper.WriteDebugLine("SocketData Copy Constructor Called, LastbyteReceived = " + LastbyteReceived.ToString());
            if (socketData.ReceivedBytes != null)
            {
                ReceivedBytes = socketData.ReceivedBytes.ToList();
            }
            ReceivedMsgStrBuilder = new StringBuilder(socketData.ReceivedMsgStrBuilder.ToString());
            ReceivedTypeOfData = socketData.ReceivedTypeOfData;
            ReceivedAdditionalInfo = socketData.ReceivedAdditionalInfo;
            _ReceivedString = socketData._ReceivedString;
            if (socketData.ReceivedMessages != null)
            {
                ReceivedMessages = socketData.ReceivedMessages.ToList();
            }
            if (socketData.SplitStr != null)
            {
                SplitStr = socketData.SplitStr.ToList();
            }
        }

        /// <summary>
        /// Set Stop command in socket data.
        /// 
        /// This function should only be used when forcing to stop normal worki90ng operation.
        /// </summary>
        public void Set_Stop_SocketData()
        {
            // Makes the object look like the text command "Stop" without touching the buffers or
            // the end flag.
            ReceivedTypeOfData = ReceivingTypeOfData.AString;
            _ReceivedString = "Stop";
        }

        /// <summary>
        /// IReceiveDataProvider implementation.
        /// </summary>
        public bool AddReceivedBytes(byte[] bytes, int numberOfDataReceived)
        {
            // Returns true only for the first chunk after construction or Clear, when the data
            // type is decided. Later chunks keep that type whatever their first byte. Only the
            // first numberOfDataReceived bytes are used.
            Helper.WriteDebugLine("AddReceivedBytes: ReceivedTypeOfData= {0}", ReceivedTypeOfData);

            bool NewreceivedType = false;
            if (bytes != null && bytes.Any() && numberOfDataReceived > 0)
            {
                if (ReceivedTypeOfData == ReceivingTypeOfData.NotDef)
                {/* Init the serivced type by checking the first byte */
                    NewreceivedType = true;
                    if (bytes[0] == startOFMsgIsBinary)
                    {
                        ReceivedTypeOfData = ReceivingTypeOfData.Bytes;
                    }
                    else
                    {
                        ReceivedTypeOfData = ReceivingTypeOfData.AString;
                    }
                    Helper.WriteDebugLine("AddReceivedBytes: ReceivedTypeOfData set to = {0}", ReceivedTypeOfData);
                }

                Helper.WriteDebugLine("ReceivedTypeOfData set to " + ReceivedTypeOfData.ToString());
                if (ReceivedTypeOfData == ReceivingTypeOfData.Bytes)
                {
                    // Throws if numberOfDataReceived exceeds bytes.Length.
                    var copyOfBytes = bytes.ToList().GetRange(0, numberOfDataReceived);
                    ReceivedBytes.AddRange(copyOfBytes);
                }
                else
                {
                    //got some text from client bytes to string
                    char[] chars = new char[numberOfDataReceived + 1];
                    int numberOfChars = System.Text.Encoding.UTF8.GetDecoder().GetChars(bytes, 0, numberOfDataReceived, chars, 0);
                    string myString = new string(chars, 0, numberOfChars);
                    Helper.WriteDebugLine("AddReceivedBytes: String cmd received: " + myString);
                    ReceivedMsgStrBuilder.Append(myString);
                }
            }

            // The end is detected only when this chunk's last byte is 0x04. A 0x04 earlier in the
            // chunk does not count, and a chunk not ending in it resets the flag.
            if (numberOfDataReceived > 0 && bytes[numberOfDataReceived - 1] == endOfMsg)
            {
                Helper.WriteDebugLine("AddReceivedBytes:  LastbyteReceived = true");
                LastbyteReceived = true;
            }
            else
            {
                LastbyteReceived = false;
                Helper.WriteDebugLine("AddReceivedBytes:  LastbyteReceived = false");
            }
            return NewreceivedType;
        }

        /// <summary>
        /// IReceiveDataProvider implementation.
        /// </summary>
        public bool HasEndOfMsgBeenReceived()
        {
            Helper.WriteDebugLine("AddReceivedBytes: HasEndOfMsgBeenReceived returns : " + LastbyteReceived.ToString());
            return LastbyteReceived;
        }

        /// <summary>
        /// IReceiveDataProvider implementation.
        /// </summary>
        public IReceiveDataConsumer ProvideReceivedMsgAsSocketData(int socketIndex, DetectedErrorDelegate detectedError, out long decodingTimeInMs, string masterlink)
        {

            IReceiveDataConsumer NewReceivedMsgsFormatted = null;
            decodingTimeInMs = -1;

            // Needs the end flag plus at least the terminator and one character, or at least 3
            // bytes. Otherwise this returns null and decodingTimeInMs stays -1.
            if (LastbyteReceived == true && ( //Did some data received??
                (ReceivedTypeOfData == ReceivingTypeOfData.AString && ReceivedString.Length > 1) ||
                (ReceivedTypeOfData == ReceivingTypeOfData.Bytes && ReceivedBytes.Count >= 3)
                ))
            {
                Stopwatch stopWatch = new Stopwatch();
                stopWatch.Start();
                if (ReceivedTypeOfData == ReceivingTypeOfData.Bytes)
                {
                    /* Remove endOfMsg char/byte */
                    ReceivedBytes.RemoveAt(ReceivedBytes.Count - 1);

                    /*  Received message includes variable parts .
                     *  Fetch them in special for all messages in the received messages which could be more than one protocol cmd message.
                     *  This is also used for later purpose when sending response.
                     */
                    ReceivedMessages = binaryHandlerInterface.DecodeReceivedBinMsg(ReceivedBytes, socketIndex, masterlink, detectedError);
                }
                else if (ReceivedTypeOfData == ReceivingTypeOfData.AString)
                {
                    //Remove End of text string char\u0004
                    RemoveLastCharacterInReceivedString();

                    /* Get a split the message so it can be used by state handler */
                    SplitStr = StateHelperClass.SplitMessageSpace(ReceivedString);

                }
                // Set before the copy below so the returned copy carries the flag. This object
                // keeps its data until Clear is called.
                ThisObjectContainsACompleteMsg = true;

                /*  The next incoming data shall be stored in new incying buffer.
    
                    All received msg is taken cared of at once even two msgs is received with is only for Binary motocol and not for string based.
                    It is not possible to receive both byte based and string based data at the same time inthis implementation.
                    
                */
                NewReceivedMsgsFormatted = new ReceiveDataHandler(this.repository, this);
                stopWatch.Stop();
                decodingTimeInMs = stopWatch.ElapsedMilliseconds;
            }
            /*  As new incoming data shall be stored in new incoming buffer
                this buffer can be returned some of elements 
                to be able to tell the calling thread that all data is compleed 
                what is expected data type */
            return NewReceivedMsgsFormatted;
        }

        /// <summary>
        /// Resetting to NotDef lets the next first byte decide the type again. Lists are cleared in
        /// place, which does not affect copies made by the copy constructor.
        /// </summary>
        public void Clear()
        {
            Helper.WriteDebugLine("\n\n\n\n\n*******   ****   ***  SocketData: Clear(), ReceivedTypeOfData = ReceivingTypeOfData.NotDef\n");
            ReceivedTypeOfData = ReceivingTypeOfData.NotDef;
            LastbyteReceived = false;
            if (ReceivedMsgStrBuilder != null)
            {
                ReceivedMsgStrBuilder.Clear();
            }
            if (ReceivedBytes != null)
            {
                ReceivedBytes.Clear();
            }
            _ReceivedString = null;
            if (SplitStr != null)
            {
                SplitStr.Clear();
            }
            SplitStr = null;
            if (ReceivedMessages != null)
            {
                ReceivedMessages.Clear();
            }
            ReceivedMessages = null;
        }

        /// <summary>
        /// Returns 0 while the type is NotDef.
        /// </summary>
        public int NbOfElements()
        {
            int nb = 0;
            if (ReceivedTypeOfData == ReceivingTypeOfData.Bytes)
            {
                nb = ReceivedBytes.Count;
            }
            else if (ReceivedTypeOfData == ReceivingTypeOfData.AString)
            {
                nb = ReceivedString.Length;
            }
            return nb;
        }

        /// <summary>
        /// Output is capped at NbOfElements. Bytes are shown as two-digit hex each followed by a
        /// comma, e.g. C0 04 gives "c0,04,".
        /// </summary>
        public string ReceivedDataAsString(int? maxNumberOFElements = null)
        {
            string ret = null;
            int NbOfBytes = maxNumberOFElements == null ? Int32.MaxValue : maxNumberOFElements.Value;
            if (NbOfBytes > NbOfElements()) { NbOfBytes = NbOfElements(); }
            if (ReceivedTypeOfData == ReceivingTypeOfData.Bytes)
            {
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < NbOfBytes; i++)
                {
                    sb.AppendFormat("{0:x2},", ReceivedBytes[i]);
                }
                ret = sb.ToString();
            }
            else if (ReceivedTypeOfData == ReceivingTypeOfData.AString)
            {
                ret = ReceivedString.Substring(0, NbOfBytes);
            }
            return ret;
        }

        public string GetDataAsStringForTracing()
        {
            StringBuilder bldr = new StringBuilder();
            bldr.AppendLine("***SocketData (Start): ");
            bldr.AppendLine("ReceivedTypeOfData: " + ReceivedTypeOfData.ToString());
            bldr.AppendLine("LastbyteReceived: '" + LastbyteReceived.ToString() + "'\n");
            if (ReceivedMsgStrBuilder != null)
            {
                bldr.Append("ReceivedMsgStrBuilder: '" + ReceivedMsgStrBuilder.ToString() + "'\n");
            }
            else
            {
                bldr.Append("ReceivedMsgStrBuilder: 'null'\n");
            }
            bldr.Append(GetReceivedBytesAsString());

            bldr.AppendLine(" ***SocketData (End) ");
            return bldr.ToString();
        }

        public string GetReceivedBytesAsString()
        {
            StringBuilder bldr = new StringBuilder();
            bldr.AppendLine("ReceivedBytes:");
            if (ReceivedBytes != null)
            {
                foreach (var x in ReceivedBytes)
                {
                    bldr.AppendFormat("{0:x2},", x);
                }
            }
            else
            {
                bldr.AppendLine("null");
            }
            return bldr.ToString();
        }

        /// <summary>
        /// Returns null for text data. A range outside ReceivedBytes throws.
        /// </summary>
        public string ReceivedBytesAsSerialized(int startIndex, int count)
        {
            string serialized = null;
            if (ReceivedTypeOfData == ReceivingTypeOfData.Bytes)
            {
                serialized = System.Convert.ToBase64String(ReceivedBytes.GetRange(startIndex, count).ToArray());
            }
            return serialized;
        }

        /// <summary>
        /// Check is there any data in string buffer that can be further producd before
        /// socket data shall be destroyed or used in order to be filled up with new data.
        /// </summary>
        public bool AreThereAnyDataForFurtherProducing()
        {
            if (ReceivedBytes != null) { if (ReceivedBytes.Count > 0) { Helper.WriteDebugLine("AreThereAnyDataForFurtherProducing() returns 'true' because 'ReceivedBytes.Count > 0'"); return true; } }
            if (ReceivedMsgStrBuilder != null) { if (ReceivedMsgStrBuilder.Length > 0) { Helper.WriteDebugLine("AreThereAnyDataForFurtherProducing() returns 'true' because 'ReceivedMsgStrBuilder.Count > 0'"); return true; } }
            return false;
        }

    }

    public class StateHelperClass
    {
        /// <summary>
        /// Splits a gived message into a list of substrings.
        /// 
        /// param message           message to be splited
        /// return list of the messages
        /// </summary>
        public static List<string> SplitMessageSpace(string message)
        {
            Char[] splitSigns = { ' ', '\n' };

            // devide the state message into strings
            return message.Split(splitSigns).ToList();
        }

        /// <summary>
        /// Splits a gived message into a list of substrings.
        /// 
        /// param message           message to be splited
        /// return list of the messages
        /// </summary>
        public static List<string> SplitMessageComma(string message)
        {
            Char[] splitSigns = { ',', '\n' };

            // devide the state message into strings
            return message.Split(splitSigns).ToList();
        }

        /// <summary>
        /// Splits a gived message into a list of substrings.
        /// 
        /// param message           message to be splited
        /// return list of the messages
        /// </summary>
        public static List<string> SplitMessageDot(string message)
        {
            Char[] splitSigns = { '.', '\n' };

            // devide the state message into strings
            return message.Split(splitSigns).ToList();
        }

        /// <summary>
        /// Format is yyMMddHHmmss with the year counted from 2000, e.g. 2023-05-07 14:03:09 gives
        /// "230507140309".
        /// </summary>
        public static string ConvertDateTimeToString(DateTime dt)
        {
            return (dt.Year - 2000).ToString("D2") + dt.Month.ToString("D2") + dt.Day.ToString("D2") + dt.Hour.ToString("D2") + dt.Minute.ToString("D2") + dt.Second.ToString("D2");
        }

        /// <summary>
        /// Inverse of ConvertDateTimeToString. A short string, a non-number or an invalid date
        /// returns 1970-01-01 instead of throwing.
        /// </summary>
        public static DateTime ConvertStringToDateTime(string date)
        {
            try
            {
                return new DateTime(Int32.Parse(date.Substring(0, 2)) + 2000, Int32.Parse(date.Substring(2, 2)), Int32.Parse(date.Substring(4, 2)), Int32.Parse(date.Substring(6, 2)), Int32.Parse(date.Substring(8, 2)), Int32.Parse(date.Substring(10, 2)));
            }
            catch { }

            return new DateTime(1970, 1, 1);
        }
    }//Class
}
