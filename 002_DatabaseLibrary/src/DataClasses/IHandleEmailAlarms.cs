using ModelLibrary.Interfaces;

namespace DatabaseLibrary.DataClasses
{
    /// <summary>
    /// Collects the alarm texts found while a sensor tag's data is checked and queues one alarm
    /// e-mail for them.
    /// </summary>
    public interface IHandleEmailAlarms
    {
        /// <summary>
        /// Text of the alarm just found.
        /// </summary>
        string MyCurrentAlarmText { get; set; }

        /// <summary>
        /// Adds the current alarm text to the text of the e-mail being built.
        /// </summary>
        void AddCurrentEmailAlarmTxt();

        /// <summary>
        /// Queues the e-mail when alarm text was collected and the customer wants alarm e-mails.
        /// </summary>
        void IsEmailGoingToBeSent(ISensorTag sensorTag, string mWebContantForSensorType);
    }
}
