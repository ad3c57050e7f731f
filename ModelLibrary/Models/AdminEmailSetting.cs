/*
 * Holds two timestamps, both non-nullable, so a stored row always carries a value for the last
 * system error reading and the last status mail.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ModelLibrary.Interfaces;

namespace ModelLibrary.Models
{
    /// <summary>
    /// A row of dbo.AdminEmailSettings.
    /// </summary>
    public class AdminEmailSetting
    {
        public int AdminEmailSettingId { get; set; }
        public DateTime TimeForLastSystemErrorReading { get; set; }
        public DateTime LastSendingOfSkyStatusMail { get; set; }
    }
}
