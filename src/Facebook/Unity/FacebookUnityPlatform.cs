namespace Facebook.Unity
{
  /// <summary>
  /// Enumerates the OS/Web used to run the Unity game/player. 
  /// </summary>
  public enum FacebookUnityPlatform
  {
    /// <summary>
    /// Unknown is the fallback when the player is none of the others.
    /// </summary>
    Unknown,
    Android,
    IOS,
    WebGL,
    WebPlayer,
  }
}
