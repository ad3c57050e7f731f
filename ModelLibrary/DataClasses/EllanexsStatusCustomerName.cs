using ModelLibrary.Models;

namespace ModelLibrary.DataClasses
{
    /// <summary>
    /// One modem status row (EllanexsStatusCustomer) paired with the name of the customer that
    /// owns the modem, as GetModemStatusForAllCustomers reports it.
    /// </summary>
    public class EllanexsStatusCustomerName
    {
        public EllanexsStatusCustomer EllanexsStatusCustomer { get; set; }

        public string CustomerName { get; set; }
    }
}
