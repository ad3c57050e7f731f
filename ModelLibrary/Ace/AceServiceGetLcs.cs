/*
 * Supplies the LCS sensor type to AceServiceGetCommon: the sensor tag and certificate go into the
 * header, and the thirteen columns below go into each row. The base filters the columns by the
 * user's selection on first use and caches the result, so this instance does not see later changes
 * to the selection.
 */
using System.Collections.Generic;
using ModelLibrary.Helpers;
using ModelLibrary.Interfaces;
using ModelLibrary.Models;
using ModelLibrary.SensorTagAndCertificate;

namespace ModelLibrary.Ace
{
    /// <summary>
    /// Export of LCS data.
    /// </summary>
    public class AceServiceGetLcs : AceServiceGetCommon
    {
        private readonly LcsAndCertificate lcsAndCertificate;

        public AceServiceGetLcs(LcsAndCertificate lcsAndCertificate, GetDataSourceAsString getDataSourceAsString, ParametersViewModel parametersViewModel)
            : base(getDataSourceAsString, parametersViewModel)
        {
            this.lcsAndCertificate = lcsAndCertificate;
        }

        public override string SensorTypeName => "LCS";

        protected override ISensorTag SensorTag => lcsAndCertificate.MyLcsSensorTag;

        protected override ISensorTagCertificate Certificate => lcsAndCertificate.MyLcsCertificate;

        protected override List<Column> AllColumns()
        {
            // Each Value writes its reading in the round-trip format with the invariant culture.
            // For example, 0.1 stays 0.1 with a decimal point whatever the locale, and null
            // becomes an empty text.
            return new List<Column>
            {
                Value("ILcs", l => l.ILcs),
                Value("ILcsAc", l => l.ILcsAc),
                Value("ULcsDc", l => l.ULcsDc),
                Value("ULcsAc", l => l.ULcsAc),
                Value("IonLcs", l => l.IonLcs),
                Value("IoffLcs", l => l.IoffLcs),
                Value("VonLcs", l => l.VonLcs),
                Value("VoffLcs", l => l.VoffLcs),
                Value("Edc", l => l.Edc),
                Value("Eoff", l => l.Eoff),
                Value("Temperature", l => l.Temperature),
                Value("TempCoupon", l => l.TempCoupon),
                Value("Power", l => l.Power),
            };
        }
    }
}
