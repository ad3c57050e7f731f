/*
 * Builds alarm e-mails for sensor tags and queues them for sending, using the alarm text and
 * formatting helpers inherited from HandleEmailAlarmsCommon. IsEmailGoingToBeSent checks that
 * alarm text exists and that the tag's customer has alert e-mails switched on. It looks up the tag
 * and its pipeline for location text and hands the finished EmailContent to the repository.
 * StoreEmailToBeSent instead writes an EmailContent straight through the context and saves at
 * once. The interface members forward to the inherited alarm-text members.
 */
using DatabaseLibrary.ModelLibrary.Interfaces;
using ModelLibrary.Helpers;
using ModelLibrary.Interfaces;
using ModelLibrary.Models;
using System;
using System.Linq;

namespace DatabaseLibrary.DataClasses
{
    public class HandleEmailAlarms : HandleEmailAlarmsCommon
        , IHandleEmailAlarms
    {
        IEFDbContext eFDbContext;
        IRepository repository;
        public HandleEmailAlarms(IEFDbContext eFDbContext, IRepository repository)
        {
            this.eFDbContext = eFDbContext;
            this.repository = repository;
        }

        /// <summary>
        /// True when at least one AlarmEmails row for the customer has AlertEmail set; no rows, or
        /// only rows without AlertEmail, give false.
        /// </summary>
        public bool isAlarmEmailDefinedForCustomer(int customerId)
        {
            if (eFDbContext.AlarmEmails.Where(p => p.CustomerId == customerId && p.AlertEmail == true).FirstOrDefault() != null)
                return true;

            return false;
        }

        /// <summary>
        /// Queues an e-mail rather than answering a question, and returns nothing, so callers
        /// cannot tell whether one was queued.
        /// </summary>
        public void IsEmailGoingToBeSent(ISensorTag sensorTag, string mWebContantForSensorType )
        {
            if (emailAlarmtext != null 
                && emailAlarmtext.Length > 0
                && sensorTag != null && sensorTag != null)
            {
                if (sensorTag.CustomerId != null)
                {
                    int customerId = (int)sensorTag.CustomerId;

                    if ( isAlarmEmailDefinedForCustomer((int)sensorTag.CustomerId))
                    {
                        // Stays empty when the tag or its pipeline is not found, so the body is
                        // still built, just without location text.
                        string GiveMePipAndTagTextInfoString = "";
                        Tag tag = eFDbContext.Tags.Find(sensorTag.TagId);
                        if (tag != null)
                        {
                            Pipeline pip = eFDbContext.Pipelines.Find(tag.PipelineId);
                            if (pip != null)
                            {
                                GiveMePipAndTagTextInfoString = GiveMePipAndTagTextInfo(pip.Name, tag.Name);
                            }

                        }
                        // The ServerName setting is passed to the body builder along with the
                        // sensor-type content, serial number, location text and alarm text.
                        string bodytxt = GiveMeEmailBody(ConfigFileWrapper.ReadSetting("ServerName"), mWebContantForSensorType, sensorTag.SerialNo, GiveMePipAndTagTextInfoString, emailAlarmtext);

                        EmailContent emailContent = new EmailContent
                        {
                            Subject = "Warning!: Alarm triggered for sensor: '" + sensorTag.SerialNo + "', Type: '" + sensorTag.SensorTypeName + "'",
                            Body = bodytxt,
                            TypeOfContent = TypeOfEmailContent.AlarmInformation,
                            CustomerId = customerId,
                            CreatedDate = DateTime.UtcNow
                        };
                        repository.AddEmailContent(emailContent);
                    }
                }
            }
        }

        public void StoreEmailToBeSent(EmailContent ec)
        {
            eFDbContext.EmailContents.Add(ec);
            eFDbContext.SaveChanges();
        }

       
        string IHandleEmailAlarms.MyCurrentAlarmText {
            get { return  MyCurrentAlarmText; }
            set { MyCurrentAlarmText = value;}
        }

        void IHandleEmailAlarms.AddCurrentEmailAlarmTxt()
        {
             AddCurrentEmailAlarmTxt();
        }
    }
}
