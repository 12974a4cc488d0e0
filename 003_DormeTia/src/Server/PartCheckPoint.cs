/*
 * Carries one part check record as a flat set of settable properties marked for data-contract
 * serialization, with no behaviour of its own. The string fields start as empty strings rather
 * than null.
 */
using System;

namespace DormeTia.Server
{
  /// <summary>
  /// With DataContract, only members marked DataMember are serialized, so any new property needs
  /// that attribute too.
  /// </summary>
  [System.Runtime.Serialization.DataContract]
  public class PartCheckPoint
  {
    [System.Runtime.Serialization.DataMember]
    public string PartId { get; set; } = string.Empty;

    [System.Runtime.Serialization.DataMember]
    public string PartName { get; set; } = string.Empty;

    [System.Runtime.Serialization.DataMember]
    public string CheckType { get; set; } = string.Empty;

    [System.Runtime.Serialization.DataMember]
    public string CheckGuid { get; set; } = string.Empty;

    [System.Runtime.Serialization.DataMember]
    public string Worker { get; set; } = string.Empty;

    [System.Runtime.Serialization.DataMember]
    public string Coordinate { get; set; } = string.Empty;

    [System.Runtime.Serialization.DataMember]
    public string MouldId { get; set; } = string.Empty;

    [System.Runtime.Serialization.DataMember]
    public string BenchmarkType { get; set; } = string.Empty;

    [System.Runtime.Serialization.DataMember]
    public string PositioningType { get; set; } = string.Empty;

    [System.Runtime.Serialization.DataMember]
    public string TrayConfig { get; set; } = string.Empty;

    /// <summary>
    /// If never set, WorkDate stays DateTime.MinValue, and IsBottom stays false.
    /// </summary>
    [System.Runtime.Serialization.DataMember]
    public DateTime WorkDate { get; set; }

    [System.Runtime.Serialization.DataMember]
    public bool IsBottom { get; set; }

    /// <summary>
    /// The three decimal heights start at zero, so an unset height reads the same as a measured
    /// zero.
    /// </summary>
    [System.Runtime.Serialization.DataMember]
    public decimal CoordinateHeight { get; set; }

    [System.Runtime.Serialization.DataMember]
    public decimal ZHeight { get; set; }

    [System.Runtime.Serialization.DataMember]
    public decimal TrayHeight { get; set; }

    /// <summary>
    /// The constructor does nothing itself; the property initializers above supply the empty-string
    /// defaults.
    /// </summary>
    public PartCheckPoint() { }
  }
}
