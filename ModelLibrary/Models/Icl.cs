using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ModelLibrary.Interfaces;

namespace ModelLibrary.Models
{
    /// <summary>
    /// A row of dbo.Icls.
    /// </summary>
    public class Icl : ILoggerModule
    {
        public int IclId { get; set; }
        [StringLength(512)]
        public string TestCmdToICLConToMasterlink { get; set; }
        public DateTime? TestCmdDefined { get; set; }
        public DateTime? TestCmdSent { get; set; }
        [StringLength(512)]
        public string PreviousTestSentToICLConToMasterlink { get; set; }
        [StringLength(2048)]
        public string ResponseFromMasterlinkToTempCommand { get; set; }
        public int CustomerId { get; set; }
        public string Probe1SN { get; set; }
        public string Probe2SN { get; set; }
        public string LoggerSN { get; set; }
        public int ServiceId { get; set; }
        public int ModemId { get; set; }
        public string MobileID { get; set; }
        public ModemType MyModemType { get; set; }

        public Icl()
        {
        }

        /// <summary>
        /// An ICL record for a modem: serviceId is the ICL service number, modemId the key of the
        /// Ellanex or masterlink it belongs to.
        /// </summary>
        public Icl(int serviceId, int modemId, string mobileId, int customerId, ModemType modemType)
        {
            ServiceId = serviceId;
            ModemId = modemId;
            MobileID = mobileId;
            CustomerId = customerId;
            MyModemType = modemType;
        }

        /// <summary>
        /// Another name for LoggerSN.
        /// </summary>
        [NotMapped]
        public string LoggerSn { get { return LoggerSN; } }
    }
}
