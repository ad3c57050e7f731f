using System.Linq;
using DatabaseLibrary.ModelLibrary.Interfaces;
using ModelLibrary.Helpers;
using ModelLibrary.Models;

namespace DatabaseLibrary.ModelLibrary.Wrappers
{
    /// <summary>
    /// Customer look-ups used by the modem wrappers.
    /// </summary>
    public class CustomerWrapper
    {
        /// <summary>
        /// The customer that owns units not yet given to a real customer, found by its reserved
        /// name; null when it has not been created.
        /// </summary>
        public static Customer GetUnknownCustomer(IEFDbContext eFDbContext)
        {
            string name = Helper.UnknownCustomerName;
            return eFDbContext.Custumers.Where(c => c.Name == name).FirstOrDefault();
        }
    }
}
