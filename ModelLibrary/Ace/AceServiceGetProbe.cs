/*
 * Supplies the ER probe sensor type to AceServiceGetCommon: the probe tag and probe certificate
 * fill the header, and the fifteen columns below fill each loggerline's row. The base reads the
 * certificate's properties by reflection in MetadataToken order, so its plain values appear
 * without being listed here.
 */
using System.Collections.Generic;
using ModelLibrary.Helpers;
using ModelLibrary.Interfaces;
using ModelLibrary.Models;
using ModelLibrary.SensorTagAndCertificate;

namespace ModelLibrary.Ace
{
    /// <summary>
    /// Export of ER probe data.
    /// </summary>
    public class AceServiceGetProbe : AceServiceGetCommon
    {
        private readonly ProbeAndCertificate probeAndCertificate;

        public AceServiceGetProbe(ProbeAndCertificate probeAndCertificate, GetDataSourceAsString getDataSourceAsString, ParametersViewModel parametersViewModel)
            : base(getDataSourceAsString, parametersViewModel)
        {
            this.probeAndCertificate = probeAndCertificate;
        }

        public override string SensorTypeName => "ER probe";

        /// <summary>
        /// MyProbe serves as the sensor tag, so its SerialNo, SensorTypeName and SensorTagComment
        /// head the file.
        /// </summary>
        protected override ISensorTag SensorTag => probeAndCertificate.MyProbe;

        protected override ISensorTagCertificate Certificate => probeAndCertificate.MyProbeCertificate;

        protected override List<Column> AllColumns()
        {
            // GetValues reads these columns in the same order as GetColumnNames, so each value
            // stays lined up with its name.
            return new List<Column>
            {
                Value("Thickness", l => l.Thickness),
                Value("Rs", l => l.Rs),
                Value("Rr", l => l.Rr),
                Value("Rc", l => l.Rc),
                Value("RSys", l => l.RSys),
                Value("Edc", l => l.Edc),
                Value("Eoff", l => l.Eoff),
                Value("Uac", l => l.Uac),
                Value("Iac", l => l.Iac),
                Value("Jac", l => l.Jac),
                Value("Idc", l => l.Idc),
                Value("Jdc", l => l.Jdc),
                Value("Temperature", l => l.Temperature),
                Value("TempCoupon", l => l.TempCoupon),
                Value("Power", l => l.Power),
            };
        }
    }
}
