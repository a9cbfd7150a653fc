/*
 * Identifies the external platforms a player account can be linked to.
 */
namespace BelsaNex.ClientUnity.Platform {
  public enum PlatformKeyId {
    Facebook,
    GameCenter,
    GooglePlay,
    Amazon,
    Steam,
  }
}
