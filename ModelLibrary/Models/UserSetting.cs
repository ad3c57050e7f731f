/*
 * Holds an int key and the single flag DoNotUseDstInfo, which is false on a new instance until it
 * is set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ModelLibrary.Interfaces;

namespace ModelLibrary.Models
{
    /// <summary>
    /// A row of dbo.UserSettings.
    /// </summary>
    public class UserSetting
    {
        public int UserSettingId { get; set; }
        public bool DoNotUseDstInfo { get; set; }
    }
}
