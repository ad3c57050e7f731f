/*
 * Maps one recorded error: the client computer and connection it occurred on, when it happened and
 * its error code. Every column is non-nullable, so all of them are required.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ModelLibrary.Interfaces;

namespace ModelLibrary.Models
{
    /// <summary>
    /// A row of dbo.FailingMLStats.
    /// </summary>
    public class FailingMLStat
    {
        public int FailingMLStatId { get; set; }
        public int ClientComputerId { get; set; }
        public int ConnectionId { get; set; }
        public DateTime ErrorDateTime { get; set; }
        public int ErrorCode { get; set; }
    }
}
