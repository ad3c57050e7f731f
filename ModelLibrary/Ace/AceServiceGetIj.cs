/*
 * Supplies the Isolating joint sensor type to AceServiceGetCommon, which builds the header from
 * the sensor tag and the rows from the columns below. With no certificate, the header has only
 * SerialNo, SensorTypeName and Comment.
 */
using System.Collections.Generic;
using ModelLibrary.Helpers;
using ModelLibrary.Interfaces;
using ModelLibrary.Models;
using ModelLibrary.SensorTagAndCertificate;

namespace ModelLibrary.Ace
{
    /// <summary>
    /// Export of Isolating joint data.
    /// </summary>
    public class AceServiceGetIj : AceServiceGetCommon
    {
        private readonly IjAndCertificate ijAndCertificate;

        public AceServiceGetIj(IjAndCertificate ijAndCertificate, GetDataSourceAsString getDataSourceAsString, ParametersViewModel parametersViewModel)
            : base(getDataSourceAsString, parametersViewModel)
        {
            this.ijAndCertificate = ijAndCertificate;
        }

        public override string SensorTypeName => "Isolating joint";

        protected override ISensorTag SensorTag => ijAndCertificate.MyIjSensorTag;

        protected override ISensorTagCertificate Certificate => null;

        protected override List<Column> AllColumns()
        {
            // Each column name is both the key passed to the user's selection and the column name
            // in the file, so renaming one changes both. IsolationJointOk is a Flag: true gives 1,
            // false gives 0 and null gives an empty text.
            return new List<Column>
            {
                Value("Edc", l => l.Edc),
                Value("Uac", l => l.Uac),
                Value("EoffStructure", l => l.EoffStructure),
                Value("EdcForeign", l => l.EdcForeign),
                Value("UacForeign", l => l.UacForeign),
                Value("IAcIj", l => l.IAcIj),
                Value("IDcIj", l => l.IDcIj),
                Flag("IsolationJointOk", l => l.IsolationJointOk),
                Value("Temperature", l => l.Temperature),
                Value("Power", l => l.Power),
            };
        }
    }
}
