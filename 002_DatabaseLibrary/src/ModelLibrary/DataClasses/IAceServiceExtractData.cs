/*
 * Declares an object that takes a raw data upload with its customer and callback log, and then
 * exposes a validity flag, the logger lines and a sensor tag.
 */
namespace ModelLibrary.DataClasses
{
    using System;
    using System.Collections.Generic;

    using ModelLibrary.Interfaces;
    using ModelLibrary.Models;
    using ModelLibrary.Helpers;

    using static ModelLibrary.DataClasses.ModelEnumerations;

    using static System.DateTime;

    public interface IAceServiceExtractData
    {
        /// <summary>
        /// The return type is this same interface, so a caller reads IsValid, Loggerlines and
        /// MySensorTag from whatever object comes back.
        /// </summary>
        IAceServiceExtractData HandleIfYouOwnData(RawDataUpload rawDataUpload,
                                                  Customer customer,
                                                  CallbackLog callbackLog);
        bool IsValid { get; }
        List<ILoggerline> Loggerlines { get; }
        ISensorTag MySensorTag { get; }
    }
}
