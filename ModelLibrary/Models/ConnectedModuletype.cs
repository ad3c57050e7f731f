/*
 * Lists module types from NotSet (0) to TrMonitorModule (10). The last five names are aliases with
 * the values of earlier members, so ToString on such a value may return either name.
 */
namespace ModelLibrary.Models
{
    public enum ConnectedModuletype
    {
        NotSet,
        NoneRegistered,
        AlreadyRegistered,
        UnKnown,
        ICL,
        iclModuleWithOneProbe,
        IclModuleProbe1AndProbe2,
        IclModuleProbe1AndVoltage,
        TwoProbeModule,
        VoltageLogger,
        TrMonitorModule,
        // The names GetLoggerHandler.GetLogger switches on, for the module types MasterlinkWrapper stores.
        ICL_02i = iclModuleWithOneProbe,
        VOL = VoltageLogger,
        ICL_Module = IclModuleProbe1AndProbe2,
        ICL_PortEx = IclModuleProbe1AndVoltage,
        TrMonitor_CC1 = TrMonitorModule,
    }
}
