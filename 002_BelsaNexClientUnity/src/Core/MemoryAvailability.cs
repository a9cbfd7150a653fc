namespace BelsaNex.ClientUnity.Core {
  /// <summary>
  /// Device memory tiers, highest first.
  /// </summary>
  public enum MemoryAvailability {
    UltraHigh,
    High,
    Medium,
    Low,
    // the names the game uses
    HUGE = UltraHigh, MEDIUM = Medium, TINY = Low, Limited = Low,
  }
}
