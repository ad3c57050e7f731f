/*
 * Stores a session log for one Masterlink as a byte array, together with a flag that tells a
 * reader whether those bytes are compressed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ModelLibrary.Interfaces;

namespace ModelLibrary.Models
{
    /// <summary>
    /// A row of dbo.MasterlinkSessionLogs.
    /// </summary>
    public class MasterlinkSessionLog
    {
        public int MasterlinkSessionLogId { get; set; }
        public bool SessionLogCompressed { get; set; }
        public byte[] SessionLogCompressedBytes { get; set; }
        public int MasterlinkId { get; set; }
    }
}
