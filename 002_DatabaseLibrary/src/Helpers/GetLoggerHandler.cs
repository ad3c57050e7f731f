/*
 * Maps a connected module type to its logger wrapper. It loads the module row by id and gives the
 * wrapper the same context.
 */
using System;
using System.Threading.Tasks;
using DatabaseLibrary.ModelLibrary.Interfaces;
using ModelLibrary.Helpers;
using ModelLibrary.Models;
using DatabaseLibrary.ModelLibrary.Wrappers;
using ModelLibrary.Interfaces;
using ModelLibrary.Wrappers;

namespace DatabaseLibrary.Helpers
{
    public class GetLoggerHandler
    {
       public static async Task<ILoggerWrapper> GetLogger(IEFDbContext eFDbContext, ConnectedModuletype connectedModuletype, int moduleId)
       {
            ILoggerWrapper loggerWrapper = null;
            // UnKnown yields null and any type not listed throws. The wrapper is built from
            // whatever FindAsync yields, with no check here for a missing row.
            switch (connectedModuletype)
            {
                case ConnectedModuletype.ICL_02i:
                    Helper.WriteDebugLine("GetLogger: ConnectedModuletype.ICL_02i, context.MyMasterlink.ConnectedModuleId = {0}", moduleId);
                    // ConfigureAwait(false) lets the rest of the method run without returning to
                    // the caller's synchronization context.
                    loggerWrapper = new IclWrapper(await eFDbContext.Icls.FindAsync(moduleId).ConfigureAwait(false), eFDbContext);
                    break;
                case ConnectedModuletype.VOL:
                    Helper.WriteDebugLine("GetLogger: ConnectedModuletype.VOL, context.MyMasterlink.ConnectedModuleId = {0}", moduleId);
                    loggerWrapper = new VoltageLoggerWrapper(await eFDbContext.VoltageLoggers.FindAsync(moduleId).ConfigureAwait(false), eFDbContext);
                    break;
                case ConnectedModuletype.ICL_Module:
                // ICL_PortEx shares the ICL_Module path and is loaded from the IclModules set.
                case ConnectedModuletype.ICL_PortEx:
                    Helper.WriteDebugLine("GetLogger: ConnectedModuletype.ICL_Module, context.MyMasterlink.ConnectedModuleId = {0}", moduleId);
                    loggerWrapper = new IclModuleWrapper(await eFDbContext.IclModules.FindAsync(moduleId).ConfigureAwait(false), eFDbContext);
                    break;
                case ConnectedModuletype.TrMonitor_CC1:
                    Helper.WriteDebugLine("GetLogger: ConnectedModuletype.ICL_Module, context.MyMasterlink.ConnectedModuleId = {0}", moduleId);
                    loggerWrapper = new TrMonitorModuleWrapper(await eFDbContext.TrMonitorModules.FindAsync(moduleId).ConfigureAwait(false), eFDbContext);
                    break;
                case ConnectedModuletype.UnKnown:
                    loggerWrapper = null;
                    break;
                default:
                    // Callers must expect a plain Exception for any enum value added later but not
                    // mapped here.
                    throw (new Exception("GetLogger default kaldt!!!"));
            }
            return loggerWrapper;
        }
    }
}
