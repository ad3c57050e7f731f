using DatabaseLibrary.ModelLibrary.Interfaces;
using DatabaseLibrary.Repositories;
using ModelLibrary.DataClasses;
using ModelLibrary.Helpers;
using ModelLibrary.Interfaces;
using ModelLibrary.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DatabaseLibrary.DataClasses
{
    /// <summary>
    /// Holds serial numbers and ACM log lines gathered from a manual CSV upload.
    /// </summary>
    public class CsvManualUpload
    {

        public List<string> MyAcmSensorTagSNs { get; set; }


        public int CustomerId { get; set; }
        void AddSerialNb(string sn)
        {
            // Contains is a substring test, so a serial number that is part of one already listed
            // is not added.
            if(MyAcmSensorTagSNs.FirstOrDefault(p=>p.Contains(sn))==null)
            {
                MyAcmSensorTagSNs.Add(sn);
            }
        }
        public List<AcmLogline> acmLoglines = new List<AcmLogline>();


        IUnitOfWork unitOfWork = new UnitOfWork(new EFDbContext());
        IRepository repository = new Repository();
        IEFDbContext eFDbContext = new EFDbContext();
        public CsvManualUpload()
        {
            MyAcmSensorTagSNs = new List<string>();
        }
        /// <summary>
        /// Reads the first space-separated token as a double; an empty or non-numeric string gives
        /// null instead of throwing.
        /// </summary>
        double? ExtractNb(string str)
        {
            double? haveData = null;
            try
            {
                string[] spearators = { " " };
                List<String> strlist = new List<string>();
                strlist = str.Split(spearators, StringSplitOptions.RemoveEmptyEntries).ToList();
                // double.Parse uses the current culture for the decimal separator.
                haveData = double.Parse(strlist[0]);
            }
            catch (Exception)
            {
                haveData = null;
            }
            return haveData;
        }


        public void Set(RawDataUpload rawDataUpload, CallbackLog callbackLog)
        {
        }



        public bool IsValid { get; private set; }

    }
}
