/*
 * Wraps one probe and its current certificate over a shared Entity Framework context and a
 * repository, for a single sensor: lookup and creation, certificate updates with history, log-line
 * queries and storage, deletion, and moving to another customer. The constructors fill MyProbe and
 * myProbeCertificate by entity, by id or by serial number and customer. Nearly every other member
 * reads or writes those two fields, so MyProbe must be set before most calls. Writes go through
 * eFDbContext followed by SaveChanges. Some log-line queries and the insert paths open their own
 * EFDbContext instead. Protected overrides supply the probe-specific steps for
 * SensorTagWrapperCommon.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Validation;
using System.Diagnostics;
using System.Linq;
using CommonNetCode.MessageBroker;
using DatabaseLibrary.Helpers;
using DatabaseLibrary.ModelLibrary;
using DatabaseLibrary.ModelLibrary.Interfaces;
using DatabaseLibrary.ModelLibrary.Wrappers;
using DatabaseLibrary.Repositories;
using ModelLibrary.DataClasses;
using ModelLibrary.Helpers;
using ModelLibrary.Interfaces;
using ModelLibrary.Models;
using ModelLibrary.SensorTagAndCertificate;

namespace ModelLibrary.Wrappers
{
  /// <summary>
  /// Probe flavour of the sensor-tag wrapper; the state is the pair MyProbe and myProbeCertificate,
  /// and DeleteSensorTag sets MyProbe to null, after which members that dereference it throw.
  /// </summary>
  public class ProbeWrapper : SensorTagWrapperCommon, ISensorTagWrapper,ISensorTagAccessAndMaintenance, ISensorTagLoggerlineAccess
  {
        /// <summary>
        /// Current certificate of MyProbe. It stays null with the two-argument constructor and when
        /// the Probe constructor gets null. UpdateCertificateObjectAndCreateEvtHistory replaces it
        /// when a changed certificate arrives.
        /// </summary>
        ProbeCertificate myProbeCertificate;
        public Probe MyProbe { get; private set; }


        public string MWebConstant
        {
            get { return "ICL ER probe"; }
        }

        #region Givers
        /// <summary>
        /// Takes probe and certificate straight from the pair with no database lookup, so the pair
        /// may hold unsaved objects.
        /// </summary>
        public ProbeWrapper(IEFDbContext eFDbContext, IRepository repository, ProbeAndCertificate probeAndCertificate)
        {
            this.eFDbContext = eFDbContext;
            this.repository = repository;
            this.MyProbe = probeAndCertificate.MyProbe;
            this.myProbeCertificate = probeAndCertificate.MyProbeCertificate;
        }

        /// <summary>
        /// A null probe is accepted and leaves both fields null. A probe with ProbeId 0 (never
        /// saved) throws. The certificate is found by ProbeCertificateId, and a null result is kept
        /// without error.
        /// </summary>
        public ProbeWrapper(IEFDbContext eFDbContext, IRepository repository, Probe probe)
        {
            this.eFDbContext = eFDbContext;
            this.repository = repository;
            this.MyProbe = probe;

            if (probe != null)
            {
                if (probe.ProbeId == 0)
                {
                    throw new Exception("Not allowed to use Probe not already in DB");
                }
            }


            if (probe != null)
               this.myProbeCertificate = eFDbContext.ProbeCertificates.Find(probe.ProbeCertificateId);

        }


        /// <summary>
        /// Loads the probe by primary key. It throws when either the probe or its certificate
        /// cannot be found, so a successful call always leaves both fields non-null.
        /// </summary>
        public ProbeWrapper(IEFDbContext eFDbContext, IRepository repository, int probeId)
        {
            this.eFDbContext = eFDbContext;
            this.repository = repository;
            this.MyProbe = eFDbContext.Probes.Find(probeId);
            if (MyProbe != null)
            {
                this.myProbeCertificate = eFDbContext.ProbeCertificates.Find(MyProbe.ProbeCertificateId);
            }
            else
            {
                throw new Exception("Probe must be registered in DB, probeId = " + probeId);
            }
            if (myProbeCertificate == null)
            {
                throw new Exception("Certificate cannot be found:  probeId = " + probeId);

            }
        }



        /// <summary>
        /// Leaves MyProbe and myProbeCertificate null; AddNewSensorToNotDefTag or
        /// FindOrAddSensor_And_UpdateCertificate can fill them later.
        /// </summary>
        public ProbeWrapper(IEFDbContext eFDbContext, IRepository repository)
        {
            this.eFDbContext = eFDbContext;
            this.repository = repository;
        }



        public ProbeWrapper(IEFDbContext eFDbContext, IRepository repository, string probeSerialNumber, int customerID)
        {
            this.eFDbContext = eFDbContext;
            this.repository = repository;
            // The repository lookup runs before the null check, so a null serial number still sets
            // MyProbe to whatever GetProbe returns, and the early return leaves the certificate
            // null.
            this.MyProbe = repository.GetProbe(this.eFDbContext, customerID, probeSerialNumber);
            if (probeSerialNumber == null)
            {
                return;
            }

            // With a serial number given, a missing probe or a missing certificate throws,
            // matching the id constructor.
            if (this.MyProbe != null)
            {
                this.myProbeCertificate = eFDbContext.ProbeCertificates.Find(MyProbe.ProbeCertificateId);
            }
            else
            {
                throw new Exception("Probe must be registered in DB, probeSerialNumber = '" + probeSerialNumber + "',customerID = " + customerID);
            }
            if (myProbeCertificate == null)
            {
                throw new Exception("Certificate cannot be found:  probe.ProbeCertificateId = " + MyProbe.ProbeCertificateId);

            }
        }



        #endregion

        public override ISensorTag SensorTag
        {
            get { return MyProbe; }
        }

        /// <summary>
        /// Null when no probe is loaded.
        /// </summary>
        public int? CustomerId
        {
            get
            {
                if (MyProbe != null)
                    return this.MyProbe.CustomerId;
                else
                    return null;
            }
            // The setter body is empty, so assigned values are dropped; the customer can only be
            // changed on MyProbe itself.
            set
            {
                // DO NOT USE THIS
            }
        }

        /// <summary>
        /// True when at least one log line of this probe is of the intensive type. The enum is
        /// compared as int so the filter runs in SQL. Throws when MyProbe is null.
        /// </summary>
        public bool DoesTheSensorHaveIntensMeas
        {
            get {
                if (eFDbContext.ProbeLogLines.Where(p => p.ProbeId == MyProbe.SensorTagId && (int)p.MeasurementTypes == (int)MeasurementType.IntensiveMeasurement).FirstOrDefault() != null)
                    return true;
                return false;
             }
        }

        public override ISensorTagCertificate CertificateObject
        {
            get { return this.myProbeCertificate; }
            // The cast throws InvalidCastException for any other certificate type; nothing is
            // saved here.
            set { this.myProbeCertificate = (ProbeCertificate)value; }
        }


        /// <summary>
        /// The wrapped data must be a CalculatedDataForProbe or the cast throws.
        /// </summary>
        public void AddCalculatedDataForSensor(ICalculatedDataWrapper cal)
        {
            repository.AddCalculatedDataForProbe((CalculatedDataForProbe)cal.CalculatedData);
        }



        #region Helpers
        /// <summary>
        /// Applies new data to an already stored probe, chosen by the runtime type of newSensorTag.
        /// A Probe always updates Commment and AdditionalProbeId. Its logger fields are copied only
        /// when newCertificate is a ProbeCertificate, and only after the certificate step. An
        /// AcdMService builds a certificate and logger fields from one object. An ICsvDecoder
        /// changes nothing and saves nothing. A null newSensorTag does nothing, and any other type
        /// throws.
        /// </summary>
        public void UpdateCertificateAndSensorDataForExistingSensor(Object newSensorTag, Object newCertificate)
        {
            if (newSensorTag != null)
            {
                if (newSensorTag is Probe)
                {
                    Probe p1 = (Probe)newSensorTag;
                    this.MyProbe.Commment = p1.Commment;
                    this.MyProbe.AdditionalProbeId = p1.AdditionalProbeId;

                    if (newCertificate != null)
                    {
                        if (newCertificate is ProbeCertificate)
                        {
                            ProbeCertificate certificate = (ProbeCertificate)newCertificate;
                            // Passing false means a certificate marked with fixed values is left
                            // unchanged.
                            UpdateCertificateObjectAndCreateEvtHistory(certificate, false);

                            this.MyProbe.ProbeNB = p1.ProbeNB;
                            this.MyProbe.LoggerserialNo = p1.LoggerserialNo;
                            this.MyProbe.LoggerFirmwareVersion = p1.LoggerFirmwareVersion;
                            this.MyProbe.LoggerType = p1.LoggerType;
                            this.MyProbe.TagDescription = p1.TagDescription;
                        }
                    }

                    // Saves the probe even when no certificate was given, so the comment and
                    // additional-id changes are always stored.
                    UpdateToDB();
                }
                else if (newSensorTag is AcdMService)
                {
                    AcdMService s1 = (AcdMService)newSensorTag;
                    Probe p2 = new Probe
                    {
                        ProbeNB = s1.ProbeNB,
                        LoggerserialNo = s1.LoggerserialNo,
                        LoggerFirmwareVersion = s1.LoggerFirmwareVersion,
                        LoggerType = s1.LoggerType,
                        TagDescription = s1.TagDescription
                    };
                    // The built certificate gets ICLOnlineUpdatedCert as source. That source
                    // differs from Database, so any change in the compared values leads to a
                    // certificate replacement unless the stored one has fixed values.
                    ProbeCertificate c1 = new ProbeCertificate
                    {
                        ProbeArea = s1.ProbeArea,
                        ProbeCertificateRc = s1.ProbeCertificateRc,
                        ProbeCertificateRr = s1.ProbeCertificateRr,
                        ProbeInitialThickness = s1.ProbeInitialThickness,
                        ProbeType = s1.ProbeType,
                        dataSource = DataSource.ICLOnlineUpdatedCert,
                        DataSourceId = null,
                        DateForCreation = s1.TimeForCreation,
                        UserId = s1.UserId
                    };
                    UpdateCertificateObjectAndCreateEvtHistory(c1,false);

                    this.MyProbe.ProbeNB = p2.ProbeNB;
                    this.MyProbe.LoggerserialNo = p2.LoggerserialNo;
                    this.MyProbe.LoggerFirmwareVersion = p2.LoggerFirmwareVersion;
                    this.MyProbe.LoggerType = p2.LoggerType;
                    this.MyProbe.TagDescription = p2.TagDescription;

                    UpdateToDB();
                }

                else if (newSensorTag is ICsvDecoder)
                {
                }
                else
                {
                    throw new Exception("AddNewSensorToNotDefTag: unknown newSensorSetupData" + newSensorTag.GetType().ToString());
                }
            }

        }

        /// <summary>
        /// Creates a new probe under the customer's not-defined tag. It starts from the default
        /// probe and a default certificate stamped with the current UTC time, overlays the setup
        /// data chosen by its runtime type, and then sets serial number, tag, alarm flag and
        /// customer for every type. After UpdateToDB, the probe is returned through sensorTag. Null
        /// setup data keeps the defaults.
        /// </summary>
        public void AddNewSensorToNotDefTag(out ISensorTag sensorTag, Customer myCustomer, string serialNo, ILoggerModule logger, Object newSensorSetupData1, Object newSensorSetupData2)
        {
            // The tag id is fetched, and the tag created if needed, before the probe exists, so
            // the probe can be attached to it below.
            int defTagId = TagWrapper.GiveMeNotdefTagIdAndCreateIfNotDef(repository, myCustomer);
            this.MyProbe = Probe.GetDefaultProbe();
            this.myProbeCertificate = ProbeCertificate.GetDefaultCertificate(DateTime.UtcNow);

            if (newSensorSetupData1 != null)
            {
                if (newSensorSetupData1 is AcdMService)
                {
                    AcdMService s1 = (AcdMService)newSensorSetupData1;
                    // AcdMService fills both the certificate values and the logger fields from one
                    // object.
                    this.myProbeCertificate.ProbeArea = s1.ProbeArea;
                    this.myProbeCertificate.ProbeCertificateRc = s1.ProbeCertificateRc;
                    this.myProbeCertificate.ProbeCertificateRr = s1.ProbeCertificateRr;
                    this.myProbeCertificate.ProbeInitialThickness = s1.ProbeInitialThickness;
                    this.myProbeCertificate.ProbeType = s1.ProbeType;
                    this.myProbeCertificate.dataSource = DataSource.ICLOnlineUpdatedCert;
                    this.myProbeCertificate.DataSourceId = null;
                    this.myProbeCertificate.DateForCreation = s1.TimeForCreation;
                    this.myProbeCertificate.UserId = s1.UserId;
                    this.MyProbe.ProbeNB = s1.ProbeNB;
                    this.MyProbe.LoggerserialNo = s1.LoggerserialNo;
                    this.MyProbe.LoggerFirmwareVersion = s1.LoggerFirmwareVersion;
                    this.MyProbe.LoggerType = s1.LoggerType;
                    this.MyProbe.TagDescription = s1.TagDescription;


                }
                else if (newSensorSetupData1 is Probe)
                {
                    Probe s1 = (Probe)newSensorSetupData1;
                    if (newSensorSetupData2 != null)
                    {
                        if (newSensorSetupData2 is ProbeCertificate)
                        {
                            // Replaces the default certificate object entirely, so its values, ids
                            // and creation date come from the caller. A second argument of any
                            // other type is ignored and the default certificate stays.
                            this.myProbeCertificate = (ProbeCertificate)newSensorSetupData2;
                        }
                    }
                    this.MyProbe.ProbeNB = s1.ProbeNB;
                    this.MyProbe.ProbeTagNo = s1.ProbeTagNo;
                    this.MyProbe.TagDescription = s1.TagDescription;;
                    this.MyProbe.LoggerserialNo = s1.LoggerserialNo;
                    this.MyProbe.LoggerFirmwareVersion = s1.LoggerFirmwareVersion;
                    this.MyProbe.LoggerType = s1.LoggerType;
                    this.MyProbe.Commment = s1.Commment;
                    this.MyProbe.SensorTagComment = s1.SensorTagComment;
                    this.MyProbe.IsTheProbeIntelligent = s1.IsTheProbeIntelligent;
                    this.MyProbe.MatSpec = s1.MatSpec;
                    this.MyProbe.ResTempCoeff = s1.ResTempCoeff;

                    this.MyProbe.Note = s1.Note;
                    this.MyProbe.Temp = s1.Temp;

                }
                else if (newSensorSetupData1 is ICsvDecoder)
                {
                    ICsvDecoder csv = (ICsvDecoder)newSensorSetupData1;
                    // The SerialNo set here is overwritten below by the serialNo argument; only
                    // the probe type survives from this branch.
                    this.MyProbe.SerialNo = csv.SerialNo;
                    this.MyProbe.MyProbeType = ProbeTypes.ICLsensor;


                }
                else
                {
                    throw new Exception("AddNewSensorToNotDefTag: unkwown newSensorSetupData" + newSensorSetupData1.GetType().ToString());
                }

            }

            // These assignments follow every setup-data branch, so they override anything the
            // setup data put in the same fields.
            this.MyProbe.SerialNo = serialNo;
            this.MyProbe.TagId = defTagId;
            this.MyProbe.ThicknessAlarmEnabled = false;
            this.MyProbe.CustomerId = myCustomer.CustomerId;
            // Stores the new probe and certificate through the base class's UpdateToDBCommon.
            UpdateToDB();
            sensorTag = (ISensorTag)this.MyProbe;
        }

        /// <summary>
        /// Finds the probe by customer and serial number, or creates it when it is absent, and
        /// applies the given sensor and certificate data. A null customer returns null at once.
        /// Every exception is logged and not rethrown. The return value is the local probe, which
        /// may already be set when a later step fails, or null if the lookup itself failed.
        /// </summary>
        public ISensorTag FindOrAddSensor_And_UpdateCertificate(Customer myCustomer, string probeSerialnumber, Object sensorTagObj, Object certificateObj)
        {
            Probe myProbe = null;
            try
            {
                if (myCustomer == null)
                    return null;

                // Blank input maps to Helper.NoName. Other input is trimmed, so " P-01 " is
                // searched as "P-01".
                if (probeSerialnumber == null || (probeSerialnumber != null && probeSerialnumber.Length == 0))
                {
                    probeSerialnumber = Helper.NoName;
                }
                else
                {
                    probeSerialnumber = probeSerialnumber.Trim();
                }



                // The serial number must match exactly after trimming, and it is matched only
                // within this customer.
                myProbe = eFDbContext.Probes.Where(p => p.CustomerId == myCustomer.CustomerId && p.SerialNo == probeSerialnumber).FirstOrDefault();
                if (myProbe == null)
                {
                    // probe has not been see before, and there is no certificate.
                    AddNewSensorToNotDefTag( out ISensorTag outValue, myCustomer, probeSerialnumber, null, sensorTagObj, certificateObj);
                    myProbe = (Probe)outValue;
                    this.MyProbe = myProbe;
                }
                else
                {
                    this.MyProbe = myProbe;
                    // The stored certificate is loaded first because
                    // UpdateCertificateObjectAndCreateEvtHistory compares the new values against
                    // myProbeCertificate and does nothing while it is null.
                    if (MyProbe.ProbeCertificateId != null)
                    {
                        myProbeCertificate = eFDbContext.ProbeCertificates.Find(MyProbe.ProbeCertificateId);
                        UpdateCertificateAndSensorDataForExistingSensor(sensorTagObj, certificateObj);
                    }
                    else if (certificateObj is ProbeCertificate)
                    {

                        ProbeCertificate cert = (ProbeCertificate)certificateObj;
                        // An invalid certificate is logged with the validation text and not
                        // stored, and the probe keeps a null certificate id.
                        if (!cert.Validate(out string str))
                        {

                            MyProbe.ProbeCertificateId = null;
                            string logStr = "FindOrAddSensor_And_UpdateCertificate Validation failed: probeSerialnumber = " + probeSerialnumber + ", " + string.Format("Customer ID = {0}. '{1}'", myCustomer == null ? -1 : myCustomer.CustomerId, str);
                            MWebLogger.Log(Repository.UniqueInstance, System.DateTime.UtcNow, LogSeverity.Error, Helper.System, logStr);
                        }
                        else
                        {
                            cert.MyProbeId = this.MyProbe.ProbeId;
                            eFDbContext.ProbeCertificates.Add(cert);
                            eFDbContext.SaveChanges(); // to get the identity 
                            // The identity only exists after the save above, so the probe can
                            // reference the certificate only from this point.
                            this.MyProbe.ProbeCertificateId = cert.ProbeCertificateId;

                            // Update other data as well
                            UpdateCertificateAndSensorDataForExistingSensor(sensorTagObj, certificateObj);
                        }
                    }


                    // Runs for every existing probe, including one whose certificate was neither
                    // found nor given, so data already changed on MyProbe is persisted.
                    eFDbContext.Modified(MyProbe);
                    eFDbContext.SaveChanges();
                }
            }
            catch (DbEntityValidationException ex)
            {
                // Flattens all entity validation messages into one "; "-separated string for the
                // log.
                var errors = 
                ex.EntityValidationErrors
                .SelectMany(x => x.ValidationErrors)
                .Select(x => x.ErrorMessage);

                var ss = String.Join("; ", errors);
                string xx2 = ex.Message + "SensorTag: The validation errors are: "+ ss;
                string xx = "FindOrAddSensor_And_UpdateCertificate Validation error: probeSerialnumber = " + probeSerialnumber + ", " + string.Format("Customer ID = {0}. {1}", myCustomer == null ? -1 : myCustomer.CustomerId, xx2);
                MWebLogger.Log(Repository.UniqueInstance, System.DateTime.UtcNow, LogSeverity.Error, Helper.System, xx);
            }
            catch (Exception ex)
            {
                string str = "FindOrAddSensor_And_UpdateCertificate Exception: probeSerialnumber = " + probeSerialnumber + ", " + string.Format("Customer ID = {0}. ex = '{1}'", myCustomer == null ? -1 : myCustomer.CustomerId, ex);
                MWebLogger.Log(Repository.UniqueInstance, System.DateTime.UtcNow, LogSeverity.Error, Helper.System, str);
            }

            return myProbe;
        }


        #endregion

        #region Setters
        /// <summary>
        /// Null when the repository returns null; otherwise the probes are cast to ISensorTag in
        /// the repository's order.
        /// </summary>
        public List<ISensorTag> GetAllSensorsFromNotDefTag(int myCustomerId)
        {
            Customer myCustomer = repository.GetCustomer(myCustomerId);
            List<Probe> probes = repository.GetAllProbesFromNotDefTag(myCustomer);
            if (probes != null)
            {
                return probes.Cast<ISensorTag>().ToList();
            }
            return null;
        }

        public List<ISensorTag> GetAllSensorTags(int myCustomerId)
        {
            Customer myCustomer = repository.GetCustomer(myCustomerId);
            List<Probe> probes = repository.GetAllProbes(myCustomer);
            if (probes != null)
            {
                return probes.Cast<ISensorTag>().ToList();
            }
            return null;

        }

        /// <summary>
        /// Throws when MyProbe is null; the repository's list is cast item by item.
        /// </summary>
        public List<ITimePlot> GetAllTimePlots()
        {
            return repository.GetAllTimePlotsForProbe(MyProbe.ProbeId).Cast<ITimePlot>().ToList(); ;
        }

        #endregion

        #region Getters
        /// <summary>
        /// Gets all six calculated-data windows and the alarm for MyProbe in one repository call.
        /// Each window is wrapped with the same context and repository. probeAlarm is passed
        /// through unwrapped.
        /// </summary>
        public void GetCalculatedDataForSensor(out ICalculatedDataWrapper c0, out ICalculatedDataWrapper c7, out ICalculatedDataWrapper c30, out ICalculatedDataWrapper cAll, out ICalculatedDataWrapper cAlarm, out ICalculatedDataWrapper cSetAlarm, out ISensorAlarm probeAlarm)
        {
            CalculatedDataForProbe calculatedData0Days;
            CalculatedDataForProbe calculatedData7Days;
            CalculatedDataForProbe calculatedData30Days;
            CalculatedDataForProbe calculatedDataAll;
            CalculatedDataForProbe calculatedDataAlarm30Days;
            CalculatedDataForProbe calculatedDataSetAlarm;
            repository.GetCalculatedDataForProbe(MyProbe, out calculatedData0Days, out calculatedData7Days, out calculatedData30Days, out calculatedDataAll, out calculatedDataAlarm30Days, out calculatedDataSetAlarm, out probeAlarm);
            c0 = new CalculatedDataForProbeWrapper(eFDbContext, repository, calculatedData0Days);
            c7 = new CalculatedDataForProbeWrapper(eFDbContext, repository, calculatedData7Days);
            c30 = new CalculatedDataForProbeWrapper(eFDbContext, repository, calculatedData30Days);
            cAll = new CalculatedDataForProbeWrapper(eFDbContext, repository, calculatedDataAll);
            cAlarm = new CalculatedDataForProbeWrapper(eFDbContext, repository, calculatedDataAlarm30Days);
            cSetAlarm = new CalculatedDataForProbeWrapper(eFDbContext, repository, calculatedDataSetAlarm);
        }

        public void GetCalculatedDataForSensor(out ICalculatedDataWrapper c0, out ICalculatedDataWrapper cAlarm, out ICalculatedDataWrapper cSetAlarm)
        {
            CalculatedDataForProbe calculatedDataAlarm;
            CalculatedDataForProbe calculatedDataSetAlarm;
            CalculatedDataForProbe calculatedDataRecent;

            // The repository returns alarm, set-alarm and recent in that order, while this method
            // hands recent out first as c0.
            repository.GetCalculatedDataForProbe(MyProbe, out calculatedDataAlarm, out calculatedDataSetAlarm, out calculatedDataRecent);
            c0 = new CalculatedDataForProbeWrapper(eFDbContext, repository, calculatedDataRecent);
            cAlarm = new CalculatedDataForProbeWrapper(eFDbContext, repository, calculatedDataAlarm);
            cSetAlarm = new CalculatedDataForProbeWrapper(eFDbContext, repository, calculatedDataSetAlarm);
        }

        /// <summary>
        /// Returns the raw calculated-data row, not a wrapper.
        /// </summary>
        public ICalculatedData GetCalculatedDataForSensor(int calculatedDataId)
        {
            return repository.GetCalculatedDataForProbe(calculatedDataId);
        }



        /// <summary>
        /// Uses a private EFDbContext whose name shadows the repository field, so these untracked
        /// reads stay apart from the shared context. Both time bounds are inclusive. The
        /// AdditionalProbeId cast runs before the try block, so a null additional id throws to the
        /// caller instead of being logged.
        /// </summary>
        protected override List<ILoggerline> GetAllLogLinesTimelyOrderedAsNoTracking(bool additionalProbe, DateTime firstDateTime, DateTime lastDateTime, bool includeIntensiveMeasurement, out bool exceptionWasThrown)
        {
            using (EFDbContext repository = new EFDbContext())
            {
                exceptionWasThrown = false;
                int probeId = 0;
                if (additionalProbe)
                {
                    probeId = (int)this.MyProbe.AdditionalProbeId;
                }
                else
                {
                    probeId = this.MyProbe.ProbeId;
                }

                string dbgText = string.Format("ProbeWrapper id = {0} : GetAllLogLinesTimelyOrderedAsNoTracking called bool additionalProbe = {1}, firstDateTime = {2}, lastDateTime = {3}, includeIntensiveMeasurement = {4} \n", probeId, additionalProbe, firstDateTime, lastDateTime, includeIntensiveMeasurement);
                try
                {
                    Stopwatch sw = Stopwatch.StartNew();
                    if (includeIntensiveMeasurement)
                    {
                        List<ProbeLogLine> probeLogLines = repository.ProbeLogLines.Where(p => p.ProbeId == probeId && p.ReceivedTime >= firstDateTime && p.ReceivedTime <= lastDateTime).OrderBy(p => p.ReceivedTime).AsNoTracking().ToList();
                        dbgText += string.Format("Query Done (count = {0}), ElapsedMilliseconds =  {1} \n", probeLogLines.Count, sw.ElapsedMilliseconds);
                        return probeLogLines.Cast<ILoggerline>().ToList();
                    }
                    else
                    {
                        // Intensive measurements are filtered by comparing the enum as int so the
                        // test is translated to SQL. The result is sorted by received time.
                        List<ProbeLogLine> probeLogLinesNoIntens = repository.ProbeLogLines.Where(p => p.ProbeId == probeId && p.ReceivedTime >= firstDateTime && p.ReceivedTime <= lastDateTime && (int)p.MeasurementTypes != (int)MeasurementType.IntensiveMeasurement).OrderBy(p => p.ReceivedTime).AsNoTracking().ToList();
                        dbgText += string.Format("Query Done (count = {0}), ElapsedMilliseconds =  {1} \n", probeLogLinesNoIntens.Count, sw.ElapsedMilliseconds);
                        return probeLogLinesNoIntens.Cast<ILoggerline>().ToList();
                    }
                }
                catch (Exception ex)
                {
                    // On failure the flag is set and null is returned, so callers must check the
                    // flag to tell an error from an empty result.
                    exceptionWasThrown = true;
                    string msg = "Warning: Exception when requesting GetAllProbeLogLinesTimelyOrdered using probeId: " + probeId + ": " + ex.ToString();
                    MWebLogger.Log(Repository.UniqueInstance, DateTime.UtcNow, LogSeverity.Error, Helper.System, msg);
                    return null;
                }
            }
        }

        /// <summary>
        /// Reads the stored FirstLogLine reference instead of searching the lines; null when no
        /// reference is stored.
        /// </summary>
        public ILoggerline GetFirstLoggerLine()
        {
            if (MyProbe.FirstLogLine != null)
            {
                return repository.GetProbeLogLine((int)MyProbe.FirstLogLine);
            }
            return null;
        }


        public ILoggerline GetLatestLoggerLine()
        {
            if (MyProbe.LatestLogLine != null)
                return repository.GetProbeLogLine((int)MyProbe.LatestLogLine);
            return null;
        }

        public ISensorAlarm GetProbeAlarmId1()
        {
            return eFDbContext.ProbeAlarms.Find(MyProbe.MyProbeAlarmId1);
        }

        /// <summary>
        /// The alarm must be a ProbeAlarm. It is saved as modified, and MyProbeAlarmId1 is not
        /// changed here.
        /// </summary>
        public void StoreProbeAlarmId1(ISensorAlarm pa)
        {
            eFDbContext.Modified((ProbeAlarm)pa);
            eFDbContext.SaveChanges();
        }

        /// <summary>
        /// Recomputes the earliest line of the probe and stores its id, or null when the probe has
        /// no lines. After an SQL error the stored reference is left as it was and an error bit is
        /// recorded instead. The returned line is null both when there are no lines and after an
        /// error.
        /// </summary>
        public ILoggerline UpdateFirstLoggerlineFromDB(out bool exceptionInSql)
        {
            ILoggerline x = GetFirstLoggerline(out exceptionInSql);
            if (!exceptionInSql)
            {
                if (x != null)
                {
                    MyProbe.FirstProbeLogLine = ((ProbeLogLine)x).ProbeLogLineId;
                }
                else
                {
                    MyProbe.FirstProbeLogLine = null;
                }
                UpdateToDB();
            }
            else
            {
                SetAndStoreBitInDetectedSQLErrors(ErrorContants.ErrUpdateFirstLoggerlineFromDB);
            }
            return x;
        }

        /// <summary>
        /// Same as the first-line update, but for the newest line by ReceivedTime, written to
        /// LatestProbeLogLine.
        /// </summary>
        public ILoggerline UpdateLastLoggerLineFromDB(out bool exceptionInSql)
        {
            ILoggerline x = GetLastLoggerline(out exceptionInSql);
            if (!exceptionInSql)
            {
                if (x != null)
                {
                    MyProbe.LatestProbeLogLine = ((ProbeLogLine)x).ProbeLogLineId;
                }
                else
                {
                    MyProbe.LatestProbeLogLine = null;
                }
                UpdateToDB();
            }
            else
            {
                SetAndStoreBitInDetectedSQLErrors(ErrorContants.ErrUpdateLastLoggerLineFromDB);
            }
            return x;
        }




        public override void UpdateToDB()
        {
            UpdateToDBCommon();
        }

        /// <summary>
        /// DbSet.Find returns the instance eFDbContext already tracks when there is one, so in that
        /// case values are not re-read from the database.
        /// </summary>
        public void Reload()
        {
            this.MyProbe = eFDbContext.Probes.Find(this.MyProbe.ProbeId);
            this.myProbeCertificate = eFDbContext.ProbeCertificates.Find(this.MyProbe.ProbeCertificateId);
        }


        /// <summary>
        /// Marks the probe DataDeletedStillCorrupted, saves it, and then posts a
        /// DeleteTimestepsViaCsvFile message for this probe to the configured broker queue. The
        /// state is saved before sending, so it persists even when forwarding fails. A forwarding
        /// error comes back as text and is only logged, at Information level, with no exception.
        /// </summary>
        private void UpdateAfterDeleteOneOrMoreLoggerLines(IMsgBrokerStoredConfig msgBrokerStoredConfig, int customerId, string userName, Guid? userID)
        {
            DataAndSensorBrokerMsg dataAndSensorBrokerMsg = new DataAndSensorBrokerMsg
            {
                MySensorTagType = SensorTagType.Probe,
                TypeOfData = TypeOfDataInBrokerMsg.DeleteTimestepsViaCsvFile,
                SensorTagId = this.MyProbe.ProbeId
            };


            this.MyProbe.MyProcessingState = SensorTagProcessingState.DataDeletedStillCorrupted;
            eFDbContext.Modified(this.MyProbe);
            eFDbContext.SaveChanges();


            MsgBrokerSender msgBrokerSender = new MsgBrokerSender(msgBrokerStoredConfig.MySelectedMessageBrokerTech, "TrRawData", msgBrokerStoredConfig.AzureBusQueueNameTr, msgBrokerStoredConfig.AzureBusConnectionString);
            // The message travels as the byte form produced by ObjectToByteHandler.
            byte[] bmsg = ObjectToByteHandler<DataAndSensorBrokerMsg>.ObjectToByteArray(dataAndSensorBrokerMsg);
            string infoFromForwarding = string.Format("Selected Msg Broker sender forwards sensorTagType = '{0}' with sensor tag id = '{1}'", dataAndSensorBrokerMsg.MySensorTagType, dataAndSensorBrokerMsg.SensorTagId);
            string errStr = msgBrokerSender.ForwardReceivedMsg(bmsg, infoFromForwarding, "RawDataFileHandler", LogSeverity.Information);
            if (errStr != null) MWebLogger.Log(repository, DateTime.UtcNow, LogSeverity.Information, Helper.System, errStr);

        }




        /// <summary>
        /// Deletes one line by its id and then runs the same state change and broker message as a
        /// range delete.
        /// </summary>
        public void DeleteLoggerLine(IMsgBrokerStoredConfig msgBrokerStoredConfig, int loggerLineID, int customerId, string userName, Guid? userID)
        {
            var probeLogLine = repository.GetProbeLogLine(loggerLineID);
            repository.DelProbeLogLine(probeLogLine);
            UpdateAfterDeleteOneOrMoreLoggerLines(msgBrokerStoredConfig, customerId, userName, userID);
        }

        public ILoggerline GetLoggerLine(int loggerLineId)
        {
            return repository.GetProbeLogLine(loggerLineId);
        }

        /// <summary>
        /// Returns only receive time and measurement type per line, oldest first, with both bounds
        /// inclusive. On error it logs, sets the flag, records an SQL error bit and returns null.
        /// </summary>
        public List<IntensivInfo> GetAllIntensivInfoFromLoggerlinesTimelyOrderedFromDBAsNoTracking(DateTime firstDateTime, DateTime lastDateTime, bool includeIntensiveMeasurement, out bool exceptionWasThrown)
        {
            exceptionWasThrown = false;
            try
            {
                if (includeIntensiveMeasurement)
                {
                    return eFDbContext.ProbeLogLines.Where(pll => pll.ProbeId == this.MyProbe.ProbeId && pll.ReceivedTime >= firstDateTime && pll.ReceivedTime <= lastDateTime).OrderBy(q => q.ReceivedTime).Select(pll => new IntensivInfo {ReceivedTime= pll.ReceivedTime, MyMeasurementType = pll.MeasurementTypes }).AsNoTracking().ToList();
                }
                else
                {
                    return eFDbContext.ProbeLogLines.Where(pll => pll.ProbeId == this.MyProbe.ProbeId && pll.ReceivedTime >= firstDateTime && pll.ReceivedTime <= lastDateTime && (int)pll.MeasurementTypes != (int)MeasurementType.IntensiveMeasurement).OrderBy(q => q.ReceivedTime).Select(pll => new IntensivInfo { ReceivedTime = pll.ReceivedTime, MyMeasurementType = pll.MeasurementTypes }).AsNoTracking().ToList();
                }
            }
            catch (Exception ex)
            {
                string msg = "Warning: Exception when requesting GetAllIntensivInfoFromLoggerlinesTimelyOrderedFromDB using probeId: " + this.MyProbe.ProbeId + ": " + ex.ToString();
                MWebLogger.Log(Repository.UniqueInstance, DateTime.UtcNow, LogSeverity.Error, Helper.System, msg);
                exceptionWasThrown = true;
                SetAndStoreBitInDetectedSQLErrors(ErrorContants.ErrGetAllIntensivInfoFromLoggerlinesTimelyOrderedFromDB);
                return null;
            }

        }

        /// <summary>
        /// Newest line by ReceivedTime, or null when the probe has no lines. The flag tells that
        /// case apart from a failed query.
        /// </summary>
        protected override ILoggerline GetLastLoggerline(out bool exceptionWasThrown)
        {
            exceptionWasThrown = false;
            try
            {
                return eFDbContext.ProbeLogLines.Where(p => p.ProbeId == this.MyProbe.ProbeId).OrderByDescending(p => p.ReceivedTime).FirstOrDefault();
            }
            catch (Exception ex)
            {
                string msg = "Warning: Exception when requesting 'GetLastProbelogLine' using probeId: " + this.MyProbe.ProbeId + ": " + ex.ToString();
                MWebLogger.Log(Repository.UniqueInstance, DateTime.UtcNow, LogSeverity.Error, Helper.System, msg);
                exceptionWasThrown = true;
                return null;
            }



        }

        /// <summary>
        /// Oldest line by ReceivedTime. Null means no lines unless exceptionWasThrown is set.
        /// </summary>
        protected override ILoggerline GetFirstLoggerline(out bool exceptionWasThrown)
        {
            exceptionWasThrown = false;
            try
            {
                return eFDbContext.ProbeLogLines.Where(p => p.ProbeId == this.MyProbe.ProbeId).OrderBy(p => p.ReceivedTime).FirstOrDefault();
            }
            catch (Exception ex)
            {
                string msg = "Warning: Exception when requesting GetFirstProbelogLine using probeId: " + this.MyProbe.ProbeId + ": " + ex.ToString();
                MWebLogger.Log(repository, DateTime.UtcNow, LogSeverity.Error, Helper.System, msg);
                exceptionWasThrown = true;
                return null;
            }
        }


        /// <summary>
        /// All lines of the probe with no time bounds, oldest first. Intensive measurements are
        /// dropped unless includeIntensiveMeasurement is true.
        /// </summary>
        protected override List<ILoggerline> GetAllLogLinesTimelyOrderedAsNoTracking(bool includeIntensiveMeasurement, out bool exceptionWasThrown)
        {
            exceptionWasThrown = false;
            try
            {
                if (includeIntensiveMeasurement)
                {
                    return eFDbContext.ProbeLogLines.Where(p => p.ProbeId == this.MyProbe.ProbeId).OrderBy(p => p.ReceivedTime).AsNoTracking().ToList().Cast<ILoggerline>().ToList();
                }
                else
                {
                    return eFDbContext.ProbeLogLines.Where(p => p.ProbeId == this.MyProbe.ProbeId && (int)p.MeasurementTypes != (int)MeasurementType.IntensiveMeasurement).OrderBy(p => p.ReceivedTime).AsNoTracking().ToList().Cast<ILoggerline>().ToList();
                }

            }
            catch (Exception ex)
            {
                exceptionWasThrown = true;
                string msg = "Warning: Exception when requesting GetAllProbeLogLinesTimelyOrdered using probeId: " + this.MyProbe.ProbeId + ": " + ex.ToString();
                MWebLogger.Log(DateTime.UtcNow, LogSeverity.Error, Helper.System, msg);
                return null;
            }

        }

        /// <summary>
        /// Counts every line of the probe. On failure it returns 0 with noErrorOcurred false. The
        /// log then uses id -1 and a null serial number when MyProbe is null.
        /// </summary>
        public int GetNbOfLoggerlines(out bool noErrorOcurred)
        {
            noErrorOcurred = true;
            try
            {
                return eFDbContext.ProbeLogLines.Count(p => p.ProbeId == this.MyProbe.ProbeId);
            }
            catch (Exception ex)
            {
                noErrorOcurred = false;
                int id = -1;
                string sn = null;
                if (MyProbe != null)
                {
                    id = MyProbe.ProbeId;
                    sn = MyProbe.SerialNo;
                }
                string logStr = "ERROR: GetNbOfLoggerlines: probe Id = " + id + ", SN = " + sn + ", Exception: " + ex.ToString();
                MWebLogger.Log(repository, DateTime.UtcNow, LogSeverity.Error, Helper.System, logStr);
                return 0;
            }
        }

        /// <summary>
        /// Lines received at or after dateTimeFromDate. There is no error handling, so database
        /// errors propagate.
        /// </summary>
        public int GetNbOfLoggerlines(DateTime dateTimeFromDate)
        {
            return eFDbContext.ProbeLogLines.Where(p => p.ProbeId == this.MyProbe.ProbeId && p.ReceivedTime >= dateTimeFromDate).Count();
        }

        /// <summary>
        /// The window is anchored at the stored latest line, not at the current time. For example,
        /// with the latest line at 10:00 on day 20 and nbOfDays 7, lines from 10:00 on day 13
        /// onward are counted. Returns 0 when no latest reference is stored.
        /// </summary>
        public int GetNbOfLoggerlines(int nbOfDays)
        {
            int value = 0;
            var latesLogline = GetLatestLoggerLine();

            if (latesLogline != null)
            {
                DateTime dateTimeFromDate = latesLogline.ReceivedTime.AddDays(-nbOfDays);
                value = eFDbContext.ProbeLogLines.Where(p => p.ProbeId == MyProbe.ProbeId && p.ReceivedTime >= dateTimeFromDate).Count();
            }
            return value;
        }

        /// <summary>
        /// Loads the lines from nbOfDays before the newest line onward and stores the last list
        /// element as the probe's latest reference. Returns null when there are no lines or the
        /// first query fails; the list may also be null after a failed second query.
        /// </summary>
        public List<ILoggerline> GetLoggerlinesTimelyOrderedFromDBAndUpdateMax(int nbOfDays, out bool exceptionInSql)
        {
            List<ILoggerline> values = null;
            ILoggerline latestLoggerline = GetLastLoggerline(out exceptionInSql);
            if ((latestLoggerline != null) && (exceptionInSql == false))
            {
                values = GetAllLoggerlinesTimelyOrderedFromDB(latestLoggerline.ReceivedTime.AddDays(-nbOfDays), true, out exceptionInSql);
                if ((exceptionInSql == false) && (values != null) && values.Count > 0)
                {
                    MyProbe.LatestProbeLogLine = values[values.Count - 1].ProbeLogLineId;
                    UpdateToDB();
                }
            }
            return values;
        }


        /// <summary>
        /// True only when LoggerType contains the checked text as an ordinal, case-sensitive
        /// substring. A null LoggerType gives false.
        /// </summary>
        public bool DownloadOfAcdFileOptionIsRelevant()
        {
            if (MyProbe.LoggerType != null)
            {
                if (MyProbe.LoggerType.Contains("ICL-02"))
                {
                    return true;
                }
            }

            return false;
        }

        public bool DownloadOfAceFileOptionIsRelevant()
        {
            return true;
        }



        /// <summary>
        /// Finds the first module that holds the probe in either slot, and always reports it as
        /// TwoProbeModule whatever the module's own type. Without a match it returns false with id
        /// 0 and NotSet.
        /// </summary>
        public bool DetailsForConnectedLogger(out int loggerId, out ConnectedModuletype connectedModuletype)
        {
            IclModule module = eFDbContext.IclModules.Where(p => p.ProbeId1 == MyProbe.ProbeId || p.ProbeId2 == MyProbe.ProbeId).FirstOrDefault();
            if (module != null)
            {
                loggerId = module.IclModuleId;
                connectedModuletype = ConnectedModuletype.TwoProbeModule;
                return true;
            }
            else
            {
                loggerId = 0;
                connectedModuletype = ConnectedModuletype.NotSet;
                return false;
            }
        }

        /// <summary>
        /// Flags the probe for recalculation and saves it. fileType is written only when
        /// modifyFileType is true. A null probe is a no-op.
        /// </summary>
        public void SetSensorTagMissToUpdateCalculatedData(FileTypeForRecalculation fileType, bool modifyFileType)
        {
            if (MyProbe != null)
            {
                MyProbe.MissToUpdateCalculatedData = true;
                if (modifyFileType)
                {
                    MyProbe.MyfileTypeForRecalculation = fileType;
                }
                UpdateToDB();
            }
        }

        public void SetSensorTagMiss_Not_ToUpdateCalculatedData()
        {
            if (MyProbe != null)
            {
                MyProbe.MissToUpdateCalculatedData = false;
                UpdateToDB();
            }
        }

        /// <summary>
        /// Removes the probe and everything tied to it, in order: module and ICL links, the six
        /// calculated-data rows, all log lines, the current and historical certificates, and
        /// finally the probe row. MyProbe is null afterwards. The log lines are saved away before
        /// the certificates and the probe row, which go in the final save.
        /// </summary>
        public void DeleteSensorTag()
        {
            RemoveReferences();

            CalculatedDataForProbe cd;
            if (MyProbe.CalculatedDataForProbe0Days != null)
            {
                cd = eFDbContext.CalculatedDataForProbes.Find(MyProbe.CalculatedDataForProbe0Days);
                new CalculatedDataForProbeWrapper(eFDbContext, repository, cd).DelCalculatedDataForSensor();
            }

            if (MyProbe.CalculatedDataForProbe7Days != null)
            {
                cd = eFDbContext.CalculatedDataForProbes.Find(MyProbe.CalculatedDataForProbe7Days);
                new CalculatedDataForProbeWrapper(eFDbContext, repository, cd).DelCalculatedDataForSensor();
            }

            if (MyProbe.CalculatedDataForProbe30Days != null)
            {
                cd = eFDbContext.CalculatedDataForProbes.Find(MyProbe.CalculatedDataForProbe30Days);
                new CalculatedDataForProbeWrapper(eFDbContext, repository, cd).DelCalculatedDataForSensor();
            }

            if (MyProbe.CalculatedDataForProbeAll != null)
            {
                cd = eFDbContext.CalculatedDataForProbes.Find(MyProbe.CalculatedDataForProbeAll);
                new CalculatedDataForProbeWrapper(eFDbContext, repository, cd).DelCalculatedDataForSensor();
            }

            if (MyProbe.CalculatedDataForProbeAlarm30days != null)
            {
                cd = eFDbContext.CalculatedDataForProbes.Find(MyProbe.CalculatedDataForProbeAlarm30days);
                new CalculatedDataForProbeWrapper(eFDbContext, repository, cd).DelCalculatedDataForSensor();
            }

            if (MyProbe.CalculatedDataForProbeShowSetAlarms != null)
            {
                cd = eFDbContext.CalculatedDataForProbes.Find(MyProbe.CalculatedDataForProbeShowSetAlarms);
                new CalculatedDataForProbeWrapper(eFDbContext, repository, cd).DelCalculatedDataForSensor();
            }

            // Remove probe loglines
            var probeLogLines = eFDbContext.ProbeLogLines.Where(probeLogline => probeLogline.ProbeId == MyProbe.ProbeId);
            eFDbContext.ProbeLogLines.RemoveRange(probeLogLines);
            eFDbContext.SaveChanges();

            // Remove certificate
            ProbeCertificate certificate = eFDbContext.ProbeCertificates.Find(MyProbe.ProbeCertificateId);
            if (certificate != null)
                eFDbContext.ProbeCertificates.Remove(certificate);

            // Historical certificates are found through MyProbeId, so every certificate ever
            // stored for this probe is removed, whatever the current certificate id is.
            var certificateHistory = eFDbContext.ProbeCertificates.Where(probeCertificates => probeCertificates.MyProbeId == MyProbe.ProbeId);
            eFDbContext.ProbeCertificates.RemoveRange(certificateHistory);

            // Remove Probe
            Probe probe = eFDbContext.Probes.Find(MyProbe.ProbeId);
            this.MyProbe = eFDbContext.Probes.Remove(probe);
            eFDbContext.SaveChanges();
            this.MyProbe = null;

        }

        /// <summary>
        /// Only checks that a probe is loaded, not that it still exists in the database.
        /// </summary>
        public bool IsValid()
        {
            if (MyProbe != null)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// exceptionInSql is never set to true here; database errors propagate to the caller. A
        /// count of 0 gives an empty list.
        /// </summary>
        public List<ILoggerline> GetLastestLoggerlinesTimelyOrderedFromDBAsNoTracking(int nbOfLoggerLines, bool includeIntensiveMeasurement, out bool exceptionInSql)
        {
            exceptionInSql = false;

            var subQuery = from u in eFDbContext.ProbeLogLines
                           where u.ProbeId == this.MyProbe.ProbeId && (includeIntensiveMeasurement || (int)u.MeasurementTypes != (int)MeasurementType.IntensiveMeasurement)
                           orderby u.ReceivedTime descending
                           select u;

            // The newest lines are taken first and then reversed, so the result holds the last
            // nbOfLoggerLines lines in rising time order. Example: lines at 1, 2, 3, 4 and a count
            // of 2 give 3, 4. With includeIntensiveMeasurement false, intensive lines are left out.
            List<ProbeLogLine> probeLogLines = subQuery.Take(nbOfLoggerLines).AsNoTracking().ToList();
            probeLogLines.Reverse();

            return probeLogLines.Cast<ILoggerline>().ToList();

        }

        /// <summary>
        /// Replaces the current certificate with a new row only when all of these hold: a
        /// certificate is loaded, the probe has a ProbeCertificateId, the object is a
        /// ProbeCertificate, and the current one is not fixed unless alsoUpdateWhenFixedValues is
        /// true. The old row is then saved as historical and myProbeCertificate becomes the new
        /// object. When no certificate is loaded the call only logs, and MyProbe must be non-null
        /// for that message.
        /// </summary>
        public void UpdateCertificateObjectAndCreateEvtHistory(ISensorTagCertificate certificateObject, bool alsoUpdateWhenFixedValues)
        {
            Console.WriteLine("In SetCertificateObject");
            if (myProbeCertificate != null)
            {
                if ((MyProbe.ProbeCertificateId != null) && (certificateObject is ProbeCertificate))
                {
                    ProbeCertificate newCertificate = (ProbeCertificate)certificateObject;
                    // ProbeType is not part of the comparison, so a change in it alone never
                    // triggers a replacement.
                    bool certHasBeenModified = ((newCertificate.ProbeArea != myProbeCertificate.ProbeArea) ||
                                               (newCertificate.ProbeCertificateRc != myProbeCertificate.ProbeCertificateRc) ||
                                               (newCertificate.ProbeCertificateRr != myProbeCertificate.ProbeCertificateRr) ||
                                               (newCertificate.ProbeInitialThickness != myProbeCertificate.ProbeInitialThickness) ||
                                               (newCertificate.dataSource != myProbeCertificate.dataSource) ||
                                               (newCertificate.UserId != myProbeCertificate.UserId) ||
                                               (newCertificate.DataSourceId != myProbeCertificate.DataSourceId));
                    // A certificate whose source is Database causes no replacement for changed
                    // values; only the creation-date case below applies to it. For example, a new
                    // Rc from ICLOnlineUpdatedCert replaces the certificate, while the same Rc
                    // from Database does not.
                    bool isNewSource = newCertificate.dataSource == DataSource.Database;
                    // A stored certificate without a creation date is replaced as soon as a
                    // certificate that has one arrives, even if every value is equal.
                    bool newDateForCreation = myProbeCertificate.DateForCreation == null;
                    if (!myProbeCertificate.FixedCertificateValues || alsoUpdateWhenFixedValues)
                    {
                        if ((certHasBeenModified && !isNewSource) || (newDateForCreation && (newCertificate.DateForCreation != null)))
                        {
                            myProbeCertificate.IsHistoricalData = true;
                            eFDbContext.Modified(myProbeCertificate);
                            // CertificateId 0 is the condition HandleNewSensorTagOrCertificate
                            // uses to insert myProbeCertificate as a new row, and the zeroed
                            // ProbeCertificateId lets the new object be inserted.
                            MyProbe.CertificateId = 0;
                            newCertificate.ProbeCertificateId = 0;
                            eFDbContext.SaveChanges();
                            myProbeCertificate = newCertificate;
                            UpdateToDB();
                        }
                    }
                }
            }
            else
            {
                string msg = "Error: ProbeCertificate does not exist for Probe: " + MyProbe.SerialNo + ", id = " + MyProbe.ProbeId;
                MWebLogger.Log(DateTime.UtcNow, LogSeverity.Error, Helper.System, msg);
            }

        }

        /// <summary>
        /// Returns null without a customer. The lookup goes through Repository.UniqueInstance, not
        /// the injected repository.
        /// </summary>
        public ISensorTag GetSensorTagWithSameSerialNb()
        {
            if (CustomerId != null)
                return Repository.UniqueInstance.GetProbeWithSameSerialN((int)(CustomerId), MyProbe);

            return null;

        }



        public string StoreLoggerlines(List<ILoggerline> loglines, bool mightContainMilliSeconds, out bool cannotBeProceeded)
        {
            return (StoreLoggerlinesCommon(loglines, mightContainMilliSeconds, out cannotBeProceeded));
        }

        /// <summary>
        /// Inserts the line, or updates the stored line with the same ProbeId and ReceivedTime, in
        /// its own context. Each attempt runs in a TransactionScope, with up to 5 attempts. Only
        /// errors whose exact type is UpdateException or DbUpdateException are retried; subclasses
        /// and other errors are logged and end the loop. Returns null on success, otherwise the
        /// logged message.
        /// </summary>
        public string AddOrUpdateLogLine(bool mightContainMilliSeconds, ILoggerline loggerline, bool saveChgs)
        {
            string ret_val = null;
            using (EFDbContext repository = new EFDbContext())
            {
                if (mightContainMilliSeconds)
                {
                    // Rounding first makes the lookup match a stored line that was rounded the
                    // same way.
                    loggerline.ReceivedTime = Helper.RoundMilisecondsBeforeStoringInDb(loggerline.ReceivedTime);
                }
                // The lookup runs before the retry loop and again on each retry.
                ProbeLogLine pll = repository.ProbeLogLines.Where(p => p.ProbeId == loggerline.ProbeId && p.ReceivedTime == loggerline.ReceivedTime).FirstOrDefault();
                bool success = false;
                int retries = 5;


                int cnt = 0;
                for (cnt = 0; cnt < retries; cnt++)
                {

                    using (var transaction = new System.Transactions.TransactionScope())
                    {
                        try
                        {
                            // A retry looks the line up again, as another writer may have stored it.
                            if (cnt > 0)
                                pll = repository.ProbeLogLines.Where(p => p.ProbeId == loggerline.ProbeId && p.ReceivedTime == loggerline.ReceivedTime).FirstOrDefault();

                            if (pll == null)   // loggerline does not exist: so it is added. 
                            {
                                // A loggerline that is not a ProbeLogLine becomes null here, and
                                // Add then throws an error that is not retried.
                                ProbeLogLine pll2 = loggerline as ProbeLogLine;
                                repository.ProbeLogLines.Add(pll2);
                                repository.SaveChanges();
                            }
                            else // Update the existing loggerline
                            {

                                pll.Edc = loggerline.Edc;
                                pll.Iac = loggerline.Iac;
                                pll.Idc = loggerline.Idc;
                                pll.Jac = loggerline.Jac;
                                pll.Jdc = loggerline.Jdc;
                                pll.Rc = loggerline.Rc;
                                pll.Rr = loggerline.Rr;
                                pll.Rs = loggerline.Rs;
                                pll.Thickness = loggerline.Thickness;
                                pll.Uac = loggerline.Uac;
                                pll.Power = loggerline.Power;
                                pll.Warning = loggerline.Warning;
                                pll.dataSource = loggerline.dataSource;
                                pll.DataSourceId = loggerline.DataSourceId;
                                pll.UserId = loggerline.UserId;
                                pll.Eoff = loggerline.Eoff;
                                pll.OriginalErrCode = loggerline.OriginalErrCode;
                                pll.SensorDetails = loggerline.SensorDetails;
                                pll.RSys = loggerline.RSys;
                                pll.MeasurementTypes = loggerline.MeasurementTypes;
                                pll.Temperature = loggerline.Temperature;
                                pll.Latitude = loggerline.Latitude;
                                pll.Longitude = loggerline.Longitude;

                                repository.Entry(pll).State = System.Data.Entity.EntityState.Modified;
                                repository.SaveChanges();
                            }
                            transaction.Complete();
                            success = true;

                            break;

                        }
                        catch (Exception ex)
                        {
                            if (ex.GetType() != typeof(System.Data.Entity.Core.UpdateException) && ex.GetType() != typeof(System.Data.Entity.Infrastructure.DbUpdateException))
                            {
                                string logStr = "SERIOUS ERROR: COULD NOT STORE DATA: " + ex.ToString();
                                MWebLogger.Log(this.repository, DateTime.UtcNow, LogSeverity.Error, Helper.System, logStr);
                                break;

                            }
                            // A failed insert leaves the new entity in the Added state. Removing
                            // it detaches it, so the next attempt does not send it again next to a
                            // fresh lookup.
                            if (pll == null)
                                repository.ProbeLogLines.Remove((ProbeLogLine)loggerline);
                        }
                    }  // end transaction

                } // end for

                // cnt is the index of the attempt that ended the loop. For example, a success on
                // the third attempt logs 2, and five failures log 5.
                if (cnt > 0)
                {
                    string logStr = "WARNING: Number of needed Retries (" + cnt + "),  ";
                    MWebLogger.Log(this.repository, DateTime.UtcNow, LogSeverity.Error, Helper.System, logStr);
                }

                if (!success)
                {
                    string logStr = "SERIOUS ERROR: save operations could not be done in: " + retries + " attempts";
                    MWebLogger.Log(this.repository, DateTime.UtcNow, LogSeverity.Error, Helper.System, logStr);
                    ret_val = logStr;
                }

                return ret_val;
            }
        }



        /// <summary>
        /// Changes only the in-memory reference; saving is left to the caller.
        /// </summary>
        protected override void SetFirstLoggerlineReference(int loggerlineId)
        {
            MyProbe.FirstProbeLogLine = loggerlineId;
        }

        protected override void SetLastLoggerlineReference(int loggerlineId)
        {
            MyProbe.LatestProbeLogLine = loggerlineId;
        }



        /// <summary>
        /// The getter builds a new pair on each call, so changes to the pair object do not reach
        /// the wrapper.
        /// </summary>
        public ISensorTagAndCertificate SensorTagWrapperObjects
        {
            get
            {
                return new ProbeAndCertificate(MyProbe, (ProbeCertificate)myProbeCertificate);
            }
            private set
            {
                this.MyProbe = (Probe)value.SensorTag;
                this.myProbeCertificate = (ProbeCertificate)value.SensorTagCertificate;
            }
        }


        public override ISensorTagCertificate GetCertificateFromDb(Nullable<int> id)
        {
            return this.eFDbContext.ProbeCertificates.Find(id);
        }


        protected override void HandleSensorTagDataUpdate()
        {
            // probe

        }

        protected override void HandleCertificateDataUpdate()
        {
            // probe certificate
            Console.WriteLine("HandleCertificateDataUpdate");
        }

        /// <summary>
        /// A row with id 0 is inserted, and after SaveChanges its generated id is on cal. For a
        /// non-zero id, the values are copied into the tracked database row and saved, and cal's
        /// own id is left at 0. An id not found in the database saves nothing.
        /// </summary>
        private void AddCalculatedDataForProbe(CalculatedDataForProbe cal)
        {
            if (cal != null)
            {
                if (cal.CalculatedDataForProbeId == 0)
                {
                    eFDbContext.CalculatedDataForProbes.Add(cal);
                    eFDbContext.SaveChanges();
                }
                else
                {
                    int id = cal.CalculatedDataForProbeId;
                    cal.CalculatedDataForProbeId = 0; // to confuse entity framework 

                    CalculatedDataForProbe calculatedDataInDb = eFDbContext.CalculatedDataForProbes.Find(id);
                    if (calculatedDataInDb != null)
                    {
                        calculatedDataInDb.Edc = cal.Edc;
                        calculatedDataInDb.Edc1 = cal.Edc1;
                        calculatedDataInDb.EirFree = cal.EirFree;
                        calculatedDataInDb.EirFree1 = cal.EirFree1;

                        calculatedDataInDb.Iac = cal.Iac;
                        calculatedDataInDb.Idc = cal.Idc;
                        calculatedDataInDb.Jac = cal.Jac;
                        calculatedDataInDb.Jdc = cal.Jdc;
                        calculatedDataInDb.Jdc1 = cal.Jdc1;
                        calculatedDataInDb.ProbeId = cal.ProbeId;
                        calculatedDataInDb.Rc = cal.Rc;
                        calculatedDataInDb.Rr = cal.Rr;
                        calculatedDataInDb.Rs = cal.Rs;
                        calculatedDataInDb.Thickness = cal.Thickness;
                        calculatedDataInDb.Uac = cal.Uac;
                        calculatedDataInDb.Vcorr = cal.Vcorr;

                        calculatedDataInDb.LatestAsDateTime = cal.LatestAsDateTime;
                        calculatedDataInDb.EdcDate = cal.EdcDate;
                        calculatedDataInDb.EirFreeDate = cal.EirFreeDate;
                        calculatedDataInDb.IacDate = cal.IacDate;
                        calculatedDataInDb.IdcDate = cal.IdcDate;
                        calculatedDataInDb.JacDate = cal.JacDate;
                        calculatedDataInDb.JdcDate = cal.JdcDate;
                        calculatedDataInDb.RcDate = cal.RcDate;
                        calculatedDataInDb.RrDate = cal.RrDate;
                        calculatedDataInDb.RsDate = cal.RsDate;
                        calculatedDataInDb.ThicknessDate = cal.ThicknessDate;
                        calculatedDataInDb.UacDate = cal.UacDate;
                        calculatedDataInDb.VcorrDate = cal.VcorrDate;
                        calculatedDataInDb.Eoff = cal.Eoff;
                        calculatedDataInDb.EoffDate = cal.EoffDate;
                        calculatedDataInDb.TooManyLogLines = cal.TooManyLogLines;

                        eFDbContext.SaveChanges();

                    }

                }
            }
        }




        /// <summary>
        /// Makes sure the probe has all six calculated-data rows and an alarm row, creating only
        /// the missing ones, then saves the ids on the probe. Each row is saved on its own so its
        /// id exists before it is stored on the probe.
        /// </summary>
        protected override void HandleCalculatedDataReference()
        {
            if (MyProbe.CalculatedDataForProbe0Days == null)
            {
                var temp = new CalculatedDataForProbe();
                temp.ProbeId = MyProbe.ProbeId;
                AddCalculatedDataForProbe(temp);
                // AddCalculatedDataForProbe saved temp, so its generated id can be read here.
                MyProbe.CalculatedDataForProbe0Days = temp.CalculatedDataForProbeId;

            }

            if (MyProbe.CalculatedDataForProbe7Days == null)
            {
                var temp = new CalculatedDataForProbe();
                temp.ProbeId = MyProbe.ProbeId;
                AddCalculatedDataForProbe(temp);
                MyProbe.CalculatedDataForProbe7Days = temp.CalculatedDataForProbeId;

            }

            if (MyProbe.CalculatedDataForProbe30Days == null)
            {
                var temp = new CalculatedDataForProbe();
                temp.ProbeId = MyProbe.ProbeId;
                AddCalculatedDataForProbe(temp);
                MyProbe.CalculatedDataForProbe30Days = temp.CalculatedDataForProbeId;

            }


            if (MyProbe.CalculatedDataForProbeAll == null)
            {
                var temp = new CalculatedDataForProbe();
                temp.ProbeId = MyProbe.ProbeId;
                AddCalculatedDataForProbe(temp);
                MyProbe.CalculatedDataForProbeAll = temp.CalculatedDataForProbeId;

            }

            if (MyProbe.CalculatedDataForProbeAlarm30days == null)
            {
                var temp = new CalculatedDataForProbe();
                temp.ProbeId = MyProbe.ProbeId;
                AddCalculatedDataForProbe(temp);
                MyProbe.CalculatedDataForProbeAlarm30days = temp.CalculatedDataForProbeId;

            }


            if (MyProbe.CalculatedDataForProbeShowSetAlarms == null)
            {
                var temp = new CalculatedDataForProbe();
                temp.ProbeId = MyProbe.ProbeId;
                AddCalculatedDataForProbe(temp);
                MyProbe.CalculatedDataForProbeShowSetAlarms = temp.CalculatedDataForProbeId;

            }

            if (MyProbe.MyProbeAlarmId1 == null)
            {
                var myProbeAlarm = new ProbeAlarm();
                myProbeAlarm.ProbeId = MyProbe.ProbeId;

                eFDbContext.ProbeAlarms.Add(myProbeAlarm);
                eFDbContext.SaveChanges();
                // The alarm id is read back by querying the alarm rows of this probe rather than
                // from the added object.
                myProbeAlarm = eFDbContext.ProbeAlarms.Where(p => p.ProbeId == MyProbe.ProbeId).FirstOrDefault();
                if (myProbeAlarm != null)
                {
                    MyProbe.MyProbeAlarmId1 = myProbeAlarm.ProbeAlarmId;
                }

            }

            eFDbContext.Modified(MyProbe);
            eFDbContext.SaveChanges();
        }


        /// <summary>
        /// Inserts the probe when its ProbeId is 0, then inserts the loaded certificate when the
        /// probe's CertificateId is 0 or null. The certificate's id is stored on the probe and
        /// saved. Validation failures are rethrown with the flattened messages appended, labelled
        /// SensorTag or Certificate.
        /// </summary>
        protected override void HandleNewSensorTagOrCertificate(out bool probeIsNew, out bool certificateIsNew)
        {
            probeIsNew = false;
            certificateIsNew = false;
            try
            {
                if (this.MyProbe.ProbeId == 0)
                {
                    probeIsNew = true;
                    eFDbContext.Probes.Add(this.MyProbe);
                    eFDbContext.SaveChanges();
                }

            }
            catch (DbEntityValidationException ex)
            {
                // Handle the DbEntityValidationExceptiox
                var errors =
                   ex.EntityValidationErrors
                         .SelectMany(x => x.ValidationErrors)
                         .Select(x => x.ErrorMessage);
                var ss = String.Join("; ", errors);
                throw new DbEntityValidationException(ex.Message + "SensorTag: The validation errors are: " + ss, ex.EntityValidationErrors);
            }

            if (this.MyProbe != null)
            {
                if ((this.MyProbe.CertificateId == 0) || (this.MyProbe.CertificateId == null))
                {
                    try
                    {
                        certificateIsNew = true;
                        // The certificate needs the probe's id, so it can only be linked after the
                        // probe insert above has produced it.
                        myProbeCertificate.MyProbeId = MyProbe.ProbeId;
                        myProbeCertificate = eFDbContext.ProbeCertificates.Add(myProbeCertificate);
                        eFDbContext.SaveChanges();
                    }
                    catch (DbEntityValidationException ex)
                    {
                        // Handle the DbEntityValidationExceptiox
                        var errors =
                           ex.EntityValidationErrors
                                 .SelectMany(x => x.ValidationErrors)
                                 .Select(x => x.ErrorMessage);
                        var ss = String.Join("; ", errors);
                        throw new DbEntityValidationException(ex.Message + "Certificate: The validation errors are: " + ss, ex.EntityValidationErrors);
                    }
                    this.MyProbe.CertificateId = this.myProbeCertificate.ProbeCertificateId;
                    eFDbContext.Modified(this.MyProbe);
                    eFDbContext.SaveChanges();
                }
            }



        }


        /// <summary>
        /// Stores the lines one at a time without millisecond rounding and stops at the first
        /// failure, returning its message. Returns null when all lines were stored or the list is
        /// empty.
        /// </summary>
        protected override string StoreAllDataOneByOne(List<ILoggerline> loggerlines, DateTime dateTimeStart)
        {
            string errStr = null;

            foreach (ILoggerline item in loggerlines)
            {
                errStr = AddOrUpdateLogLine(false, item, true);
                if (errStr != null)
                {
                    return errStr;
                }
            }

            return errStr;

        }


        /// <summary>
        /// Inserts all lines in one fresh context with one SaveChanges, with no lookup of existing
        /// lines. Returns false on any error, after logging it. An empty list also returns false,
        /// because reading the first line for the log message throws inside the try. Lines that are
        /// not ProbeLogLine throw before the try.
        /// </summary>
        protected override bool StoreAllDataInRange(List<ILoggerline> loggerlines, DateTime dateTimeStart)
        {
            bool success = true;
            /*
             * Only available for SQL server, not for SQLite
             */
            var loglines = loggerlines.Cast<ProbeLogLine>().ToList();

            try
            {
                
                using (EFDbContext myEFDbContext = new EFDbContext())
                {
                    myEFDbContext.ProbeLogLines.AddRange(loglines);
                    myEFDbContext.SaveChanges();
                }

                // The logged duration runs from the caller's dateTimeStart, not from the start of
                // this method.
                TimeSpan timeConsumption = DateTime.UtcNow - dateTimeStart;
                string xx2 = "Data stored using addRangeIsPossible == TRUE, probe  id = " + loglines[0].ProbeId + ", nb of lines: " + loglines.Count() + ", used time (sec) = " + timeConsumption.TotalSeconds;
                MWebLogger.Log(Repository.UniqueInstance, DateTime.UtcNow, LogSeverity.Information, Helper.System, xx2);
            }
            catch (Exception ex)
            {
                string xx = "SERIOUS Error: Storing 'Range' failed, nb of data = " + loglines.Count() + ",  Exception: = " + ex;
                MWebLogger.Log(Repository.UniqueInstance, DateTime.UtcNow, LogSeverity.Error, Helper.System, xx);
                success = false;
            }

            return success;
        }

        /// <summary>
        /// The module is matched on slot 1 of any module type first. Slot 2 is only checked for
        /// TwoProbeModule modules, and both checks stay within the probe's customer. The ICL is
        /// matched by serial number in either slot. voltageLogger is always null for a probe.
        /// </summary>
        public void ProvideReferencesToRemoteUnits(out IclModule iclModule, out Icl icl, out VoltageLogger voltageLogger)
        {
            voltageLogger = null;

            // Find ICL, that has a reference to off-site probe

            IclModule myIclModule = eFDbContext.IclModules.Where(p => p.CustomerId == this.MyProbe.CustomerId && p.ProbeId1 == MyProbe.ProbeId).FirstOrDefault();
            if (myIclModule == null)
            {

                myIclModule = eFDbContext.IclModules.Where(p => p.MyConnectedModuletype == ConnectedModuletype.TwoProbeModule && p.CustomerId == this.MyProbe.CustomerId && p.ProbeId2 == MyProbe.ProbeId).FirstOrDefault();
            }

            iclModule = myIclModule;


            icl = eFDbContext.Icls.Where(p => p.CustomerId == this.MyProbe.CustomerId && ((p.Probe1SN == MyProbe.SerialNo) || (p.Probe2SN == MyProbe.SerialNo))).FirstOrDefault();
        }

        /// <summary>
        /// Clears the probe from the module found, disabling that slot, and from the ICL found,
        /// saving after each change. Only one slot per unit is cleared; slot 1 is checked first.
        /// </summary>
        public void RemoveReferences()
        {
            ProvideReferencesToRemoteUnits(out IclModule iclModule, out Icl icl, out VoltageLogger voltageLogger);



            if (iclModule != null)
            {
                if (iclModule.ProbeId1 == this.MyProbe.ProbeId)
                {
                    iclModule.ProbeId1 = null;
                    iclModule.Probe1Enabled = false;
                    eFDbContext.Modified((IclModule)iclModule);
                    eFDbContext.SaveChanges();
                }
                else if (iclModule.ProbeId2 == this.MyProbe.ProbeId)
                {
                    iclModule.ProbeId2 = null;
                    iclModule.Probe2Enabled = false;
                    eFDbContext.Modified((IclModule)iclModule);
                    eFDbContext.SaveChanges();
                }

            }

            if (icl != null)
            {
                if (icl.Probe1SN == MyProbe.SerialNo)
                {
                    icl.Probe1SN = null;
                    eFDbContext.SaveChanges();
                }
                else if (icl.Probe2SN == MyProbe.SerialNo)
                {
                    icl.Probe2SN = null;
                    eFDbContext.SaveChanges();
                }

            }
        }


        /// <summary>
        /// Does nothing when the target customer has no default tag. Otherwise it drops module and
        /// ICL links first and moves the probe to that tag and customer. Log lines and certificates
        /// are left as they are.
        /// </summary>
        public void MoveSensor(Customer toCustomer)
        {
            Tag defaultTagInCustomer = TagHelper.GetDefaultTag(toCustomer);
            if (defaultTagInCustomer != null)
            {
                RemoveReferences();
                this.MyProbe.TagId = defaultTagInCustomer.TagId;
                this.MyProbe.CustomerId = toCustomer.CustomerId;
                eFDbContext.SaveChanges();

            }
        }

        /// <summary>
        /// Deletes lines in the inclusive range and saves, then marks the probe and sends the
        /// broker message.
        /// </summary>
        public void DeleteLoggerLines(IMsgBrokerStoredConfig msgBrokerStoredConfig, DateTime startTime, DateTime endTime, int customerId, string userName, Guid? userID)
        {
            eFDbContext.ProbeLogLines.RemoveRange(eFDbContext.ProbeLogLines.Where(p => p.ProbeId == this.SensorTag.SensorTagId && p.ReceivedTime >= startTime && p.ReceivedTime <= endTime));
            eFDbContext.SaveChanges();
            UpdateAfterDeleteOneOrMoreLoggerLines(msgBrokerStoredConfig, customerId, userName, userID);
        }

        public int NumberOfLoggerLines(DateTime startTime, DateTime endTime)
        {
            return eFDbContext.ProbeLogLines.Where(p => p.ProbeId == this.SensorTag.SensorTagId && p.ReceivedTime >= startTime && p.ReceivedTime <= endTime).Count();
        }


        /// <summary>
        /// True when at least one line lies in the inclusive range.
        /// </summary>
        protected override bool AnyDataInRange(DateTime datetimeStart, DateTime dateTimeEnd)
        {
            var pll = eFDbContext.ProbeLogLines.Where(p => p.ProbeId == this.SensorTag.SensorTagId && p.ReceivedTime >= datetimeStart && p.ReceivedTime <= dateTimeEnd).FirstOrDefault();
            if (pll != null)
            {
                return true;
            }
            return false;
        }


        /// <summary>
        /// Records a bill event with the first and last timestamps from the stored line references,
        /// which may be null, and the current line count. The customer id cast throws when the
        /// probe has no customer.
        /// </summary>
        public void AddBillEvent(string userName, BillEventType billEventType)
        {
            ILoggerline firstLogLineFromDb = GetFirstLoggerLine();
            ILoggerline lastLogLineFromDb = GetLatestLoggerLine();
            Nullable <DateTime> timeStampFromDb = null, timeStampFromDb2 = null;
            if (firstLogLineFromDb != null)
                timeStampFromDb = firstLogLineFromDb.ReceivedTime;
            if (lastLogLineFromDb!= null)
                timeStampFromDb2 = lastLogLineFromDb.ReceivedTime;
            int numberOfLogLines = this.GetNumberOfLoggerlines();
            BillEvent billEvent = new BillEvent
            {
                CustomerId = (int)SensorTag.CustomerId,
                LoginName = userName,
                TimeForEvent = DateTime.UtcNow,
                MyBillEventType = billEventType,
                MyTimeStamp = timeStampFromDb,
                SensorSerialNo = SensorTag.SerialNo,
                WebApiSensortype = SensorTag.MySensorTagType,
                MyTimeStamp2 = timeStampFromDb2,
                NbOfLoglines = numberOfLogLines,
                NbOfLinesForPeriod = NbOfLoglinesForPeriod.FromApi,
                NbOfLinesTime = DateTime.UtcNow
            };
            eFDbContext.BillEvents.Add(billEvent);
            eFDbContext.SaveChanges();
        }


        public int GetNumberOfLoggerlines()
        {
            return eFDbContext.ProbeLogLines.Where(p => p.ProbeId == this.MyProbe.SensorTagId).Count();

        }

        /// <summary>
        /// The logger details of a probe (serial number, type, firmware) come with its setup data
        /// when the probe is added or updated, so there is nothing to copy here.
        /// </summary>
        public void CopyLoggerInformationToSensorTag()
        {
        }

        /// <summary>
        /// Deletes one calculated-data row of this probe; an unknown id deletes nothing.
        /// </summary>
        protected override void DelCalculatedDataForSensorTag(int calculatedDataForSensorTagId)
        {
            CalculatedDataForProbe cd = eFDbContext.CalculatedDataForProbes.Find(calculatedDataForSensorTagId);
            new CalculatedDataForProbeWrapper(eFDbContext, repository, cd).DelCalculatedDataForSensor();
        }

        #endregion


    }

}
