using DatabaseLibrary.ModelLibrary.Interfaces;
using ModelLibrary.Models;
using ModelLibrary.Wrappers;

namespace DatabaseLibrary.ModelLibrary.Wrappers
{
    /// <summary>
    /// Keeps the link between Masterlinks and the module (ICL, voltage logger, TR monitor) each
    /// one reports as connected.
    /// </summary>
    public class Masterlinks : IMasterlinks
    {
        private IEFDbContext eFDbContext;
        private IRepository repository;

        public Masterlinks(IEFDbContext eFDbContext, IRepository repository)
        {
            this.eFDbContext = eFDbContext;
            this.repository = repository;
        }

        /// <summary>
        /// previousMasterlink is the unit as registered so far, newMasterlink the unit that now
        /// reports connectedModuletypeNow / loggerSnNow (null when the unit is going away, so
        /// its module is only released). When the registered module already is the reported one
        /// nothing changes and false is returned. Otherwise the old module is released from
        /// previousMasterlink, the reported one is linked to newMasterlink, and true is returned;
        /// userStatus and statusPriorityEnum then carry what the link step reported.
        /// </summary>
        public bool UpdateReferencesIfNeeded(ConnectedModuletype connectedModuletypeNow, string loggerSnNow, out string userStatus, out string traceInfo, out StatusPriorityEnum statusPriorityEnum, Masterlink previousMasterlink, Masterlink newMasterlink)
        {
            userStatus = null;
            traceInfo = "";
            statusPriorityEnum = StatusPriorityEnum.Neutral_Normal;

            if (previousMasterlink == null && newMasterlink == null)
            {
                traceInfo += "\tUpdateReferencesIfNeeded: no masterlink given\n";
                return false;
            }

            if (previousMasterlink != null && newMasterlink != null
                && previousMasterlink.MasterlinkId == newMasterlink.MasterlinkId
                && previousMasterlink.MyConnectedModuletype == connectedModuletypeNow)
            {
                var registered = new MasterlinkWrapper(eFDbContext, repository, previousMasterlink);
                registered.GetCurrentRegisteredConnectedSNInML(out string moduleType, out string serialNumber, out string ch1Sn, out string ch2Sn);
                // A unit without a module has no serial, so NoneRegistered reported again is a
                // match as well.
                if (connectedModuletypeNow == ConnectedModuletype.NoneRegistered || serialNumber == loggerSnNow)
                {
                    traceInfo += $"\tUpdateReferencesIfNeeded: module unchanged ({moduleType}, '{serialNumber}')\n";
                    return false;
                }
            }

            if (previousMasterlink != null)
            {
                var previous = new MasterlinkWrapper(eFDbContext, repository, previousMasterlink);
                previous.UpdateReferencesToTheCurrentModule(ref userStatus, ref traceInfo, ref statusPriorityEnum);
            }

            if (newMasterlink != null)
            {
                var now = new MasterlinkWrapper(eFDbContext, repository, newMasterlink);
                now.UpdateReferencesToTheNewModule(connectedModuletypeNow, loggerSnNow, ref userStatus, ref traceInfo, ref statusPriorityEnum);
            }

            return true;
        }
    }
}
