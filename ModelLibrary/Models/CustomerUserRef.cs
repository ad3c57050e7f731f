/*
 * Links one user, by Guid, to one customer by CustomerId; Customer.CustomerUserRefs holds these
 * rows for a customer.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ModelLibrary.Interfaces;

namespace ModelLibrary.Models
{
    /// <summary>
    /// A row of dbo.CustomerUserRefs.
    /// </summary>
    public class CustomerUserRef
    {
        public int CustomerUserRefId { get; set; }
        public Guid UserId { get; set; }
        public int CustomerId { get; set; }
    }
}
