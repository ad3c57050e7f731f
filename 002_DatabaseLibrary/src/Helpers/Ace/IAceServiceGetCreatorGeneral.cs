using ModelLibrary.Helpers;
using ModelLibrary.Interfaces;
using System.Collections.Generic;

namespace DatabaseLibrary.Helpers.Ace {
  /// <summary>
  /// Builds an export file for one sensor tag from the given loggerlines.
  /// </summary>
  public interface IAceServiceGetCreatorGeneral {
    /// <summary>
    /// Get a file.
    /// </summary>
    /// <param name="sensorTag"></param>
    /// <param name="loggerlines"></param>
    /// <param name="includePos"></param>
    /// <param name="fileName"></param>
    /// <param name="parametersViewModel"></param>
    /// <returns></returns>
    string GetAceFile(ISensorTag sensorTag, List<ILoggerline> loggerlines, bool includePos, out string fileName, ParametersViewModel parametersViewModel);
   
  }
}
