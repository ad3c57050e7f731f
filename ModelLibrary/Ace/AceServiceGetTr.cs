/*
 * Supplies the TR sensor type to AceServiceGetCommon: the TR sensor tag and certificate form the
 * header, and eight columns of DC and AC readings form each row. Column selection and formatting
 * are done in the base.
 */
using System.Collections.Generic;
using ModelLibrary.Helpers;
using ModelLibrary.Interfaces;
using ModelLibrary.Models;
using ModelLibrary.SensorTagAndCertificate;

namespace ModelLibrary.Ace
{
    /// <summary>
    /// Export of TR data.
    /// </summary>
    public class AceServiceGetTr : AceServiceGetCommon
    {
        private readonly TrAndCertificate trAndCertificate;

        public AceServiceGetTr(TrAndCertificate trAndCertificate, GetDataSourceAsString getDataSourceAsString, ParametersViewModel parametersViewModel)
            : base(getDataSourceAsString, parametersViewModel)
        {
            this.trAndCertificate = trAndCertificate;
        }

        public override string SensorTypeName => "TR";

        protected override ISensorTag SensorTag => trAndCertificate.MyTrSensorTag;

        /// <summary>
        /// Certificate properties that are not plain types, or whose names end in Id, are left out
        /// of the header. Dates are written as yyyy-MM-dd HH:mm:ss.
        /// </summary>
        protected override ISensorTagCertificate Certificate => trAndCertificate.MyTrCertificate;

        protected override List<Column> AllColumns()
        {
            return new List<Column>
            {
                Value("VtrDc", l => l.VtrDc),
                Value("VtrAc", l => l.VtrAc),
                Value("IcatDc", l => l.IcatDc),
                Value("IcatAc", l => l.IcatAc),
                Value("VshuntDc", l => l.VshuntDc),
                Value("VshuntAc", l => l.VshuntAc),
                Value("Temperature", l => l.Temperature),
                Value("Power", l => l.Power),
            };
        }
    }
}
