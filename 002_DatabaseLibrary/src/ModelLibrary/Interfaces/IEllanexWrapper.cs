/*
 * Declares a single operation that returns modem status entries as EllanexsStatusCustomerName
 * objects for all customers in one call.
 */
namespace DatabaseLibrary.ModelLibrary.Interfaces
{
    using System;
    using System.Collections.Generic;
    using System.Security.Cryptography;
    using System.Security.Cryptography.X509Certificates;

    using System.Net.Http;
    using System.Net.Http.Headers;
    using Newtonsoft.Json;

    using ModelLibraryEF;
    using global::ModelLibrary.Models;
    using global::ModelLibrary.DataClasses;
    using global::ModelLibrary.Helpers;

    using CommonNetCode.Helpers;
    using CommonNetCode.Msg;
    using CommonNetCode.ApiHelpers;
    using static global::ModelLibrary.DataClasses.ModelEnumerations;

    using static CommonNetCode.Helpers.ExceptionLogger;
    using static global::ModelLibrary.Models.Supported;

    public interface IEllanexWrapper
    {
        /// <summary>
        /// No customer is passed in. The caller supplies only the DateTime, so the time stamped on
        /// the result comes from outside rather than from the method reading a clock.
        /// </summary>
        List<EllanexsStatusCustomerName> GetModemStatusForAllCustomers(DateTime timeForCreation);
    }

}
