/*
 * Supplies the Transmitter check sensor type to AceServiceGetCommon, giving the sensor tag for the
 * header and seven measured columns. Certificate is null, so GetHeaderFields adds no certificate
 * entries.
 */
using System.Collections.Generic;
using ModelLibrary.Helpers;
using ModelLibrary.Interfaces;
using ModelLibrary.Models;
using ModelLibrary.SensorTagAndCertificate;

namespace ModelLibrary.Ace
{
    /// <summary>
    /// Export of Transmitter check data.
    /// </summary>
    public class AceServiceGetTc : AceServiceGetCommon
    {
        private readonly TcAndCertificate tcAndCertificate;

        public AceServiceGetTc(TcAndCertificate tcAndCertificate, GetDataSourceAsString getDataSourceAsString, ParametersViewModel parametersViewModel)
            : base(getDataSourceAsString, parametersViewModel)
        {
            this.tcAndCertificate = tcAndCertificate;
        }

        /// <summary>
        /// This is the sensor type name written in the export file.
        /// </summary>
        public override string SensorTypeName => "Transmitter check";

        protected override ISensorTag SensorTag => tcAndCertificate.MyTcSensorTag;

        protected override ISensorTagCertificate Certificate => null;

        protected override List<Column> AllColumns()
        {
            // A column the user deselects is dropped from both the names and every row, because
            // both come from the same cached list.
            return new List<Column>
            {
                Value("Edc", l => l.Edc),
                Value("Eoff", l => l.Eoff),
                Value("Uac", l => l.Uac),
                Value("Iac", l => l.Iac),
                Value("Idc", l => l.Idc),
                Value("Temperature", l => l.Temperature),
                Value("Power", l => l.Power),
            };
        }
    }
}
