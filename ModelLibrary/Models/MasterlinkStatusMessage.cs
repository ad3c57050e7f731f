/*
 * Describes one status message reported by a Masterlink: identifying strings, an optional message
 * number, status and save timestamp, and integer fields for code type, seriousness and web colour,
 * plus help and support text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ModelLibrary.Interfaces;

namespace ModelLibrary.Models
{
    /// <summary>
    /// A row of dbo.MasterlinkStatusMessages.
    /// </summary>
    public class MasterlinkStatusMessage
    {
        public int MasterlinkStatusMessageId { get; set; }
        public int MasterlinkId { get; set; }
        /// <summary>
        /// BomIdent is capped at 150 characters and the three other identity strings at 1028;
        /// HelpText and CommentForSupport are uncapped.
        /// </summary>
        [StringLength(150)]
        public string BomIdent { get; set; }
        [StringLength(1028)]
        public string SeriennummerIdent { get; set; }
        public int? Messagenumber { get; set; }
        [StringLength(1028)]
        public string MessageIdent { get; set; }
        public int? Status { get; set; }
        [StringLength(1028)]
        public string SaveIdent { get; set; }
        /// <summary>
        /// A nullable int, not a DateTime, so its unit is set by whoever writes it.
        /// </summary>
        public int? SaveTimestamp { get; set; }
        public int MyCodeType { get; set; }
        public int Seriousness { get; set; }
        public int ColorInWeb { get; set; }
        public string HelpText { get; set; }
        public string CommentForSupport { get; set; }
    }
}
