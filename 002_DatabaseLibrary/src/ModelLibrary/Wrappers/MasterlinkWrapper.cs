/*
 * Wraps one Masterlink row with an EF data context and a repository, and does the database work
 * for that unit. It moves the unit and its attached logger to another customer, describes the
 * attached module and finds its tags, and releases or takes over a module when the unit reports a
 * new one. It also creates the unit with its socket and position rows, deletes it, and summarises
 * units per customer. The attached module is found through ConnectedModuleId together with
 * MyConnectedModuletype, which picks the table the id points into. Methods save as they go, often
 * several times, so a failure partway leaves earlier saves in place.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using DatabaseLibrary.Helpers;
using DatabaseLibrary.ModelLibrary;
using DatabaseLibrary.ModelLibrary.Interfaces;
using DatabaseLibrary.ModelLibrary.Wrappers;
using ModelLibrary.Interfaces;
using ModelLibrary.Functions;
using ModelLibrary.Helpers;
using ModelLibrary.Models;

using ModelLibrary.Wrappers;

namespace ModelLibrary.Wrappers
{
    public partial class MasterlinkWrapper : IMasterlinkWrapper, IModem
    {
        /// <summary>
        /// The unit every member reads and writes. DeleteModem and a failed
        /// SetDefaultValues_And_CreateMLSocket_And_Pos both set it to null. After that, members
        /// that dereference it, including MyType and CustomerId, throw NullReferenceException.
        /// </summary>
        public Masterlink MyMasterlink { get; private set; }

        /// <summary>
        /// All lookups and saves go through this context. SaveChanges writes every pending change
        /// the context tracks. So a change marked Modified but left unsaved by one method, such as
        /// the ActivationDate update in ConnectedModuleInformation, is written by the next save in
        /// any method.
        /// </summary>
        private IEFDbContext eFDbContext;
        /// <summary>
        /// Used in this file by DeleteModem, which hands it the position row to delete.
        /// </summary>
        private IRepository repository;

        /// <summary>
        /// Read straight from the wrapped entity; GetModemStatusForAllCustomers groups units by
        /// this same MyType value.
        /// </summary>
        public ModemTypeInstatus MyType
        {
            get
            {
                return MyMasterlink.MyType;
            }
        }

        public object AdditionalInfo { get; set; }

        /// <summary>
        /// Reflects the current owner, so after MoveMLAndConnectedModuleToOtherCustomer it returns
        /// the new customer id.
        /// </summary>
        public int CustomerId
        {
            get
            {
                return MyMasterlink.CustomerId;
            }
        }

        /// <summary>
        /// Arguments are stored as given, without checks. A wrapper built with a null masterlink
        /// becomes usable only after SetDefaultValues_And_CreateMLSocket_And_Pos, which replaces
        /// MyMasterlink with a newly saved unit.
        /// </summary>
        public MasterlinkWrapper(IEFDbContext eFDbContext, IRepository repository, Masterlink masterlink)
        {
            this.eFDbContext = eFDbContext;
            this.repository = repository;
            MyMasterlink = masterlink;
        }

        /// <summary>
        /// Reassigns the unit to customerId and writes two bill events: a move charged to the old
        /// owner and an install for the new one. It then clears the socket's loggerline timestamp
        /// and command index. It moves the attached module with its sensor binding removed, and
        /// moves an Iridium satellite when the unit communicates that way.
        /// nameOnMovedConnectedModule receives the moved module's serial, or null when no module
        /// was moved. The returned text names the unit and the new customer, followed by one
        /// sentence per extra item moved.
        /// </summary>
        public string MoveMLAndConnectedModuleToOtherCustomer(int customerId, out string nameOnMovedConnectedModule, string loginName)
        {
            // Both values are captured before they are overwritten, because the RmuMove event
            // below must carry the previous owner and the previous activation date. The unit
            // itself restarts its activation at the move time.
            int oldCustomerId = MyMasterlink.CustomerId;
            DateTime oldActivationDate = MyMasterlink.ActivationDate;
            MyMasterlink.CustomerId = customerId;
            MyMasterlink.ActivationDate = System.DateTime.UtcNow;

            // The change is only marked here; the SaveChanges after the two bill events writes it
            // together with them.
            eFDbContext.Modified(MyMasterlink);

            // Category name resolution: a found category gives its CategoryName. No category and a
            // null SubscriptionCategoryId gives "Standard". A non-null id whose row is missing
            // leaves the value null, so both bill events are then written without a category.
            SubscriptionCategory sc = eFDbContext.SubscriptionCategories.Find(MyMasterlink.SubscriptionCategoryId);
            string subscriptionCategory = null;
            if (sc != null)
            {
                subscriptionCategory = sc.CategoryName;
            }
            else
            {
                if (MyMasterlink.SubscriptionCategoryId == null)
                {
                    subscriptionCategory = "Standard";
                }
            }

            // The move event closes billing for the previous owner using oldCustomerId and
            // oldActivationDate. The serial and life cycle status are read from the unit, which
            // already carries the new customer id.
            BillEvent be = new BillEvent
            {
                CustomerId = oldCustomerId,
                LoginName = loginName,
                TimeForEvent = DateTime.UtcNow,
                MyBillEventType = BillEventType.RmuMove,
                MyRmuType = RmuType.Masterlink,
                RmuSerialNumber = MyMasterlink.MobileID,
                ActivationDate = oldActivationDate,
                MyLifeCycleStatus = MyMasterlink.MyLifeCycleStatus,
                SubscriptionCategory = subscriptionCategory
            };
            eFDbContext.BillEvents.Add(be);

            // The install event opens billing for the new owner with an activation time of now.
            // Each DateTime.UtcNow is read separately, so TimeForEvent and ActivationDate here and
            // in the move event can differ by a few ticks.
            BillEvent be2 = new BillEvent
            {
                CustomerId = MyMasterlink.CustomerId,
                LoginName = loginName,
                TimeForEvent = DateTime.UtcNow,
                MyBillEventType = BillEventType.RmuInstall,
                MyRmuType = RmuType.Masterlink,
                RmuSerialNumber = MyMasterlink.MobileID,
                MyLifeCycleStatus = MyMasterlink.MyLifeCycleStatus,
                SubscriptionCategory = subscriptionCategory,
                ActivationDate = DateTime.UtcNow,
            };
            eFDbContext.BillEvents.Add(be2);
            // This first save commits the unit's new owner and both bill events before any
            // attached module is touched, so they stay saved even if a later step throws.
            eFDbContext.SaveChanges();

            // With TimeStampForLatestReceivedLoggerline set to null, GetModemStatusForAllCustomers
            // counts the unit as inactive until a new loggerline time is written. It needs a
            // timestamp inside its window. The socket change is saved by a later SaveChanges in
            // this method.
            MasterlinkSocket ms = eFDbContext.MasterlinkSockets.Find(MyMasterlink.MasterlinkSocketId);
            if (ms != null)
            {
                ms.TimeStampForLatestReceivedLoggerline = null;
                ms.HmcCmdIndex = null;
                eFDbContext.Modified(ms);
            }

            // moved collects the extra sentences for the return message. It stays empty, and the
            // out value stays null, in three cases: the unit has no ConnectedModuleId, the module
            // row is missing, or the type falls to the default case, such as
            // iclModuleWithOneProbe.
            string moved = "";
            nameOnMovedConnectedModule = null;
            IclModule iclModuleMove = null;
            if (MyMasterlink.ConnectedModuleId != null)
            {
                switch (MyMasterlink.MyConnectedModuletype)
                {

                    // The logger follows the unit to the new customer. Its sensor tag is detached
                    // only when the selected component is Voltage_1, the one case where
                    // MyComponentId is read here as a VoltageSensorTags id. The selection itself
                    // is cleared in every case, so the logger arrives at the new owner with no
                    // component chosen.
                    case ConnectedModuletype.VoltageLogger:
                        VoltageLogger voltageLogger = eFDbContext.VoltageLoggers.Find(MyMasterlink.ConnectedModuleId);
                        if (voltageLogger != null)
                        {
                            voltageLogger.CustomerId = customerId;

                            eFDbContext.Modified(voltageLogger);

                            if (voltageLogger.MySelectedCompentType == SelectedComponentType.Voltage_1)
                            { 
                                VoltageSensorTag voltageSensorTag = eFDbContext.VoltageSensorTags.Find(voltageLogger.MyComponentId);
                                if (voltageSensorTag != null)
                                {
                                    voltageSensorTag.SensorId = null;
                                    eFDbContext.Modified(voltageSensorTag);
                                }
                            }
                            voltageLogger.MyComponentId = null;
                            voltageLogger.MySelectedCompentType = SelectedComponentType.None;
                            eFDbContext.Modified(voltageLogger);
                            // This save also commits the socket reset made above, along with the
                            // logger and any detached tag.
                            eFDbContext.SaveChanges();
                            moved = $" The connected Voltagelogger: '{voltageLogger.LoggerSN}' is also moved.";
                            nameOnMovedConnectedModule = voltageLogger.LoggerSN;
                        }

                        break;
                    // Same steps as the voltage logger, applied to the TR tables. The tag is
                    // detached only for TRMonitor_1, and the component selection is cleared either
                    // way.
                    case ConnectedModuletype.TrMonitorModule:
                        TrMonitorModule trMonitorModule = eFDbContext.TrMonitorModules.Find(MyMasterlink.ConnectedModuleId);
                        if (trMonitorModule != null)
                        {
                            trMonitorModule.CustomerId = customerId;

                            eFDbContext.Modified(trMonitorModule);

                            if (trMonitorModule.MySelectedCompentType == SelectedComponentType.TRMonitor_1)
                            {
                                TrSensorTag trSensorTag = eFDbContext.TrSensorTags.Find(trMonitorModule.MyComponentId);
                                if (trSensorTag != null)
                                {
                                    trSensorTag.SensorId = null;
                                    eFDbContext.Modified(trSensorTag);
                                }
                            }
                            trMonitorModule.MyComponentId = null;
                            trMonitorModule.MySelectedCompentType = SelectedComponentType.None;
                            eFDbContext.Modified(trMonitorModule);
                            eFDbContext.SaveChanges();
                            moved = $" The connected TR module: '{trMonitorModule.LoggerSN}' is also moved.";
                            nameOnMovedConnectedModule = trMonitorModule.LoggerSN;
                        }

                        break;
                    // Both ICL module variants are moved. For IclModuleProbe1AndVoltage the second
                    // channel id is looked up in LcsSensorTags, so that tag is detached; for
                    // IclModuleProbe1AndProbe2 no tag is touched. Both probes are then disabled
                    // and their ids and time shift cleared. No save happens inside this case; the
                    // SaveChanges after the satellite step writes these changes.
                    case ConnectedModuletype.IclModuleProbe1AndProbe2:
                    case ConnectedModuletype.IclModuleProbe1AndVoltage:

                        iclModuleMove = eFDbContext.IclModules.Find(MyMasterlink.ConnectedModuleId);
                        if (iclModuleMove != null)
                        {
                            iclModuleMove.CustomerId = customerId;

                            if (MyMasterlink.MyConnectedModuletype == ConnectedModuletype.IclModuleProbe1AndVoltage)
                            {
                                LcsSensorTag lcsSensorTag = eFDbContext.LcsSensorTags.Find(iclModuleMove.ProbeId2);
                                if (lcsSensorTag != null)
                                {
                                    lcsSensorTag.SensorId = null;
                                    eFDbContext.Modified(lcsSensorTag);
                                }
                            }


                            iclModuleMove.Probe1Enabled = false;
                            iclModuleMove.Probe2Enabled = false;

                            iclModuleMove.ProbeId1 = null;
                            iclModuleMove.ProbeId2 = null;
                            iclModuleMove.TimeShiftInMinutes = null;

                            eFDbContext.Modified(iclModuleMove);


                            moved = $" The connected ICL module: '{iclModuleMove.LoggerSN}' is also moved.";
                            nameOnMovedConnectedModule = iclModuleMove.LoggerSN;
                        }
                        break;

                    default:
                        nameOnMovedConnectedModule = null;
                        break;
                }
            }

            // Only units with CommunicationType.Iridium move a satellite. Its sentence is appended
            // with +=, so it follows any module sentence. For example, a unit with a voltage
            // logger and a satellite ends its message with both sentences, in that order.
            if (MyMasterlink.MyCommunicationType == CommunicationType.Iridium)
            {
                IridiumSatellite iridiumSatellite = eFDbContext.IridiumSatellites.Find(MyMasterlink.IridiumSatelliteId);
                if (iridiumSatellite != null)
                {
                    iridiumSatellite.CustomerId = customerId;
                    eFDbContext.Modified(iridiumSatellite);
                    eFDbContext.SaveChanges();
                    moved += $" Also the Connected satellite module '{iridiumSatellite.Serial.ToString()}' is moved.";
                }
            }

            // This save commits the ICL module changes. It also commits the socket reset when no
            // case above saved.
            eFDbContext.SaveChanges();

            // The customer is read by the new id only to name it in the message. The result has
            // the form The Masterlink: 'unit id', Has been linked to the customer 'name'.,
            // followed by the moved text.
            Customer cu = eFDbContext.Custumers.Find(customerId);
            return $"The Masterlink: '{MyMasterlink.MobileID}', Has been linked to the customer '{cu.Name}'.{moved}";
        }

        /// <summary>
        /// Reports what the unit currently has attached, as four strings for display. moduleType
        /// and serialNumber start with a placeholder that stays in place in any case that does not
        /// assign them; the channel values are assigned on every path. A missing module row gives a
        /// null serial and null channels. A found module gives readable texts instead, such as a
        /// disabled note for a channel that is switched off or an unknown note for an id with no
        /// row.
        /// </summary>
        public void GetCurrentRegisteredConnectedSNInML(out string moduleType, out string serialNumber, out string ch1Sn, out string ch2Sn)
        {
            moduleType = "NOT SET??";
            serialNumber = "NOT SET??";
            Probe probe = null;
            switch (MyMasterlink.MyConnectedModuletype)
            {
                // AlreadyRegistered is the state the attach methods set when another customer owns
                // the reported module. NoneRegistered is the state after a module is released.
                // Neither has a serial to show.
                case ConnectedModuletype.AlreadyRegistered:
                    moduleType = "Module already in use";
                    serialNumber = null;
                    ch1Sn = null;
                    ch2Sn = null;
                    break;
                case ConnectedModuletype.NoneRegistered:
                    moduleType = "No detected module";
                    serialNumber = null;
                    ch1Sn = null;
                    ch2Sn = null;
                    break;
                // For the ICL_C variant, channel 1 is a row in Probes and channel 2 a row in
                // LcsSensorTags, the same way the move and delete code reads ProbeId2 for this
                // type. A channel whose enabled flag is anything but true is reported as disabled
                // without a lookup.
                case ConnectedModuletype.IclModuleProbe1AndVoltage:
                    IclModule iclModule = eFDbContext.IclModules.Find(MyMasterlink.ConnectedModuleId);
                    moduleType = "ICL_C";
                    if (iclModule == null)
                    {
                        serialNumber = null;
                        ch1Sn = null;
                        ch2Sn = null;
                    }
                    else
                    {
                        serialNumber = iclModule.LoggerSN;
                        if (iclModule.Probe1Enabled == true)
                        {
                            probe = eFDbContext.Probes.Find(iclModule.ProbeId1);
                            if (probe != null)
                            {
                                ch1Sn = probe.SerialNo;

                            }
                            else
                            {
                                ch1Sn = "Probe unknown?";
                            }
                        }
                        else
                        {
                            ch1Sn = "Probe disabled";
                        }


                        if (iclModule.Probe2Enabled == true)
                        {
                            LcsSensorTag lcsSensorTag = eFDbContext.LcsSensorTags.Find(iclModule.ProbeId2);
                            if (lcsSensorTag != null)
                            {
                                ch2Sn = lcsSensorTag.SerialNo;
                            }
                            else
                            {
                                ch2Sn = "Lcs sensor unknown?";
                            }
                        }
                        else
                        {
                            ch2Sn = "Lcs disabled";
                        }
                    }
                    break;
                // The ICL 02i keeps its logger and probe serials on the Icl row itself, so no
                // probe lookup is needed; a null probe serial is shown as disabled.
                case ConnectedModuletype.iclModuleWithOneProbe: // icl_wide
                    moduleType = "ICL 02i";
                    Icl icl_wide = eFDbContext.Icls.Find(MyMasterlink.ConnectedModuleId);
                    if (icl_wide != null)
                    {
                        serialNumber = icl_wide.LoggerSn;
                        if (icl_wide.Probe1SN != null)
                        {
                            ch1Sn = icl_wide.Probe1SN;
                        }
                        else
                        {
                            ch1Sn = "Probe 1 disabled";
                        }

                        if (icl_wide.Probe2SN != null)
                        {
                            ch2Sn = icl_wide.Probe2SN;
                        }
                        else
                        {
                            ch2Sn = "Probe 2 disabled";
                        }
                    }
                    else
                    {
                        serialNumber = null;
                        ch1Sn = null;
                        ch2Sn = null;
                    }
                    break;
                // For IclModuleProbe1AndProbe2 both channel ids are looked up in Probes, each only
                // when its channel is enabled.
                case ConnectedModuletype.IclModuleProbe1AndProbe2:
                    iclModule = eFDbContext.IclModules.Find(MyMasterlink.ConnectedModuleId);
                    moduleType = "ICL_Module";
                    if (iclModule == null)
                    {
                        serialNumber = null;
                        ch1Sn = null;
                        ch2Sn = null;
                    }
                    else
                    {
                        serialNumber = iclModule.LoggerSN;
                        if (iclModule.Probe1Enabled == true)
                        {
                            probe = eFDbContext.Probes.Find(iclModule.ProbeId1);
                            if (probe != null)
                            {
                                ch1Sn = probe.SerialNo;

                            }
                            else
                            {
                                ch1Sn = "´probe unknown?";
                            }
                        }
                        else
                        {
                            ch1Sn = "Probe 1 disabled";
                        }

                        if (iclModule.Probe2Enabled == true)
                        {
                            probe = eFDbContext.Probes.Find(iclModule.ProbeId2);
                            if (probe != null)
                            {
                                ch2Sn = probe.SerialNo;

                            }
                            else
                            {
                                ch2Sn = "Probe 2 unknown?";
                            }
                        }
                        else
                        {
                            ch2Sn = "Probe 2 disabled";
                        }
                    }
                    break;
                // The voltage logger has one channel: the sensor tag found through MyComponentId,
                // read here without checking MySelectedCompentType. Channel 2 is always null, and
                // a missing tag leaves channel 1 null too.
                case ConnectedModuletype.VoltageLogger:
                    {
                        VoltageLogger voltageLogger = eFDbContext.VoltageLoggers.Find(MyMasterlink.ConnectedModuleId);
                        moduleType = "VL100";
                        if (voltageLogger == null)
                        {
                            serialNumber = null;
                            ch1Sn = null;
                            ch2Sn = null;
                        }
                        else
                        {
                            serialNumber = voltageLogger.LoggerSN;
                            VoltageSensorTag voltageSensorTag = eFDbContext.VoltageSensorTags.Find(voltageLogger.MyComponentId);
                            if (voltageSensorTag != null)
                            {
                                ch1Sn = voltageSensorTag.SerialNo;
                                ch2Sn = null;
                            }
                            else
                            {
                                ch1Sn = null;
                                ch2Sn = null;
                            }
                        }
                    }
                    break;
                // The TR module is handled like the voltage logger, except that a missing tag is
                // reported as disabled rather than null.
                case ConnectedModuletype.TrMonitorModule:
                    {
                        TrMonitorModule trMonitorModule = eFDbContext.TrMonitorModules.Find(MyMasterlink.ConnectedModuleId);
                        moduleType = "TRM";
                        if (trMonitorModule == null)
                        {
                            serialNumber = null;
                            ch1Sn = null;
                            ch2Sn = null;
                        }
                        else
                        {
                            serialNumber = trMonitorModule.LoggerSN;
                            TrSensorTag trSensorTag = eFDbContext.TrSensorTags.Find(trMonitorModule.MyComponentId);
                            if (trSensorTag != null)
                            {
                                ch1Sn = trSensorTag.SerialNo;
                                ch2Sn = null;
                            }
                            else
                            {
                                ch1Sn = "T/R disabled";
                                ch2Sn = null;
                            }
                        }
                    }
                    break;

                // Types without a case keep the placeholder in moduleType and serialNumber, with
                // both channels null.
                default:
                    ch1Sn = null;
                    ch2Sn = null;
                    break;
            }
        }

        /// <summary>
        /// Releases whatever module the unit has attached, for use when the unit reports a
        /// different module or none. For each handled module type, a supporter-only History entry
        /// is written through AddHistoryAndInfoToStatus and the unit is saved as NoneRegistered.
        /// The method returns true on every path and leaves userStatus and statusPriorityEnum as
        /// they were; only traceInfo is extended. AlreadyRegistered and any other unlisted type
        /// pass through the switch with nothing changed.
        /// </summary>
        public bool UpdateReferencesToTheCurrentModule(ref string userStatus, ref string traceInfo, ref StatusPriorityEnum statusPriorityEnum)
        {
            bool result = true;

            Helper.WriteDebugLine("**UpdateReferencesToTheCurrentModule 0");

            traceInfo += $"\tUpdateReferencesToTheCurrentModule called, MyConnectedModuletype = {MyMasterlink.MyConnectedModuletype}\n";
            // Read once and passed to every history call. Find gives null when the unit has no
            // socket row, and that null is passed on as is.
            var ms = eFDbContext.MasterlinkSockets.Find(MyMasterlink.MasterlinkSocketId);

            switch (MyMasterlink.MyConnectedModuletype)
            {
                // An ICL 02i row is deleted rather than unlinked, since
                // UpdateReferencesToTheNewModule creates a fresh Icl each time an 02i is attached.
                // When the row is missing, the serial in the trace and the history reads Unknown?.
                case ConnectedModuletype.iclModuleWithOneProbe:
                    Helper.WriteDebugLine("**UpdateReferencesToTheCurrentModule 1");
                    Icl icl = eFDbContext.Icls.Find(MyMasterlink.ConnectedModuleId);
                    string oldLoggerSn = "Unknown?";
                    if (icl != null)
                    {
                        oldLoggerSn = icl.LoggerSN;
                        traceInfo += $"\tDeleting previous ICL module: Serial number {oldLoggerSn} \n";
                        eFDbContext.Icls.Remove(icl);
                    }

                    traceInfo += $", Previous connected module info: ";
                    string oldInfo = $"moduleType = '{MyMasterlink.MyConnectedModuletype}', serialNumber = '{oldLoggerSn}";
                    traceInfo += $"{oldInfo}\n";

                    // SourceId is the Masterlink id together with HistSource.modem, the same pair
                    // DeleteModem uses to remove a unit's history rows.
                    History h = new History()
                    {
                        CustomerId = MyMasterlink.CustomerId,
                        Description = $"Masterlink lost connection to IOB module: '{oldInfo}'",
                        MyGrade = Grade.Blue_Note_Medium,
                        OnlyShowForSupporter = true,
                        SourceId = MyMasterlink.MasterlinkId,
                        ReceivedTime = DateTime.UtcNow,
                        WhoHasDoneThis = "Masterlink",
                        myHistSource = HistSource.modem
                    };
                    string msg = AddHistoryHandler.AddHistoryAndInfoToStatus(StatusInfoType.Error, eFDbContext, h, ms);

                    // The unit is reset and saved; this save also commits the Icl removal above.
                    MyMasterlink.ConnectedModuleId = null;
                    MyMasterlink.MyConnectedModuletype = ConnectedModuletype.NoneRegistered;
                    eFDbContext.Modified(MyMasterlink);
                    eFDbContext.SaveChanges();
                    break;
                case ConnectedModuletype.IclModuleProbe1AndProbe2:
                case ConnectedModuletype.IclModuleProbe1AndVoltage:
                    var iclModule = eFDbContext.IclModules.Find(MyMasterlink.ConnectedModuleId);
                    oldLoggerSn = "Unknown?";
                    if (iclModule != null)
                    {
                        // The module is unlinked only if it still points back to this unit. If
                        // another Masterlink has already taken it over, that link is kept, and the
                        // history and trace show Unknown? as the serial.
                        if (iclModule.MasterlinkId == MyMasterlink.MasterlinkId)
                        {
                            oldLoggerSn = iclModule.LoggerSN;
                            traceInfo += $"\tUpdate reference to 'none-connected' for icl module:  {oldLoggerSn} \n";
                            Helper.WriteDebugLine("**UpdateReferencesToTheCurrentModule 3");
                            iclModule.MasterlinkId = null;
                            eFDbContext.Modified(iclModule);
                        }
                    }

                    traceInfo += $", Previous connected module info: ";
                    oldInfo = $"moduleType = '{MyMasterlink.MyConnectedModuletype}', serialNumber = '{oldLoggerSn}";
                    traceInfo += $"{oldInfo}\n";

                    h = new History()
                    {
                        CustomerId = MyMasterlink.CustomerId,
                        Description = $"Masterlink lost connection to IOB module: '{oldInfo}'",
                        MyGrade = Grade.Blue_Note_Medium,
                        OnlyShowForSupporter = true,
                        SourceId = MyMasterlink.MasterlinkId,
                        ReceivedTime = DateTime.UtcNow,
                        WhoHasDoneThis = "Masterlink",
                        myHistSource = HistSource.modem
                    };

                    msg = AddHistoryHandler.AddHistoryAndInfoToStatus(StatusInfoType.Error, eFDbContext, h, ms);

                    MyMasterlink.ConnectedModuleId = null;
                    MyMasterlink.MyConnectedModuletype = ConnectedModuletype.NoneRegistered;
                    eFDbContext.Modified(MyMasterlink);
                    eFDbContext.SaveChanges();
                    break;
                // With nothing attached, the fields are written back to the same empty state and
                // saved, with no history entry and no trace line.
                case ConnectedModuletype.NoneRegistered:

                    MyMasterlink.ConnectedModuleId = null;
                    MyMasterlink.MyConnectedModuletype = ConnectedModuletype.NoneRegistered;
                    eFDbContext.Modified(MyMasterlink);
                    eFDbContext.SaveChanges();
                    Helper.WriteDebugLine("**UpdateReferencesToTheCurrentModule 4");
                    break;
                // Same release pattern for a voltage logger, whose link back to the unit is
                // MasterlinkId.
                case ConnectedModuletype.VoltageLogger:
                    Helper.WriteDebugLine("**UpdateReferencesToTheCurrentModule 5");
                    var voltageLogger = eFDbContext.VoltageLoggers.Find(MyMasterlink.ConnectedModuleId);
                    oldLoggerSn = "Unknown?";
                    if (voltageLogger != null)
                    {
                        if (voltageLogger.MasterlinkId == MyMasterlink.MasterlinkId)
                        {
                            Helper.WriteDebugLine("**UpdateReferencesToTheCurrentModule 6");
                            oldLoggerSn = voltageLogger.LoggerSN;
                            traceInfo += $"\tUpdate reference to 'none-connected' for Voltage logger:  {oldLoggerSn} \n";
                            voltageLogger.MasterlinkId = null;
                            eFDbContext.Modified(voltageLogger);
                        }
                    }
                    traceInfo += $", Previous connected module info: ";
                    oldInfo = $"moduleType = '{MyMasterlink.MyConnectedModuletype}', serialNumber = '{oldLoggerSn}";
                    traceInfo += $"{oldInfo}\n";
                    h = new History()
                    {
                        CustomerId = MyMasterlink.CustomerId,
                        Description = $"Masterlink lost connection to IOB module: '{oldInfo}'",
                        MyGrade = Grade.Blue_Note_Medium,
                        OnlyShowForSupporter = true,
                        SourceId = MyMasterlink.MasterlinkId,
                        ReceivedTime = DateTime.UtcNow,
                        WhoHasDoneThis = "Masterlink",
                        myHistSource = HistSource.modem
                    };
                    msg = AddHistoryHandler.AddHistoryAndInfoToStatus(StatusInfoType.Error, eFDbContext, h, ms);

                    MyMasterlink.ConnectedModuleId = null;
                    MyMasterlink.MyConnectedModuletype = ConnectedModuletype.NoneRegistered;
                    eFDbContext.Modified(MyMasterlink);
                    eFDbContext.SaveChanges();

                    break;
                // Same release pattern for a TR monitor module, whose link back to the unit is
                // MyModemId.
                case ConnectedModuletype.TrMonitorModule:
                    Helper.WriteDebugLine("**UpdateReferencesToTheCurrentModule 5");
                    var trMonitorModule = eFDbContext.TrMonitorModules.Find(MyMasterlink.ConnectedModuleId);
                    oldLoggerSn = "Unknown?";
                    if (trMonitorModule != null)
                    {
                        if (trMonitorModule.MyModemId == MyMasterlink.MasterlinkId)
                        {
                            Helper.WriteDebugLine("**UpdateReferencesToTheCurrentModule 6");
                            oldLoggerSn = trMonitorModule.LoggerSN;
                            traceInfo += $"\tUpdate reference to 'none-connected' for TR monitor logger:  {oldLoggerSn} \n";
                            trMonitorModule.MyModemId = null;
                            eFDbContext.Modified(trMonitorModule);
                        }
                    }
                    traceInfo += $", Previous connected module info: ";
                    oldInfo = $"moduleType = '{MyMasterlink.MyConnectedModuletype}', serialNumber = '{oldLoggerSn}";
                    traceInfo += $"{oldInfo}\n";
                    h = new History()
                    {
                        CustomerId = MyMasterlink.CustomerId,
                        Description = $"Masterlink lost connection to IOB module: '{oldInfo}'",
                        MyGrade = Grade.Blue_Note_Medium,
                        OnlyShowForSupporter = true,
                        SourceId = MyMasterlink.MasterlinkId,
                        ReceivedTime = DateTime.UtcNow,
                        WhoHasDoneThis = "Masterlink",
                        myHistSource = HistSource.modem
                    };
                    msg = AddHistoryHandler.AddHistoryAndInfoToStatus(StatusInfoType.Error, eFDbContext, h, ms);

                    MyMasterlink.ConnectedModuleId = null;
                    MyMasterlink.MyConnectedModuletype = ConnectedModuletype.NoneRegistered;
                    eFDbContext.Modified(MyMasterlink);
                    eFDbContext.SaveChanges();

                    break;
            }


            return result;
        }



        /// <summary>
        /// Attaches the ICL module with serial newLoggerSN to this unit. It first searches this
        /// unit's customer, then the unknown customer. A match under any other customer stops the
        /// method: userStatus is set, the unit is saved as AlreadyRegistered, and false is
        /// returned. With no match at all, a new module is created for the unit's customer. A found
        /// or created module is then taken from any Masterlink holding it and linked to this unit
        /// and its customer. Example: a unit of customer 7 reporting a serial held by the unknown
        /// customer takes that module over, and the module then belongs to customer 7.
        /// </summary>
        private bool handleIclModule(ConnectedModuletype connectedModuletype, string newLoggerSN, ref string traceInfo, ref string userStatus)
        {
            bool result = true;
            Helper.WriteDebugLine("**UpdateReferencesToTheNewModule 2");
            var iclModule = eFDbContext.IclModules.Where(p => p.CustomerId == MyMasterlink.CustomerId && p.LoggerSN == newLoggerSN).FirstOrDefault();
            if (iclModule == null)
            {
                var unknownCu = DatabaseLibrary.ModelLibrary.Wrappers.CustomerWrapper.GetUnknownCustomer(eFDbContext);
                iclModule = eFDbContext.IclModules.Where(p => p.LoggerSN == newLoggerSN && p.CustomerId == unknownCu.CustomerId).FirstOrDefault();
                traceInfo += $"\ticlModule == null\n";
            }

            // Third lookup, by serial alone. The first two searches missed, so any module found
            // here belongs to a customer other than this one and the unknown customer.
            if (iclModule == null)// Modem is used by another customer
            {
                iclModule = eFDbContext.IclModules.Where(p => p.LoggerSN == newLoggerSN).FirstOrDefault();
                if (iclModule != null)
                {
                    // Modem is already used by another customer
                    Customer cus2 = eFDbContext.Custumers.Find(iclModule.CustomerId);
                    if (cus2 != null)
                    {
                        traceInfo += $"\tError: ICL module already in use for customer: {cus2.Name}\n";
                    }
                    else
                    {
                        traceInfo += $"\tError: ICL module already in use for customer that cannot be found!!: id {iclModule.CustomerId.ToString()}\n";
                    }

                    userStatus = $"Error: ICL module already in use";
                    result = false;
                    MyMasterlink.ConnectedModuleId = null;
                    MyMasterlink.MyConnectedModuletype = ConnectedModuletype.AlreadyRegistered;
                    eFDbContext.Modified(MyMasterlink);
                    // SaveChanges returns the number of rows written, which is appended to
                    // traceInfo.
                    int x = eFDbContext.SaveChanges();
                    traceInfo += $"respons from saveChanges: {x}";
                    return result;
                }
            }


            // A null module here means the serial exists under no customer, so a new module is
            // made. The first SaveChanges lets the database assign IclModuleId before the unit can
            // point at it.
            if (iclModule == null)// Modem is not in use by another customer
            {
                Helper.WriteDebugLine("**icl module is not found. Check if ML is related to unknown");
                traceInfo += $"\ticlModule == null(1)\n";
                var customerUnknown = DatabaseLibrary.ModelLibrary.Wrappers.CustomerWrapper.GetUnknownCustomer(eFDbContext);

                // create a new icl module and clear any connection to knwon ML
                // and update the reference to the ICL module
                Helper.WriteDebugLine("**We create icl module: " + newLoggerSN);
                traceInfo += $"\tcreate new iclModule == {newLoggerSN} \n";
                iclModule = new IclModule()
                {
                    CustomerId = MyMasterlink.CustomerId,
                    LoggerSN = newLoggerSN,
                    ActivationDate = DateTime.UtcNow,
                    MasterlinkId = MyMasterlink.MasterlinkId,
                    MyConnectedModuletype = connectedModuletype
                };
                eFDbContext.IclModules.Add(iclModule);
                eFDbContext.SaveChanges();
                MyMasterlink.ConnectedModuleId = iclModule.IclModuleId;
                MyMasterlink.MyConnectedModuletype = connectedModuletype;
                eFDbContext.Modified(MyMasterlink);
                eFDbContext.SaveChanges();
            }
            else
            {
                // Reached when the module was found under this customer or the unknown customer.
                // The unit is saved as NoneRegistered here and relinked by the block below.
                traceInfo += $"\ticlModule not created because the Masterlink belongs to a customer different from unknown customer. customer ID = {MyMasterlink.CustomerId.ToString()}\n";
                MyMasterlink.ConnectedModuleId = null;
                MyMasterlink.MyConnectedModuletype = ConnectedModuletype.NoneRegistered;
                eFDbContext.Modified(MyMasterlink);
                eFDbContext.SaveChanges();
            }

            // Any Masterlink still pointing at the module is set to NoneRegistered before the link
            // moves. This unit's own fields are assigned afterwards, so they are the last values
            // written even when the previous holder is this same unit. CustomerId is overwritten
            // as well, which is how a module held by the unknown customer passes to the unit's
            // customer.
            if (iclModule != null)
            {
                traceInfo += $"\ticlModule != null\n";
                if (iclModule.MasterlinkId != null)
                {
                    var ml = eFDbContext.Masterlinks.Find(iclModule.MasterlinkId);
                    if (ml != null)
                    {
                        traceInfo += $"\tRemove reference from ML : {ml.MobileID} to ICL module : {iclModule.LoggerSN} to NONE connected \n";
                        ml.ConnectedModuleId = null;
                        ml.MyConnectedModuletype = ConnectedModuletype.NoneRegistered;
                        eFDbContext.Modified(ml);
                    }
                }
                Helper.WriteDebugLine("**UpdateReferencesToTheNewModule 3");
                iclModule.MasterlinkId = MyMasterlink.MasterlinkId;
                iclModule.CustomerId = MyMasterlink.CustomerId;
                eFDbContext.Modified(iclModule);

                MyMasterlink.ConnectedModuleId = iclModule.IclModuleId;
                MyMasterlink.MyConnectedModuletype = connectedModuletype;
                eFDbContext.Modified(MyMasterlink);
                traceInfo += $"added from saveChanges {eFDbContext.SaveChanges().ToString()}";
            }
            else
            {
                Helper.WriteDebugLine("**UpdateReferencesToTheNewModule 4");
                traceInfo += $"\tError: No {connectedModuletype.ToString()} found or created \n";
                userStatus = $"Error: No {connectedModuletype.ToString()} found or created";
                result = false;
                MyMasterlink.ConnectedModuleId = null;
                MyMasterlink.MyConnectedModuletype = ConnectedModuletype.NoneRegistered;
                eFDbContext.Modified(MyMasterlink);
                traceInfo += $"added from saveChanges {eFDbContext.SaveChanges().ToString()}";
            }
            return result;
        }

        /// <summary>
        /// Attaches the module the unit now reports. ICL modules go through handleIclModule, and an
        /// ICL 02i always gets a new Icl row. Voltage loggers and TR modules follow the same
        /// three-step search as handleIclModule, written inline. False is returned for
        /// NoneRegistered and for a voltage logger or TR module owned by another customer. For the
        /// ICL types the result stays true whatever handleIclModule reports, so callers see that
        /// outcome through userStatus and the unit's MyConnectedModuletype.
        /// </summary>
        public bool UpdateReferencesToTheNewModule(ConnectedModuletype newConnectedModuletype, string newLoggerSN, ref string userStatus, ref string traceInfo, ref StatusPriorityEnum statusPriorityEnum)
        {
            bool result = true;
            Masterlink masterlinkFound = null;

            Helper.WriteDebugLine("**UpdateReferencesToTheNewModule 0");

            traceInfo += $"\t**UpdateReferencesToTheNewModule called: newConnectedModuletype = {newConnectedModuletype.ToString()}\n";
            switch (newConnectedModuletype)
            {
                case ConnectedModuletype.IclModuleProbe1AndVoltage:
                    handleIclModule(ConnectedModuletype.IclModuleProbe1AndVoltage, newLoggerSN, ref traceInfo, ref userStatus);
                    break;
                // A new Icl is built from the unit's own id, MobileID and customer, whatever
                // serial was reported. The first save gives the row its IclId, which the second
                // save stores on the unit.
                case ConnectedModuletype.iclModuleWithOneProbe: // icl_wide
                    Helper.WriteDebugLine("**UpdateReferencesToTheNewModule 1");
                    traceInfo += $", Connected Module: New ICL-02i";
                    Icl icl_wide = new Icl(1000, MyMasterlink.MasterlinkId, MyMasterlink.MobileID, MyMasterlink.CustomerId, ModemType.IridiumModem1);
                    eFDbContext.Icls.Add(icl_wide);
                    eFDbContext.SaveChanges();
                    MyMasterlink.ConnectedModuleId = icl_wide.IclId;
                    MyMasterlink.MyConnectedModuletype = ConnectedModuletype.iclModuleWithOneProbe;
                    eFDbContext.Modified(MyMasterlink);
                    eFDbContext.SaveChanges();
                    break;
                case ConnectedModuletype.IclModuleProbe1AndProbe2:
                    handleIclModule(ConnectedModuletype.IclModuleProbe1AndProbe2, newLoggerSN, ref traceInfo, ref userStatus);
                    break;
                // Only this case sets statusPriorityEnum, to Neutral_Normal, so a missing module
                // is reported as a warning while false is returned.
                case ConnectedModuletype.NoneRegistered:
                    Helper.WriteDebugLine("**UpdateReferencesToTheNewModule 5");
                    traceInfo += $", WARNING: No Connected Module detected\n";
                    userStatus = $"WARNING: No Connected Module detected";
                    result = false;
                    statusPriorityEnum = StatusPriorityEnum.Neutral_Normal;
                    MyMasterlink.ConnectedModuleId = null;
                    MyMasterlink.MyConnectedModuletype = ConnectedModuletype.NoneRegistered;
                    eFDbContext.Modified(MyMasterlink);
                    eFDbContext.SaveChanges();
                    break;
                // Search order: this customer's logger with the serial, then the unknown
                // customer's. For example, if customer 7's unit reports serial S and S belongs
                // only to customer 3, both searches miss. The serial-only search below then finds
                // customer 3's logger, which ends in the already-in-use error.
                case ConnectedModuletype.VoltageLogger:
                    var voltageLogger1 = eFDbContext.VoltageLoggers.Where(p => p.CustomerId == MyMasterlink.CustomerId && p.LoggerSN == newLoggerSN).FirstOrDefault();
                    Helper.WriteDebugLine("**UpdateReferencesToTheNewModule 6");
                    if (voltageLogger1 == null)
                    {
                        Helper.WriteDebugLine("**UpdateReferencesToTheNewModule 7");
                        var customerUnknown = DatabaseLibrary.ModelLibrary.Wrappers.CustomerWrapper.GetUnknownCustomer(eFDbContext);
                        voltageLogger1 = eFDbContext.VoltageLoggers.Where(p => p.LoggerSN == newLoggerSN && p.CustomerId == customerUnknown.CustomerId).FirstOrDefault();
                        traceInfo += $"\tvoltageLogger1 == null\n";
                    }

                    if (voltageLogger1 == null)
                    {
                        // Is the voltage logger used by another customer
                        voltageLogger1 = eFDbContext.VoltageLoggers.Where(p => p.LoggerSN == newLoggerSN).FirstOrDefault();
                        if (voltageLogger1 != null)
                        {
                            Customer cus2 = eFDbContext.Custumers.Find(voltageLogger1.CustomerId);
                            if (cus2 != null)
                            {
                                traceInfo += $"\tError: Voltage logger module already in use for customer: {cus2.Name}\n";
                            }
                            else
                            {
                                traceInfo += $"\tError: Voltage logger module already in use for customer that cannot be found!!: id {voltageLogger1.CustomerId.ToString()}\n";
                            }

                            userStatus = $"Error: Voltage logger module already in use";
                            result = false;
                            MyMasterlink.ConnectedModuleId = null;
                            MyMasterlink.MyConnectedModuletype = ConnectedModuletype.AlreadyRegistered;
                            eFDbContext.Modified(MyMasterlink);
                            traceInfo += $"added from saveChanges {eFDbContext.SaveChanges().ToString()}";
                            // break leaves the switch at once, so the unit stays AlreadyRegistered
                            // and false is returned without the create or takeover steps below.
                            break;
                        }
                    }

                    // The serial exists under no customer, so a new logger is created that already
                    // points at this unit. Saving first gives it the VoltageLoggerId that the unit
                    // then stores.
                    if (voltageLogger1 == null)
                    {
                        // Modem is not in use by another customer
                        DatabaseLibrary.ModelLibrary.Wrappers.CustomerWrapper.GetUnknownCustomer(eFDbContext);

                        traceInfo += $"\tThe voltage logger module is not used by another Customer and therefore we can create voltage logger Module == {newLoggerSN} \n";
                        VoltageLogger voltageLogger = new VoltageLogger()
                        {
                            CustomerId = MyMasterlink.CustomerId,
                            LoggerSN = newLoggerSN,
                            ActivationDate = DateTime.UtcNow,
                            MasterlinkId = MyMasterlink.MasterlinkId
                        };
                        eFDbContext.VoltageLoggers.Add(voltageLogger);
                        eFDbContext.SaveChanges();
                        MyMasterlink.ConnectedModuleId = voltageLogger.VoltageLoggerId;
                        MyMasterlink.MyConnectedModuletype = ConnectedModuletype.VoltageLogger;
                        eFDbContext.Modified(MyMasterlink);
                        eFDbContext.SaveChanges();
                    }
                    else
                    {
                        // Modem is already in use, check which masterlink is referring to it
                        Helper.WriteDebugLine("**UpdateReferencesToTheNewModule 8");
                        traceInfo += $"\tvoltageLogger1 != null\n";
                        if (voltageLogger1.MasterlinkId != null)
                        {
                            // set reference from other ML to NOT connected.
                            masterlinkFound = eFDbContext.Masterlinks.Find(voltageLogger1.MasterlinkId);
                            if (masterlinkFound != null)
                            {
                                traceInfo += $"\tRemove reference from ML : {masterlinkFound.MobileID} to voltageLogger1 : {voltageLogger1.LoggerSN} to NONE connected \n";
                                masterlinkFound.ConnectedModuleId = null;
                                masterlinkFound.MyConnectedModuletype = ConnectedModuletype.NoneRegistered;
                            }
                            eFDbContext.Modified(masterlinkFound);
                        }
                        // Update reference to the loggers
                        voltageLogger1.MasterlinkId = MyMasterlink.MasterlinkId;
                        voltageLogger1.CustomerId = MyMasterlink.CustomerId;
                        eFDbContext.Modified(voltageLogger1);

                        MyMasterlink.ConnectedModuleId = voltageLogger1.VoltageLoggerId;
                        MyMasterlink.MyConnectedModuletype = ConnectedModuletype.VoltageLogger;
                        eFDbContext.Modified(MyMasterlink);
                        traceInfo += $"added from saveChanges {eFDbContext.SaveChanges().ToString()}";
                    }
                    break;
                // Same search, error, create and takeover steps as the voltage logger, with
                // MyModemId as the module's link to a Masterlink. A newly created module gets only
                // the customer, the serial and the unit id.
                case ConnectedModuletype.TrMonitorModule:
                    var trMonitorModule1 = eFDbContext.TrMonitorModules.Where(p => p.CustomerId == MyMasterlink.CustomerId && p.LoggerSN == newLoggerSN).FirstOrDefault();
                    Helper.WriteDebugLine("**UpdateReferencesToTheNewModule 6");
                    if (trMonitorModule1 == null)
                    {
                        Helper.WriteDebugLine("**UpdateReferencesToTheNewModule 7");
                        var customerUnknown = DatabaseLibrary.ModelLibrary.Wrappers.CustomerWrapper.GetUnknownCustomer(eFDbContext);
                        trMonitorModule1 = eFDbContext.TrMonitorModules.Where(p => p.LoggerSN == newLoggerSN && p.CustomerId == customerUnknown.CustomerId).FirstOrDefault();
                        traceInfo += $"\trMonitorModule == null\n";
                    }

                    if (trMonitorModule1 == null)
                    {
                        // Is the TR monitor module used by another customer
                        trMonitorModule1 = eFDbContext.TrMonitorModules.Where(p => p.LoggerSN == newLoggerSN).FirstOrDefault();
                        if (trMonitorModule1 != null)
                        {
                            Customer cus2 = eFDbContext.Custumers.Find(trMonitorModule1.CustomerId);
                            if (cus2 != null)
                            {
                                traceInfo += $"\tError: TR Monitor module logger module already in use for customer: {cus2.Name}\n";
                            }
                            else
                            {
                                traceInfo += $"\tError: TR Monitor logger module already in use for customer that cannot be found!!: id {trMonitorModule1.CustomerId.ToString()}\n";
                            }

                            userStatus = $"Error: TR Monitor module already in use";
                            result = false;
                            MyMasterlink.ConnectedModuleId = null;
                            MyMasterlink.MyConnectedModuletype = ConnectedModuletype.AlreadyRegistered;
                            eFDbContext.Modified(MyMasterlink);
                            traceInfo += $"added from saveChanges {eFDbContext.SaveChanges().ToString()}";
                            break;
                        }
                    }

                    if (trMonitorModule1 == null)
                    {
                        // The trMonitorModule is not existing, create a new one
                        DatabaseLibrary.ModelLibrary.Wrappers.CustomerWrapper.GetUnknownCustomer(eFDbContext);

                        traceInfo += $"\tThe Tr monitor logger module is not used by another Customer and therefore we can create Monitor logger Module == {newLoggerSN} \n";
                        trMonitorModule1 = new TrMonitorModule()
                        {
                            CustomerId = MyMasterlink.CustomerId,
                            LoggerSN = newLoggerSN,
                            MyModemId = MyMasterlink.MasterlinkId
                        };
                        eFDbContext.TrMonitorModules.Add(trMonitorModule1);
                        eFDbContext.SaveChanges();
                        MyMasterlink.ConnectedModuleId = trMonitorModule1.TrMonitorModuleId;
                        MyMasterlink.MyConnectedModuletype = ConnectedModuletype.TrMonitorModule;
                        eFDbContext.Modified(MyMasterlink);
                        eFDbContext.SaveChanges();
                    }
                    else
                    {
                        // Modem is already in use, check which masterlink is referring to it
                        Helper.WriteDebugLine("**UpdateReferencesToTheNewModule 8");
                        traceInfo += $"\trMonitorModule != null\n";
                        if (trMonitorModule1.MyModemId != null)
                        {
                            // set reference from other ML to NOT connected.
                            masterlinkFound = eFDbContext.Masterlinks.Find(trMonitorModule1.MyModemId);
                            if (masterlinkFound != null)
                            {
                                traceInfo += $"\tRemove reference from ML : {masterlinkFound.MobileID} to Tr Monitor Module : {trMonitorModule1.LoggerSN} to NONE connected \n";
                                masterlinkFound.ConnectedModuleId = null;
                                masterlinkFound.MyConnectedModuletype = ConnectedModuletype.NoneRegistered;
                                eFDbContext.Modified(masterlinkFound);
                            }
                        }
                        // Update reference to the loggers
                        trMonitorModule1.MyModemId = MyMasterlink.MasterlinkId;
                        trMonitorModule1.CustomerId = MyMasterlink.CustomerId;
                        eFDbContext.Modified(trMonitorModule1);

                        MyMasterlink.ConnectedModuleId = trMonitorModule1.TrMonitorModuleId;
                        MyMasterlink.MyConnectedModuletype = ConnectedModuletype.TrMonitorModule;
                        eFDbContext.Modified(MyMasterlink);
                        traceInfo += $"added from saveChanges {eFDbContext.SaveChanges().ToString()}";
                    }
                    break;
                // AlreadyRegistered and any other type not listed leave the unit unchanged and
                // return true.
                default:
                    break;
            }

            return result;
        }

        /// <summary>
        /// Creates the socket and position rows the unit points to and stores their ids on the
        /// unit. It needs an already saved unit, since the socket records MyMasterlinkId. Three
        /// saves are made in order: the socket, to obtain MasterlinkSocketId; the position, to
        /// obtain PositionId; then the unit holding both ids. A PositionId of 0 after reloading
        /// raises an exception before the unit is saved, leaving the socket and position rows in
        /// place.
        /// </summary>
        public void CreateMasterlinkSocketAndPosInfo()
        {
            MasterlinkSocket ms = new MasterlinkSocket()
            {
                MyMasterlinkId = MyMasterlink.MasterlinkId,
                ReceivedTime = DateTime.UtcNow
            };
            eFDbContext.MasterlinkSockets.Add(ms);
            eFDbContext.SaveChanges();// skal bruges til at generere masterlinksocketid
            MyMasterlink.MasterlinkSocketId = ms.MasterlinkSocketId;

            // The position starts with LastUpdated set to Helper.MyNotSetValue and
            // PositionFoundOrDefined false, marking a unit that has not reported a location.
            Position ps = new Position
            {
                LastUpdated = Helper.MyNotSetValue,
                PositionFoundOrDefined = false

            };
            eFDbContext.Positions.Add(ps);
            eFDbContext.SaveChanges();// skal bruges til at generere PositionId
            // Reloading overwrites the in-memory position with the stored row, so the id checked
            // next is the one the database holds.
            eFDbContext.Reload(ps);// Forces an entity to be reloaded from the database
            MyMasterlink.PositionId = ps.PositionId;
            if (MyMasterlink.PositionId == 0)// Fejltjek
            {
                throw new Exception("FEJL: ps.PositionId== 0");
            }

            eFDbContext.Modified(MyMasterlink);
            eFDbContext.SaveChanges();// skal bruges til at generere masterlinkid

            // HUSK der gemmes 2 gange i masterlinksocket og i masterlinkid
        }

        /// <summary>
        /// Creates and saves a new unit with the given MobileID for customer. When customer is null
        /// it uses the unknown customer instead, creating that customer first if it does not exist.
        /// The unit starts with nothing attached, then gets its socket and position. Any exception
        /// is logged, not rethrown, and MyMasterlink is set to null, so callers must check
        /// MyMasterlink afterwards. Rows already saved before the failure, such as the unit itself,
        /// remain in the database.
        /// </summary>
        public void SetDefaultValues_And_CreateMLSocket_And_Pos(string myMobileId, Customer customer)
        {
            try
            {
                Customer selectedCustomer;
                if (customer != null)
                {
                    selectedCustomer = customer;
                }
                else // Select  Unknow customer if none is given as parameter
                {
                    Customer custumerUnknown = DatabaseLibrary.ModelLibrary.Wrappers.CustomerWrapper.GetUnknownCustomer(eFDbContext);
                    // If the unknown customer does not exist, create it
                    if (custumerUnknown == null)
                    {
                        custumerUnknown = new Customer()
                        {
                            CustomerId = 0,
                            Name = Helper.UnknownCustomerName

                        };
                        eFDbContext.Custumers.Add(custumerUnknown);
                        eFDbContext.SaveChanges();// skal bruges til at generere CustomerID
                    }
                    selectedCustomer = custumerUnknown;
                }

                // create Masterlink
                MyMasterlink = new Masterlink();
                MyMasterlink.CustomerId = selectedCustomer.CustomerId;
                MyMasterlink.MobileID = myMobileId;

                MyMasterlink.ActivationDate = DateTime.UtcNow;
                MyMasterlink.ConnectedModuleId = null;
                MyMasterlink.MyConnectedModuletype = ConnectedModuletype.NoneRegistered;
                eFDbContext.Masterlinks.Add(MyMasterlink);
                // This save must come before CreateMasterlinkSocketAndPosInfo, which writes
                // MasterlinkId into the socket row. An id of 0 after it means no id was assigned,
                // and the throw below ends the method through the catch.
                eFDbContext.SaveChanges();// skal bruges til at generere masterlinkid (skal gemmes 2 gange, fordi der skal bruges masterlinkIde når MasterlinkSocketId skal oprettes)

                if (MyMasterlink.MasterlinkId == 0)
                {
                    throw new Exception("FEJL: MyMasterlink.MasterlinkId  == 0");
                }

                // Reset socket infor which normally is kept for history purpose
                CreateMasterlinkSocketAndPosInfo();

            }
            catch (Exception ex)
            {
                // Interpolating ex puts the whole exception text, including its stack trace, into
                // the log message.
                string s = $"Error when calling: SetDefaultValues_And_CreateMLSocket_And_Pos({myMobileId}), : '{ex}";

                MyMasterlink = null;
                DatabaseLibrary.ModelLibrary.MWebLogger.Log(DateTime.UtcNow, ModelLibrary.DataClasses.LogSeverity.Error, Helper.System, s);
            }
        }

        /// <summary>
        /// Describes the attached voltage logger, ICL module or TR module as a short text and gives
        /// its serial through nameOnConnectedModule. Null is returned when there is no
        /// ConnectedModuleId, when the row is missing, or for any other type, including
        /// iclModuleWithOneProbe. The ActivationDate update is only marked Modified, not saved; the
        /// next SaveChanges on the context writes it.
        /// </summary>
        public string ConnectedModuleInformation(out string nameOnConnectedModule)
        {
            MyMasterlink.ActivationDate = System.DateTime.UtcNow;
            eFDbContext.Modified(MyMasterlink);

            string connectedModuleInformation = null;
            nameOnConnectedModule = null;
            if (MyMasterlink.ConnectedModuleId != null)
            {
                switch (MyMasterlink.MyConnectedModuletype)
                {
                    case ConnectedModuletype.VoltageLogger:
                        VoltageLogger voltageLogger = eFDbContext.VoltageLoggers.Find(MyMasterlink.ConnectedModuleId);
                        if (voltageLogger != null)
                        {
                            connectedModuleInformation = $"Voltage logger: '{voltageLogger.LoggerSN}'";
                            nameOnConnectedModule = voltageLogger.LoggerSN;
                        }

                        break;

                    case ConnectedModuletype.IclModuleProbe1AndProbe2:
                    case ConnectedModuletype.IclModuleProbe1AndVoltage:
                        IclModule iclModule = eFDbContext.IclModules.Find(MyMasterlink.ConnectedModuleId);
                        if (iclModule != null)
                        {
                            connectedModuleInformation = $"ICL module: '{iclModule.LoggerSN}'";
                            nameOnConnectedModule = iclModule.LoggerSN;
                        }
                        break;

                    case ConnectedModuletype.TrMonitorModule:
                        TrMonitorModule trMonitorModule = eFDbContext.TrMonitorModules.Find(MyMasterlink.ConnectedModuleId);
                        if (trMonitorModule != null)
                        {
                            connectedModuleInformation = $"TRM module: '{trMonitorModule.LoggerSN}'";
                            nameOnConnectedModule = trMonitorModule.LoggerSN;
                        }
                        break;


                }

            }


            return connectedModuleInformation;
        }

        /// <summary>
        /// Deletes the attached module row, first detaching the sensor tag it points to. That is
        /// the voltage tag through MyComponentId, the Lcs tag through ProbeId2 for the ICL_C
        /// variant, or the TR tag through MyComponentId; the ICL two-probe variant has no tag step.
        /// Each delete is saved inside its case, and that save also writes the ActivationDate
        /// change marked at the top.
        /// </summary>
        public string DeleteConnectedModule()
        {
            MyMasterlink.ActivationDate = System.DateTime.UtcNow;
            eFDbContext.Modified(MyMasterlink);

            string connectedModuleInformation = null;
            if (MyMasterlink.ConnectedModuleId != null)
            {
                switch (MyMasterlink.MyConnectedModuletype)
                {
                    case ConnectedModuletype.VoltageLogger:
                        VoltageLogger voltageLogger = eFDbContext.VoltageLoggers.Find(MyMasterlink.ConnectedModuleId);
                        if (voltageLogger != null)
                        {
                            VoltageSensorTag voltageSensors = eFDbContext.VoltageSensorTags.Find(voltageLogger.MyComponentId);
                            if (voltageSensors != null)
                            {
                                voltageSensors.SensorId = null;
                                eFDbContext.Modified(voltageSensors);
                            }
                            eFDbContext.VoltageLoggers.Remove(voltageLogger);
                            eFDbContext.SaveChanges();
                        }

                        break;
                    case ConnectedModuletype.IclModuleProbe1AndVoltage:
                        IclModule iclModule = eFDbContext.IclModules.Find(MyMasterlink.ConnectedModuleId);
                        if (iclModule != null)
                        {
                            LcsSensorTag lcsSensor = eFDbContext.LcsSensorTags.Find(iclModule.ProbeId2);
                            if (lcsSensor != null)
                            {
                                lcsSensor.SensorId = null;
                                eFDbContext.Modified(lcsSensor);
                            }
                            eFDbContext.IclModules.Remove(iclModule);
                            eFDbContext.SaveChanges();
                        }
                        break;
                    case ConnectedModuletype.IclModuleProbe1AndProbe2:
                        IclModule iclModule2 = eFDbContext.IclModules.Find(MyMasterlink.ConnectedModuleId);
                        if (iclModule2 != null)
                        {
                            eFDbContext.IclModules.Remove(iclModule2);
                            eFDbContext.SaveChanges();
                        }
                        break;

                    case ConnectedModuletype.TrMonitorModule:
                        TrMonitorModule trMonitorModule = eFDbContext.TrMonitorModules.Find(MyMasterlink.ConnectedModuleId);
                        if (trMonitorModule != null)
                        {
                            TrSensorTag trSensors = eFDbContext.TrSensorTags.Find(trMonitorModule.MyComponentId);
                            if (trSensors != null)
                            {
                                trSensors.SensorId = null;
                                eFDbContext.Modified(trSensors);
                            }
                            eFDbContext.TrMonitorModules.Remove(trMonitorModule);
                            eFDbContext.SaveChanges();
                        }
                        break;


                }

            }


            return connectedModuleInformation;
        }

        /// <summary>
        /// Collects the tags that the attached module's sensors are placed on, at most two, one per
        /// channel. Voltage and TR modules add a tag only when their selected component type is the
        /// matching sensor. The ICL module variants follow ProbeId1 into Probes and ProbeId2 into
        /// Probes or LcsSensorTags; the ICL 02i matches probes by serial. A missing module, sensor
        /// or tag just leaves that entry out, so an empty list means nothing could be followed.
        /// </summary>
        public List<Tag> FindTagWhereThisMasterlinkIsConnected()
        {
            Icl icl;
            List<Tag> tags = new List<Tag>();
            Console.WriteLine("FindTagWhereThisMasterlinkIsConnected  kaldt");
            IclModule iclModule = null;
            if (MyMasterlink.ConnectedModuleId != null)
            {
                switch (MyMasterlink.MyConnectedModuletype)
                {
                    case ConnectedModuletype.VoltageLogger:
                        Console.WriteLine("FindTagWhereThisMasterlinkIsConnected  VOL");
                        VoltageLogger voltageLogger = eFDbContext.VoltageLoggers.Find(MyMasterlink.ConnectedModuleId);
                        if ((voltageLogger != null) && (voltageLogger.MySelectedCompentType == SelectedComponentType.Voltage_1))
                        {
                            VoltageSensorTag voltageSensor = eFDbContext.VoltageSensorTags.Find(voltageLogger.MyComponentId);
                            if ((voltageSensor != null) && (voltageSensor.TagId != null))
                            {
                                Tag tag = eFDbContext.Tags.Find(voltageSensor.TagId);
                                if (tag != null)
                                {
                                    tags.Add(tag);
                                }
                            }
                        }
                        break;
                    case ConnectedModuletype.TrMonitorModule:
                        Console.WriteLine("FindTagWhereThisMasterlinkIsConnected  TRM");
                        TrMonitorModule trMonitorModule = eFDbContext.TrMonitorModules.Find(MyMasterlink.ConnectedModuleId);
                        if ((trMonitorModule != null) && (trMonitorModule.MySelectedCompentType == SelectedComponentType.TRMonitor_1))
                        {
                            TrSensorTag trSensor = eFDbContext.TrSensorTags.Find(trMonitorModule.MyComponentId);
                            if ((trSensor != null) && (trSensor.TagId != null))
                            {
                                Tag tag = eFDbContext.Tags.Find(trSensor.TagId);
                                if (tag != null)
                                {
                                    tags.Add(tag);
                                }
                            }
                        }
                        break;

                    case ConnectedModuletype.IclModuleProbe1AndProbe2:
                        Console.WriteLine("FindTagWhereThisMasterlinkIsConnected  ICL_Module");
                        iclModule = eFDbContext.IclModules.Find(MyMasterlink.ConnectedModuleId);
                        if (iclModule != null)
                        {
                            Probe probe = null;
                            if (iclModule.ProbeId1 != null)
                            {
                                probe = eFDbContext.Probes.Find(iclModule.ProbeId1);
                                if (probe != null)
                                {
                                    if (probe.TagId != null)
                                    {
                                        Tag tag = eFDbContext.Tags.Find(probe.TagId);
                                        if (tag != null)
                                        {
                                            tags.Add(tag);
                                        }

                                    }

                                }
                            }
                            if (iclModule.ProbeId2 != null)
                            {
                                probe = eFDbContext.Probes.Find(iclModule.ProbeId2);
                                if ((probe != null) && (probe.TagId != null))
                                {
                                    Tag tag = eFDbContext.Tags.Find(probe.TagId);
                                    if (tag != null)
                                    {
                                        tags.Add(tag);
                                    }

                                }
                            }

                        }


                        break;
                    case ConnectedModuletype.IclModuleProbe1AndVoltage:
                        Console.WriteLine("FindTagWhereThisMasterlinkIsConnected  ICL_C");
                        iclModule = eFDbContext.IclModules.Find(MyMasterlink.ConnectedModuleId);
                        if (iclModule != null)
                        {
                            Probe probe = null;
                            if (iclModule.ProbeId1 != null)
                            {
                                probe = eFDbContext.Probes.Find(iclModule.ProbeId1);
                                if (probe != null)
                                {
                                    if (probe.TagId != null)
                                    {
                                        Tag tag = eFDbContext.Tags.Find(probe.TagId);
                                        if (tag != null)
                                        {
                                            tags.Add(tag);
                                        }


                                    }
                                }
                            }
                            if (iclModule.ProbeId2 != null)
                            {
                                LcsSensorTag lcsSensorTags = eFDbContext.LcsSensorTags.Find(iclModule.ProbeId2);
                                if ((lcsSensorTags != null) && (lcsSensorTags.TagId != null))
                                {
                                    Tag tag = eFDbContext.Tags.Find(lcsSensorTags.TagId);
                                    if (tag != null)
                                    {
                                        tags.Add(tag);
                                    }

                                }

                            }
                        }
                        break;

                    case ConnectedModuletype.iclModuleWithOneProbe:
                        Console.WriteLine("FindTagWhereThisMasterlinkIsConnected  ICL_02i");
                        icl = eFDbContext.Icls.Find(MyMasterlink.ConnectedModuleId);

                        if (icl != null)
                        {
                            Console.WriteLine("FindTagWhereThisMasterlinkIsConnected  icl != null, icl." + icl.Probe1SN + ", icl.Probe2SN =" + icl.Probe2SN);

                            // The 02i stores probe serials rather than ids. The probe is therefore
                            // found by serial, limited to the unit's customer, taking the first
                            // match.
                            Probe probe = eFDbContext.Probes.Where(p => p.SerialNo == icl.Probe1SN && p.CustomerId == MyMasterlink.CustomerId).FirstOrDefault();
                            if (probe != null)
                            {
                                if ((probe.TagId != null) && (probe != null))
                                {
                                    if (probe.TagId != null)
                                    {
                                        Tag tag = eFDbContext.Tags.Find(probe.TagId);
                                        if (tag != null)
                                        {
                                            tags.Add(tag);
                                        }
                                    }
                                }
                            }

                            probe = eFDbContext.Probes.Where(p => p.SerialNo == icl.Probe2SN && p.CustomerId == MyMasterlink.CustomerId).FirstOrDefault();
                            if ((probe != null) && (probe != null))
                            {
                                if (probe.TagId != null)
                                {
                                    Tag tag = eFDbContext.Tags.Find(probe.TagId);
                                    if (tag != null)
                                    {
                                        tags.Add(tag);
                                    }
                                }
                            }
                        }
                        break;
                    default:
                        break;
                }
            }


            return tags;
        }
        /// <summary>
        /// Deletes the unit and the rows tied to it, in this order. First the attached module goes;
        /// when ConnectedModuleInformation finds none, references are updated through
        /// Masterlinks.UpdateReferencesIfNeeded with NoneRegistered instead. Then come the socket,
        /// the session logs, the position through the repository, and the history rows with this
        /// unit as modem source. Finally the unit itself is removed, and MyMasterlink is null
        /// afterwards.
        /// </summary>
        public void DeleteModem()
        {
            // Only the types ConnectedModuleInformation describes are deleted here. An ICL 02i or
            // a missing module row gives null and takes the other branch.
            var x = ConnectedModuleInformation(out string name) ;
            if (x != null)
            {
                DeleteConnectedModule();
            }
            else
            {
                string functionStatus;
                string traceInfo;
                ModelLibrary.Models.StatusPriorityEnum statusPriorityEnum;

                IMasterlinks masterlinks = new Masterlinks(eFDbContext, null);
                masterlinks.UpdateReferencesIfNeeded(ConnectedModuletype.NoneRegistered, null, out functionStatus, out traceInfo, out statusPriorityEnum, MyMasterlink, null);
            }


            if (MyMasterlink.MasterlinkSocketId != null)
            {
                MasterlinkSocket ms = eFDbContext.MasterlinkSockets.Find(MyMasterlink.MasterlinkSocketId);
                if (ms != null)
                {
                    eFDbContext.MasterlinkSockets.Remove(ms);
                    eFDbContext.SaveChanges();
                }
            }

            // remove all masterlink live system logging
            eFDbContext.MasterlinkSessionLogs.RemoveRange(eFDbContext.MasterlinkSessionLogs.Where(p => p.MasterlinkId == MyMasterlink.MasterlinkId));
            eFDbContext.SaveChanges();

            if (MyMasterlink.PositionId != null)
            {
                repository.DelPosition((int)MyMasterlink.PositionId);
            }

            // remove all historys
            eFDbContext.Historys.RemoveRange(eFDbContext.Historys.Where(p => p.SourceId == MyMasterlink.MasterlinkId && p.myHistSource == HistSource.modem));
            eFDbContext.SaveChanges();

            eFDbContext.Masterlinks.Remove(MyMasterlink);
            eFDbContext.SaveChanges();

            MyMasterlink = null;

        }

        public void SetWebStatus(string errorToshowInWeb)
        {
        }

        /// <summary>
        /// One status row per customer and modem type over all Masterlinks: how many units the
        /// customer has and how many of them delivered a loggerline in the day up to
        /// timeForCreation (as recorded on the unit's socket). Every row is stamped with
        /// timeForCreation, so the rows of one report are stored and read back together.
        /// </summary>
        public List<DataClasses.EllanexsStatusCustomerName> GetModemStatusForAllCustomers(DateTime timeForCreation)
        {
            // The window covers the 24 hours up to timeForCreation, both ends included. For a
            // timeForCreation of noon on one day, a loggerline at noon the day before counts, and
            // a null timestamp never does.
            DateTime activeSince = timeForCreation.AddDays(-1);
            // All units are loaded into memory and grouped there. Only the active socket ids are
            // filtered in the database, then copied into a HashSet for fast membership tests.
            var masterlinks = eFDbContext.Masterlinks.ToList();
            var activeSocketIds = new HashSet<int>(eFDbContext.MasterlinkSockets
                .Where(s => s.TimeStampForLatestReceivedLoggerline >= activeSince && s.TimeStampForLatestReceivedLoggerline <= timeForCreation)
                .Select(s => s.MasterlinkSocketId)
                .ToList());

            var result = new List<DataClasses.EllanexsStatusCustomerName>();
            // Groups are ordered by customer id. For one customer with several modem types, the
            // types keep the order in which they first appear in the loaded units, since GroupBy
            // yields groups in first-seen order and OrderBy is stable.
            foreach (var group in masterlinks.GroupBy(m => new { m.CustomerId, m.MyType }).OrderBy(g => g.Key.CustomerId))
            {
                // A customer id with no customer row still gets a status row, with a null
                // CustomerName.
                Customer customer = eFDbContext.Custumers.Find(group.Key.CustomerId);
                // A unit counts as active only when it has a socket id and that socket is in the
                // active set. Units without a socket count in NbOfModems but never in
                // NbOfActiveModems.
                result.Add(new DataClasses.EllanexsStatusCustomerName
                {
                    CustomerName = customer?.Name,
                    EllanexsStatusCustomer = new EllanexsStatusCustomer
                    {
                        CustomerId = group.Key.CustomerId,
                        TimeForCreation = timeForCreation,
                        ModemType = group.Key.MyType,
                        NbOfModems = group.Count(),
                        NbOfActiveModems = group.Count(m => m.MasterlinkSocketId.HasValue && activeSocketIds.Contains(m.MasterlinkSocketId.Value))
                    }
                });
            }
            return result;
        }
    }
}
