using System;
using System.Net;
using System.Text;

namespace DatabaseLibrary.DataClasses
{
    /// <summary>
    /// Alarm e-mail text shared by the alarm e-mail handlers: the alarm lines gathered so far and
    /// the layout of the mail body.
    /// </summary>
    public abstract class HandleEmailAlarmsCommon
    {
        /// <summary>
        /// All alarm texts added so far, one per line; null until the first one is added.
        /// </summary>
        protected string emailAlarmtext;

        protected string MyCurrentAlarmText { get; set; }

        /// <summary>
        /// Appends the current alarm text as a new line. An empty or null current text adds
        /// nothing.
        /// </summary>
        protected void AddCurrentEmailAlarmTxt()
        {
            if (string.IsNullOrEmpty(MyCurrentAlarmText))
                return;

            if (string.IsNullOrEmpty(emailAlarmtext))
                emailAlarmtext = MyCurrentAlarmText;
            else
                emailAlarmtext += Environment.NewLine + MyCurrentAlarmText;
        }

        /// <summary>
        /// Where the sensor is placed, for the mail body, e.g. "Pipeline: 'North', Tag: 'KP 12'".
        /// </summary>
        protected string GiveMePipAndTagTextInfo(string pipelineName, string tagName)
        {
            return $"Pipeline: '{pipelineName}', Tag: '{tagName}'";
        }

        /// <summary>
        /// HTML body of the alarm mail: server, sensor type and serial number, placement (left
        /// out when empty) and the collected alarm lines, each value HTML-encoded.
        /// </summary>
        protected string GiveMeEmailBody(string serverName, string sensorTypeText, string serialNo, string pipAndTagInfo, string alarmText)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("<p>Alarm triggered on server: '").Append(WebUtility.HtmlEncode(serverName)).Append("'</p>");
            sb.Append("<p>Sensor type: ").Append(WebUtility.HtmlEncode(sensorTypeText)).Append("</p>");
            sb.Append("<p>Serial number: '").Append(WebUtility.HtmlEncode(serialNo)).Append("'</p>");
            if (!string.IsNullOrEmpty(pipAndTagInfo))
            {
                sb.Append("<p>").Append(WebUtility.HtmlEncode(pipAndTagInfo)).Append("</p>");
            }
            sb.Append("<p>Alarms:</p><ul>");
            if (alarmText != null)
            {
                foreach (string line in alarmText.Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries))
                {
                    sb.Append("<li>").Append(WebUtility.HtmlEncode(line)).Append("</li>");
                }
            }
            sb.Append("</ul>");
            return sb.ToString();
        }
    }
}
