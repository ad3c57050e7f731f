/*
 * Wraps one Ellanex modem entity together with a database context. It exposes the modem's type and
 * customer, builds per-customer daily activity summaries over all Ellanex modems, deletes the
 * modem and records an error status on it. The context passed to the constructor is used for every
 * read and write, and each write is saved immediately. After DeleteModem the wrapped entity is
 * cleared, so later status calls have nothing to update.
 */
using ModelLibrary.DataClasses;
using ModelLibrary.Models;
using ModelLibrary.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using DatabaseLibrary.ModelLibrary.Interfaces;
using DatabaseLibrary.EFCode;

namespace ModelLibrary.Wrappers
{
    /// <summary>
    /// representing a Ellanex in the business model layer.
    /// </summary>
    public class EllanexWrapper : IEllanexWrapper, IModem
    {
        IEFDbContext eFDbContext;

        #region IEllanexWrapper
        public Ellanex MyEllanex { get; private set; }

        public object AdditionalInfo { get; set; }

        public ModemTypeInstatus MyType
        {
            get
            {
                return MyEllanex.MyType;
            }
        }

        public int CustomerId
        {
            get
            {
                return MyEllanex.CustomerId;
            }
        }

        public EllanexWrapper(IEFDbContext eFDbContext, Ellanex ellanex)
        {
            this.eFDbContext = eFDbContext;
            MyEllanex = ellanex;
        }
        /// <summary>
        /// One status row per customer and modem type over all Ellanex modems: how many modems
        /// the customer has and how many of them reported in the day up to timeForCreation. Every
        /// row is stamped with timeForCreation, so the rows of one report are stored and read back
        /// together.
        /// </summary>
        public List<EllanexsStatusCustomerName> GetModemStatusForAllCustomers(DateTime timeForCreation)
        {
            // A modem counts as active if its ReceivedTime falls in the closed 24-hour window
            // ending at timeForCreation; for 10:00 on one day the window starts at 10:00 the day
            // before.
            DateTime activeSince = timeForCreation.AddDays(-1);
            // All modems are loaded into memory, so the grouping and counting below run in memory
            // rather than in the database.
            var modems = eFDbContext.Ellanexs.ToList();
            var result = new List<EllanexsStatusCustomerName>();
            foreach (var group in modems.GroupBy(e => new { e.CustomerId, e.MyType }).OrderBy(g => g.Key.CustomerId))
            {
                // A customer id with no matching customer row gives a null CustomerName; the group
                // is still reported.
                Customer customer = eFDbContext.Custumers.Find(group.Key.CustomerId);
                result.Add(new EllanexsStatusCustomerName
                {
                    CustomerName = customer?.Name,
                    EllanexsStatusCustomer = new EllanexsStatusCustomer
                    {
                        CustomerId = group.Key.CustomerId,
                        TimeForCreation = timeForCreation,
                        ModemType = group.Key.MyType,
                        NbOfModems = group.Count(),
                        NbOfActiveModems = group.Count(e => e.ReceivedTime >= activeSince && e.ReceivedTime <= timeForCreation)
                    }
                });
            }
            return result;
        }
        #endregion IEllanexWrapper
        #region IModem
        public void DeleteModem()
        {
            eFDbContext.Ellanexs.Remove(MyEllanex);
            eFDbContext.SaveChanges();
            // Clearing the reference makes a later SetWebStatus call do nothing.
            MyEllanex = null;
        }

        public void SetWebStatus(string errorToshowInWeb)
        {
            if (MyEllanex != null)
            {
                if (errorToshowInWeb != null)
                {
                    // The check ignores case, so "Timeout" becomes "Error: Timeout" while "Some
                    // ERROR" is kept as is; a null message changes nothing and saves nothing.
                    if (!errorToshowInWeb.ToLower().Contains("error"))
                    {
                        errorToshowInWeb = "Error: " + errorToshowInWeb;
                    }
                    MyEllanex.SetStatusAndPriority(errorToshowInWeb, StatusPriorityEnum.Error);
                    eFDbContext.Modified(MyEllanex);
                    eFDbContext.SaveChanges();
                }
            }
        }

        #endregion IModem
    }
}
