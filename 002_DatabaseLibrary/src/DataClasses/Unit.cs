/*
 * Explicit integer values fix each unit kind from 0 to 6, and each sensor subtype as Normal or
 * GhostProbe.
 */
namespace DatabaseLibrary.DataClasses {
  /// <summary>
  /// All units
  /// </summary>
  public enum Unit {
    Ellanex = 0,
    MLink = 1,
    Probe = 2,
    Masterlink = 3,
    IclModule = 4,
    VoltageLogger = 5,
    PotSensor =6
  }

  public enum SubSensorType {
    Normal = 0,
    GhostProbe = 1
  };
}
