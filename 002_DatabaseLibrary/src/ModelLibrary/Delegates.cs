/*
 * Callback signature that takes a message text and a Windows event log entry type.
 */
using System.Diagnostics;

namespace DatabaseLibrary.ModelLibrary {
  public delegate void MServerEventlogMsg(string msg, EventLogEntryType eventLogEntryType);
}
