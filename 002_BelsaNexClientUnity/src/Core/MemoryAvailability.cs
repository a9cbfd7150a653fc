namespace BelsaNex.ClientUnity.Core {
  /// <summary>
  /// Device memory tiers, highest first.
  /// </summary>
  public enum MemoryAvailability {
    UltraHigh,
    High,
    Medium,
    Low,
  }
}
