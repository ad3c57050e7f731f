/*
 * Names kinds of logged events. No member has an explicit value, so they are numbered from 0 in
 * declaration order, and inserting a member shifts the numbers of every member after it.
 */
namespace ModelLibrary.Models
{
    public enum EventType
    {
        ProbeLogLines,
        ProbeAndLcsLogLines,
        VoltageLogLines,
        ModemAdded,
        ModemRemoved,
        ActivationDateModified,
        MasterLinkIntensiveModeEnabled,
        MasterLinkIntensiveModeDisabled,
        MasterLinkIntensiveModeCommandedAtCall,
        MasterLinkNonIntensiveModeCommandedAtCall,
        EllanexSleepTimeChanged,
        LifeCycleStatusChanged,
        CampaignEnabledForMasterLink,
    }
}
