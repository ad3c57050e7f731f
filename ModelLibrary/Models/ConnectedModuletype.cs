namespace ModelLibrary.Models
{
    public enum ConnectedModuletype
    {
        NotSet,
        NoneRegistered,
        AlreadyRegistered,
        UnKnown,
        ICL,
        ICL_02i,
        ICL_Module,
        ICL_PortEx,
        iclModuleWithOneProbe,
        IclModuleProbe1AndProbe2,
        IclModuleProbe1AndVoltage,
        TwoProbeModule,
        VoltageLogger,
        VOL,
        TrMonitorModule,
        TrMonitor_CC1,
    }
}
