/*
 * Pairs a command string with a non-nullable update time; neither property carries a length limit
 * or validation attribute.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ModelLibrary.Interfaces;

namespace ModelLibrary.Models
{
    /// <summary>
    /// A row of dbo.LuaUpdates.
    /// </summary>
    public class LuaUpdate
    {
        public int LuaUpdateId { get; set; }
        public string LuaCmdString { get; set; }
        public DateTime TimeForUpdate { get; set; }
    }
}
