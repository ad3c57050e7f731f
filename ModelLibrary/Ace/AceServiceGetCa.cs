/*
 * Supplies the Casing sensor type to the shared export logic of AceServiceGetCommon: the sensor
 * tag for the header and the column list, from which the base keeps the selected columns and
 * formats each loggerline's values. No certificate is given, so the header holds only the sensor
 * tag's SerialNo, SensorTypeName and Comment.
 */
using System.Collections.Generic;
using ModelLibrary.Helpers;
using ModelLibrary.Interfaces;
using ModelLibrary.Models;
using ModelLibrary.SensorTagAndCertificate;

namespace ModelLibrary.Ace
{
    /// <summary>
    /// Export of Casing data.
    /// </summary>
    public class AceServiceGetCa : AceServiceGetCommon
    {
        private readonly CaAndCertificate caAndCertificate;

        public AceServiceGetCa(CaAndCertificate caAndCertificate, GetDataSourceAsString getDataSourceAsString, ParametersViewModel parametersViewModel)
            : base(getDataSourceAsString, parametersViewModel)
        {
            this.caAndCertificate = caAndCertificate;
        }

        public override string SensorTypeName => "Casing";

        protected override ISensorTag SensorTag => caAndCertificate.MyCaSensorTag;

        protected override ISensorTagCertificate Certificate => null;

        protected override List<Column> AllColumns()
        {
            // The order here is the file's column order. CasingOk is a Flag, written as 1, 0 or an
            // empty text; every other column is a Value in the round-trip format.
            return new List<Column>
            {
                Value("Edc", l => l.Edc),
                Value("Eoff", l => l.Eoff),
                Value("Uac", l => l.Uac),
                Value("EdcCaForeign", l => l.EdcCaForeign),
                Value("EoffCaForeign", l => l.EoffCaForeign),
                Value("UacCaForeign", l => l.UacCaForeign),
                Flag("CasingOk", l => l.CasingOk),
                Value("Temperature", l => l.Temperature),
                Value("Power", l => l.Power),
            };
        }
    }
}
