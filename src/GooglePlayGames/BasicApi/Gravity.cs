namespace GooglePlayGames.BasicApi {
  // based on Gravity class from AOSP
  public enum Gravity {

    /// <summary>
    /// Values are not sequential and must keep these exact numbers, taken from Android's Gravity.
    /// </summary>
    TOP = 48,

    BOTTOM = 80,

    LEFT = 3,

    RIGHT = 5,

    CENTER_HORIZONTAL = 1,
  }
}
