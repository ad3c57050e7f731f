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
        #endregion IEllanexWrapper
        #region IModem
        public void DeleteModem()
        {
            // The entity is removed and saved before the reference is cleared. After this
            // SetWebStatus does nothing, and MyType and CustomerId throw a NullReferenceException.
            eFDbContext.Ellanexs.Remove(MyEllanex);
            eFDbContext.SaveChanges();
            MyEllanex = null;
        }

        public void SetWebStatus(string errorToshowInWeb)
        {
            if (MyEllanex != null)
            {
                if (errorToshowInWeb != null)
                {
                    // The check ignores case, so a message already mentioning "error" anywhere is
                    // left as is. Example: "timeout" becomes "Error: timeout". A null message
                    // stores nothing.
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
