/*
 * Decides reference updates between a previous and a new Masterlink, returning a bool and giving
 * status, trace text and priority through out parameters.
 */
using ModelLibrary.DataClasses;
using ModelLibrary.Models;


namespace DatabaseLibrary.ModelLibrary.Interfaces
{
    public interface IMasterlinks
    {
        bool UpdateReferencesIfNeeded(ConnectedModuletype connectedModuletypeNow, string loggerSnNow, out string userStatus, out string traceInfo, out StatusPriorityEnum statusPriorityEnum, Masterlink previousMasterlink, Masterlink newMasterlink);
    }
}
