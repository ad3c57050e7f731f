/*
 * Holds one firmware packet as a string, with a CRC string capped at 128 characters, an optional
 * upload time and an integer packet type.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ModelLibrary.Interfaces;

namespace ModelLibrary.Models
{
    /// <summary>
    /// A row of dbo.PacketsForFwUpdates.
    /// </summary>
    public class PacketsForFwUpdate
    {
        public int PacketsForFwUpdateId { get; set; }
        public string DataPacket { get; set; }
        [StringLength(128)]
        public string Crc { get; set; }
        public DateTime? TimeForUpload { get; set; }
        public int FwPacketType { get; set; }
    }
}
