/*
 * Declares an object that is handed a raw upload, customer and callback log through a void Set.
 * Its validity, line count, logger lines and sensor tag are then read as properties of that same
 * object.
 */
namespace ModelLibrary.DataClasses
{
    using System.Collections.Generic;

    using ModelLibrary.Helpers;
    using ModelLibrary.Models;
    using ModelLibrary.Interfaces;


    using CommonNetCode.Helpers;
    using static ModelLibrary.DataClasses.ModelEnumerations;
    using ModelLibrary.Models.PA_RawFiles;




    public interface IAceServiceExtractDataCreator
    {
        void Set(RawDataUpload rawDataUpload,
                                                  Customer customer,
                                                  CallbackLog callbackLog);
        bool IsValid { get; }
        int NumberOfLoggerlines { get; }
        ISensorTag SensorTagFromAceData { get; }
        /// <summary>
        /// Unlike the SensorTagFromAceData property, this takes a Customer and returns an
        /// ISensorTag.
        /// </summary>
        ISensorTag FindOrAddSensorTag(Customer myCustomer);
        List<ILoggerline> Loggerlines { get; }
    }



    /// <summary>
    /// A delegate type that maps a probe name string to a double.
    /// </summary>
    public delegate double GiveMeThetaFactorDel(string probeName);
    
}
