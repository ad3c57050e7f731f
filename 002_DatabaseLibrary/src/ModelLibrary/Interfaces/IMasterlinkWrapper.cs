using ModelLibrary.DataClasses;
using ModelLibrary.Models;
using System;
using System.Collections.Generic;


namespace DatabaseLibrary.ModelLibrary.Interfaces
{
    /// <summary>
    /// Operations on one Masterlink modem and the module connected to it.
    /// </summary>
    public interface IMasterlinkWrapper
    {

        Masterlink MyMasterlink { get; }
        /// <summary>
        /// The returned string and the out name are meant for display; loginName is the user behind
        /// the move.
        /// </summary>
        string MoveMLAndConnectedModuleToOtherCustomer(int customerId, out string nameOnMovedConnectedModule, string loginName);
        /// <summary>
        /// All four values come back through out parameters, so a caller must receive every one
        /// even when it only needs the serial number.
        /// </summary>
        void GetCurrentRegisteredConnectedSNInML(out string moduleType, out string serialNumber, out string ch1Sn, out string ch2Sn);
        /// <summary>
        /// Fills in defaults and creates the socket and position records for a new modem with the
        /// given mobile id, assigned to useCustomer.
        /// </summary>
        void SetDefaultValues_And_CreateMLSocket_And_Pos(string myMobileId, Customer useCustomer);
        void CreateMasterlinkSocketAndPosInfo();
        List<EllanexsStatusCustomerName> GetModemStatusForAllCustomers(DateTime timeForCreation);

        /// <summary>
        /// inforamtion about the connceted modul, for display in the web
        /// </summary>
        string ConnectedModuleInformation(out string nameOnConnectedModule);

        string DeleteConnectedModule();
        /// <summary>
        /// userStatus, traceInfo and the priority are ref parameters, so messages gathered by
        /// earlier steps can be extended rather than replaced.
        /// </summary>
        bool UpdateReferencesToTheCurrentModule(ref string userStatus, ref string traceInfo, ref StatusPriorityEnum statusPriorityEnum);
        /// <summary>
        /// updates the references to a new connected module
        /// </summary>
        /// <param name="newConnectedModuletype">new module type</param>
        bool UpdateReferencesToTheNewModule(ConnectedModuletype newConnectedModuletype, string newLoggerSN, ref string userStatus, ref string traceInfo, ref StatusPriorityEnum statusPriorityEnum);

        /// <summary>
        /// Find tag where this ML module is connected
        /// </summary>
        List<Tag> FindTagWhereThisMasterlinkIsConnected();
    }
}
