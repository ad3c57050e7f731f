using DatabaseLibrary.ModelLibrary.Interfaces;
using DatabaseLibrary.Repositories;
using ModelLibrary.DataClasses;
using ModelLibrary.Helpers;
using ModelLibrary.Interfaces;
using ModelLibrary.Models;
using System;
using System.Collections.Generic;
using System.Globalization;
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


        /// <summary>
        /// Reads the upload's text, one reading per line with ';' between the fields. The first
        /// line names the columns: the serial number, the time (UTC) and then AcmLogline
        /// quantities, e.g. "SerialNo;ReceivedTime;Edc;Uac"; a value may carry its unit
        /// ("-850 mV"), and an empty or unreadable value is left null. Each serial number is
        /// listed once and kept on its lines as SensorDetails. A line without serial number or
        /// readable time, or with another number of fields, is reported through callbackLog and
        /// left out, and makes the upload not valid.
        /// </summary>
        public void Set(RawDataUpload rawDataUpload, CallbackLog callbackLog)
        {
            CustomerId = rawDataUpload.CustomerId;
            string[] rows = (rawDataUpload.ContentConvertedToJsonString ?? "").Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries);
            IsValid = rows.Length > 1;
            if (!IsValid)
            {
                callbackLog?.Invoke("The CSV upload holds no data lines");
                return;
            }
            string[] columns = rows[0].Split(';').Select(c => c.Trim()).ToArray();
            for (int i = 1; i < rows.Length; i++)
            {
                string[] fields = rows[i].Split(';');
                DateTime time;
                if (fields.Length != columns.Length || fields.Length < 2 || fields[0].Trim().Length == 0 ||
                    !DateTime.TryParse(fields[1], CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out time))
                {
                    IsValid = false;
                    callbackLog?.Invoke("Line " + (i + 1) + " of the CSV upload cannot be read: " + rows[i]);
                    continue;
                }
                string sn = fields[0].Trim();
                AddSerialNb(sn);
                var acmLogline = new AcmLogline { ReceivedTime = time, SensorDetails = sn, dataSource = DataSource.ManualUploadWebPage };
                for (int c = 2; c < columns.Length; c++)
                {
                    var property = typeof(AcmLogline).GetProperty(columns[c]);
                    if (property != null && property.PropertyType == typeof(double?))
                        property.SetValue(acmLogline, ExtractNb(fields[c]));
                }
                acmLoglines.Add(acmLogline);
            }
        }



        public bool IsValid { get; private set; }

    }
}
