/*
 * Supplies the Galvanic anode sensor type to AceServiceGetCommon: the sensor tag and its
 * certificate fill the header, and the columns below say what each loggerline contributes. The
 * base filters these columns by the user's selection once and keeps that list for every later
 * call.
 */
using System.Collections.Generic;
using ModelLibrary.Helpers;
using ModelLibrary.Interfaces;
using ModelLibrary.Models;
using ModelLibrary.SensorTagAndCertificate;

namespace ModelLibrary.Ace
{
    /// <summary>
    /// Export of Galvanic anode data.
    /// </summary>
    public class AceServiceGetGa : AceServiceGetCommon
    {
        private readonly GaAndCertificate gaAndCertificate;

        public AceServiceGetGa(GaAndCertificate gaAndCertificate, GetDataSourceAsString getDataSourceAsString, ParametersViewModel parametersViewModel)
            : base(getDataSourceAsString, parametersViewModel)
        {
            this.gaAndCertificate = gaAndCertificate;
        }

        public override string SensorTypeName => "Galvanic anode";

        protected override ISensorTag SensorTag => gaAndCertificate.MyGaSensorTag;

        /// <summary>
        /// Each public plain property of this certificate becomes a "Certificate.Name" header
        /// field, except those whose names end in Id.
        /// </summary>
        protected override ISensorTagCertificate Certificate => gaAndCertificate.MyGaCertificate;

        protected override List<Column> AllColumns()
        {
            // Every column here is a Value, so a missing reading is written as an empty text.
            return new List<Column>
            {
                Value("IGaDc", l => l.IGaDc),
                Value("IGaAc", l => l.IGaAc),
                Value("VGashuntDc", l => l.VGashuntDc),
                Value("VGashuntAc", l => l.VGashuntAc),
                Value("RsGa", l => l.RsGa),
                Value("Edc", l => l.Edc),
                Value("Eoff", l => l.Eoff),
                Value("Uac", l => l.Uac),
                Value("Temperature", l => l.Temperature),
                Value("Power", l => l.Power),
            };
        }
    }
}
