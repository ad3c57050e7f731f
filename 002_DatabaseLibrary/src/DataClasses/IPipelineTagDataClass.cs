using ModelLibrary.Interfaces;

namespace DatabaseLibrary.DataClasses {
  /// <summary>
  /// Interface for pipeline tags.
  /// </summary>
  public interface IPipelineTagDataClass {
    /// <summary>
    /// Primary key in database table.
    /// </summary>
    int PipelineTagId {
      get;
      set;
    }

    /// <summary>
    /// Id of the pipeline.
    /// </summary>
    int PipelineId {
      get;
      set;
    }

    /// <summary>
    /// Id of the tag.
    /// </summary>
    int TagId {
      get;
      set;
    }

    /// <summary>
    /// Id of the sensor.
    /// </summary>
    int SensorId {
      get;
      set;
    }

    /// <summary>
    /// Name of the pipeline.
    /// </summary>
    string PipeLine {
      get;
      set;
    }

    /// <summary>
    /// Name of the tag.
    /// </summary>
    string Tag {
      get;
      set;
    }

    /// <summary>
    /// Name of the zone.
    /// </summary>
    string Zone {
      get;
      set;
    }

    /// <summary>
    /// Position of the tag on the pipeline.
    /// </summary>
    double? ChainagePosition {
      get;
      set;
    }

    /// <summary>
    /// Serial number of the sensor.
    /// </summary>
    string SensorSN {
      get;
      set;
    }

    /// <summary>
    /// Free-text comment on the sensor/tag link.
    /// </summary>
    string SensorTagComment {
      get;
      set;
    }

    /// <summary>
    /// Coordinates stored with the tag. They are null when unknown.
    /// </summary>
    double? Latitude1 {
      get;
      set;
    }

    double? Longitude1 {
      get;
      set;
    }

    /// <summary>
    /// Flag stored with the tag. Its use lies outside this interface.
    /// </summary>
    bool ShowUntag {
      get;
      set;
    }

    /// <summary>
    /// Read-only. Sensor type rendered as text, as a companion to MySensortype.
    /// </summary>
    string SensortypeAsString {
      get;
    }

    /// <summary>
    /// Read-only. Type of the sensor linked to this tag.
    /// </summary>
    Sensortype MySensortype {
      get;
    }
  }
}
