/*
 * Declares operations on one sensor tag and its certificate. They cover finding or creating a
 * sensor for a customer by probe serial number and updating certificate and sensor data. They also
 * cover saving or reloading, flagging calculated data for recalculation, deleting, adding bill
 * events, moving the sensor to another customer, and handing out linked remote-unit references.
 * Most members take no sensor argument, so an implementation works on a sensor it already holds.
 */
namespace DatabaseLibrary.ModelLibrary.Interfaces
{
    using System.Security.Cryptography;
    using System.Security.Cryptography.X509Certificates;

    using System.Data.Entity;
    using System.Data.Entity.Infrastructure;
    using System.Data.Entity.Migrations;

    using System.Net.Http;
    using System.Net.Http.Headers;
    using Newtonsoft.Json;

    using global::ModelLibrary.Interfaces;
    using global::ModelLibrary.Models;
    using ModelLibraryEF;
    using global::ModelLibrary.Helpers;
    using CommonNetCode.Helpers;
    using CommonNetCode.Msg;
    using CommonNetCode.ApiHelpers;
    using static global::ModelLibrary.DataClasses.ModelEnumerations;
    using CustomerContainer = global::ModelLibrary.Helpers.CustomerContainers.OneCustomerContainer;

    using static CommonNetCode.Helpers.ExceptionLogger;
    using static global::ModelLibrary.Models.Supported;
    using global::ModelLibrary.ApiHelpers;

    public interface ISensorTagAccessAndMaintenance
    {
        /// <summary>
        /// The new sensor and certificate arrive typed as object, so their concrete types are left
        /// to the implementation. The result is typed as ISensorTag.
        /// </summary>
        ISensorTag FindOrAddSensor_And_UpdateCertificate(Customer myCustomer,
                                               string probeSerialnumber,
                                               object sensorTagObj,
                                               object certificateObj);
        void UpdateCertificateObjectAndCreateEvtHistory(ISensorTagCertificate certificateObject, bool alsoUpdateWhenFixedValues);
        void UpdateCertificateAndSensorDataForExistingSensor(object newSensorTag, object newCertificate);
        void UpdateToDB();
        void Reload();
        /// <summary>
        /// This is paired with SetSensorTagMiss_Not_ToUpdateCalculatedData below. Only this one
        /// carries the file type for recalculation and whether to modify it.
        /// </summary>
        void SetSensorTagMissToUpdateCalculatedData(FileTypeForRecalculation fileType, bool modifyFileType);
        void SetSensorTagMiss_Not_ToUpdateCalculatedData();
        void DeleteSensorTag();
        void AddBillEvent(string userName, BillEventType billEventType);
        ISensorTagCertificate CertificateObject { get; }
        ISensorTagAndCertificate SensorTagWrapperObjects { get; }
        ISensorTag GetSensorTagWithSameSerialNb();
        /// <summary>
        /// The three references come back through out parameters, so each is assigned when the call
        /// returns, though the language allows any of them to be null.
        /// </summary>
        void ProvideReferencesToRemoteUnits(out IclModule iclModule, out Icl icl, out VoltageLogger voltageLogger);
        void MoveSensor(Customer toCustomer);
        void RemoveReferences();
        string MWebConstant { get; }
    }
}
