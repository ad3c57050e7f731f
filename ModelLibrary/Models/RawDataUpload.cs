using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ModelLibrary.Interfaces;

namespace ModelLibrary.Models
{
    /// <summary>
    /// A row of dbo.RawDataUploads.
    /// </summary>
    public class RawDataUpload
    {
        public int RawDataUploadId { get; set; }
        public string ContentConvertedToJsonString { get; set; }
        public bool JsonStringCompressed { get; set; }
        public byte[] JsonCompressedBytes { get; set; }
        public int JsonOrContentStringStatus { get; set; }
        public SensorTagType? MySensorTagType { get; set; }
        public ProcessingState MyProcessingState { get; set; }
        public int CustomerId { get; set; }
        public FileTypes FileType { get; set; }
        public int MyStatisticId { get; set; }

        /// <summary>
        /// Upload kinds counted through the raw-data REST routes. The numbers continue those of
        /// FileTypes and FileType, since all of them are compared with the FileType column.
        /// </summary>
        public enum RawDataFileType
        {
            PrbCalFile = 40,
            RecalcLogRows = 41,
            Base64EncodedFile = 42,
            VolDataEntryFromMail = 43,
            MldAndMldFileType1 = 44,
            MldBinaryFile1 = 45,
            VolLogBinaryFile8 = 46,
            VolLogBinaryFile9 = 47,
            CsvFile = 48,
        }

        /// <summary>
        /// Processing states sent to the raw-data count routes. They share the numbering of
        /// ProcessingState, which MyProcessingState stores: NotProcessed is ProcessingState.ToBeProcessed.
        /// </summary>
        public enum RawDataProcessingState
        {
            NotProcessed = 0,
            Processed = 2,
            CannotBeProcessed = 3,
        }
    }
}
