/*
 * Declares only its integer key, so an instance carries its row identity and nothing else.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ModelLibrary.Interfaces;

namespace ModelLibrary.Models
{
    /// <summary>
    /// A row of dbo.MasterlinkFtpSrvs.
    /// </summary>
    public class MasterlinkFtpSrv
    {
        public int MasterlinkFtpSrvId { get; set; }
    }
}
