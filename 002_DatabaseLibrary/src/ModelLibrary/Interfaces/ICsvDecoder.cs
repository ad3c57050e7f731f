using ModelLibrary.DataClasses;
using ModelLibrary.Interfaces;
using ModelLibrary.Models;
using System;
using System.Collections.Generic;

namespace DatabaseLibrary.ModelLibrary.Interfaces {
  /// <summary>
  /// Decodes one uploaded CSV logger file. Call Set before reading the other members.
  /// </summary>
  public interface ICsvDecoder {
    string SerialNo { get; }
    int NumberOfLoggerLines { get; }
    bool IsValid { get; }
    /// <summary>
    /// Loads the raw upload and the log callback. SerialNo, NumberOfLoggerLines and IsValid depend
    /// on it.
    /// </summary>
    void Set(RawDataUpload rawDataUpload, CallbackLog callbackLog);
    /// <summary>
    /// Gets all the loggerlines
    /// </summary>
    /// <param name="dSource"></param>
    /// <param name="userId"></param>
    /// <param name="dataSourceId"></param>
    /// <param name="probeId"></param>
    /// <returns>List of loggerlines</returns>
    List<ILoggerline> GetLoglines(
               DataSource dSource,
               Guid? userId,
               int? dataSourceId = null,
               int probeId = 0);


  }
}
