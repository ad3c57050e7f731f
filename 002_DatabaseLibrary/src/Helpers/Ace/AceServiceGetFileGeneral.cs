/*
 * Produces an ACE text file for one sensor tag and its logger lines. GetAceFile picks an ACE
 * service by the tag's runtime type. For every listed type except VoltageSensorTag, it first
 * builds the typed sensor-and-certificate object through the matching wrapper; a voltage tag is
 * passed as it is. The service then goes to AceFileHandler, which returns the file text and sets
 * the file name. The repository, context and data-source delegate given to the constructor are
 * shared by all wrappers and services.
 */
using DatabaseLibrary.ModelLibrary.Interfaces;
using ModelLibrary.Ace;
using ModelLibrary.Models;
using ModelLibrary.SensorTagAndCertificate;
using ModelLibrary.Wrappers;
using System;
using System.Collections.Generic;

namespace DatabaseLibrary.Helpers.Ace
{
    public class AceServiceGetFileGeneral : IAceServiceGetCreatorGeneral
    {
        IRepository repository;
        IEFDbContext eFDbContext;
        global::ModelLibrary.Ace.GetDataSourceAsString getDataSourceAsString;
        /// <summary>
        /// Overwritten on each GetAceFile call and kept afterwards, so it holds the service for the
        /// most recent tag.
        /// </summary>
        IAceServiceGet aceService;

        public AceServiceGetFileGeneral(IRepository repository, IEFDbContext eFDbContext, global::ModelLibrary.Ace.GetDataSourceAsString getDataSourceAsString)
        {
            this.repository = repository;
            this.eFDbContext = eFDbContext;
            this.getDataSourceAsString = getDataSourceAsString;
        }

        public string GetAceFile(global::ModelLibrary.Interfaces.ISensorTag sensorTag,
            List<global::ModelLibrary.Interfaces.ILoggerline> loggerlines,
            bool includePos, out string fileName,
            global::ModelLibrary.Helpers.ParametersViewModel parametersViewModel)
        {
            // Default name; AceFileHandler overwrites it through its own out parameter.
            fileName = "Unknown.txt";
            string aceString = null;
            // The type tests run in order and the first match decides; a tag type that is not
            // listed falls through to the final throw.
            if (sensorTag is Probe)
            {
                // The wrapper is built from the context, repository and SensorTagId. The cast
                // throws InvalidCastException if SensorTagWrapperObjects is not a
                // ProbeAndCertificate. The other wrapper branches follow the same pattern.
                ProbeWrapper probeWrapper = new ProbeWrapper(eFDbContext, repository, sensorTag.SensorTagId);
                ProbeAndCertificate probe = (ProbeAndCertificate)probeWrapper.SensorTagWrapperObjects;
                aceService = new AceServiceGetProbe(probe, getDataSourceAsString,parametersViewModel);
            }
            else if (sensorTag is VoltageSensorTag)
            {
                // The voltage tag needs no wrapper: the tag object itself is cast and given to the
                // service.
                aceService = new AceServiceGetPot((VoltageSensorTag)sensorTag, getDataSourceAsString, parametersViewModel);
            }
            else if (sensorTag is LcsSensorTag)
            {
                LcsSensorTagWrapper lcsSensorTagWrapper = new LcsSensorTagWrapper(eFDbContext, repository, sensorTag.SensorTagId);
                LcsAndCertificate lcs = (LcsAndCertificate)lcsSensorTagWrapper.SensorTagWrapperObjects;
                aceService = new AceServiceGetLcs(lcs, getDataSourceAsString, parametersViewModel);
            }
            else if (sensorTag is TrSensorTag)
            {
                TrSensorTagWrapper trSensorTagWrapper = new TrSensorTagWrapper(eFDbContext, repository, sensorTag.SensorTagId);
                TrAndCertificate tr = (TrAndCertificate)trSensorTagWrapper.SensorTagWrapperObjects;
                aceService = new AceServiceGetTr(tr, getDataSourceAsString, parametersViewModel);
            }
            else if (sensorTag is IjSensorTag)
            {
                IjSensorTagWrapper ijSensorTagWrapper = new IjSensorTagWrapper(eFDbContext, repository, sensorTag.SensorTagId);
                IjAndCertificate ij = (IjAndCertificate)ijSensorTagWrapper.SensorTagWrapperObjects;
                aceService = new AceServiceGetIj(ij, getDataSourceAsString, parametersViewModel);
            }
            else if (sensorTag is CaSensorTag)
            {
                CaSensorTagWrapper caSensorTagWrapper = new CaSensorTagWrapper(eFDbContext, repository, sensorTag.SensorTagId);
                CaAndCertificate ca = (CaAndCertificate)caSensorTagWrapper.SensorTagWrapperObjects;
                aceService = new AceServiceGetCa(ca, getDataSourceAsString, parametersViewModel);
            }
            else if (sensorTag is GaSensorTag)
            {
                GaSensorTagWrapper gaSensorTagWrapper = new GaSensorTagWrapper(eFDbContext, repository, sensorTag.SensorTagId);
                GaAndCertificate ga = (GaAndCertificate)gaSensorTagWrapper.SensorTagWrapperObjects;
                aceService = new AceServiceGetGa(ga, getDataSourceAsString, parametersViewModel);
            }
            else if (sensorTag is TcSensorTag)
            {
                TcSensorTagWrapper tcSensorTagWrapper = new TcSensorTagWrapper(eFDbContext, repository, sensorTag.SensorTagId);
                TcAndCertificate tc = (TcAndCertificate)tcSensorTagWrapper.SensorTagWrapperObjects;
                aceService = new AceServiceGetTc(tc, getDataSourceAsString, parametersViewModel);
            }
            else
            {
                // Any tag type without a branch ends here with a general Exception, and no file is
                // returned.
                throw new Exception("Sensor not recognized");
            }
            if (aceService != null)
            {
                AceFileHandler aceFileHandler = new AceFileHandler(aceService);

                // The serial number, logger lines and includePos are passed on unchanged; the
                // returned string is the file content.
                aceString = aceFileHandler.GetAceFile(sensorTag.SerialNo, loggerlines, includePos, out fileName);
            }
            return aceString;
        }

        public List<ProbeLogLine> Loggerlines { get; private set; }

        public bool IsValid { get; private set; }


        public Probe ProbeFromAceData { get; private set; }
    }
}
