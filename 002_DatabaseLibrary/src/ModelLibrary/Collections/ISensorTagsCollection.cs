/*
 * Internal contract that lists a customer's sensor tags by customer id, either alone or paired
 * with their certificates.
 */
using ModelLibrary.Interfaces;
using System.Collections.Generic;

namespace DatabaseLibrary.ModelLibrary.Collections {
  internal interface ISensorTagsCollection {
    List<ISensorTag> GetAllSensorTags(int customerId);

    List<ISensorTagAndCertificate> GetAllSensorTagAndCertificates(int customerId);
  }
}
