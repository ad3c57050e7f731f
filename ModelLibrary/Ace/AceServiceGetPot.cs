/*
 * Supplies the Potential sensor type to AceServiceGetCommon. It has no combined
 * tag-and-certificate object: the voltage sensor tag itself is the source of the header, and no
 * certificate fields are written.
 */
using System.Collections.Generic;
using ModelLibrary.Helpers;
using ModelLibrary.Interfaces;
using ModelLibrary.Models;
using ModelLibrary.SensorTagAndCertificate;

namespace ModelLibrary.Ace
{
    /// <summary>
    /// Export of Potential data.
    /// </summary>
    public class AceServiceGetPot : AceServiceGetCommon
    {
        private readonly VoltageSensorTag voltageSensorTag;

        public AceServiceGetPot(VoltageSensorTag voltageSensorTag, GetDataSourceAsString getDataSourceAsString, ParametersViewModel parametersViewModel)
            : base(getDataSourceAsString, parametersViewModel)
        {
            this.voltageSensorTag = voltageSensorTag;
        }

        public override string SensorTypeName => "Potential";

        protected override ISensorTag SensorTag => voltageSensorTag;

        protected override ISensorTagCertificate Certificate => null;

        protected override List<Column> AllColumns()
        {
            // These are seven Value columns in file order. With a null ParametersViewModel the
            // base keeps all of them; otherwise it keeps only those whose names IsSelected
            // accepts.
            return new List<Column>
            {
                Value("Edc", l => l.Edc),
                Value("Eoff", l => l.Eoff),
                Value("EoffStructure", l => l.EoffStructure),
                Value("Uac", l => l.Uac),
                Value("Iac", l => l.Iac),
                Value("Temperature", l => l.Temperature),
                Value("Power", l => l.Power),
            };
        }
    }
}
