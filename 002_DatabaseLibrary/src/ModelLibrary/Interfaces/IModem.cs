/*
 * IModem gives a modem's type, customer id and AdditionalInfo, plus calls to delete it, set web
 * status text and get status for all customers. IModemWrapper exposes one IModem through its modem
 * property.
 */
using ModelLibrary.DataClasses;
using ModelLibrary.Models;
using System;
using System.Collections.Generic;
using Utilities;

namespace DatabaseLibrary.ModelLibrary.Interfaces
{
    public interface IModem
    {
        List<EllanexsStatusCustomerName> GetModemStatusForAllCustomers(DateTime timeForCreation);
        ModemTypeInstatus MyType { get; }
        void DeleteModem();
        int CustomerId { get; }
        void SetWebStatus(string errorToshowInWeb);
        object AdditionalInfo { get; set; }
    }

    public interface IModemWrapper
    {
        IModem modem { get; }
    }
}
