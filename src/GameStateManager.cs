using UnityEngine;

/// <summary>
/// Holds only enum definitions; no state or behaviour is shown.
/// </summary>
public class GameStateManager : MonoBehaviour
{

    #region Enums and Classes
    /// <summary>
    /// All Physics game state specific events
    /// </summary>
    public enum GamePhysicsEvent
    {
        PLAY,
        STOP
    }

    /// <summary>
    /// Separate from GamePhysicsEvent so listeners can react after a PLAY or STOP has been handled,
    /// giving a second ordering stage.
    /// </summary>
    public enum GamePhysicsPostEvent
    {
        POST_PLAY,
        POST_STOP
    }

    /// <summary>
    /// All Pause Request events
    /// </summary>
    public enum GamePauseRequestEvent
    {
        REQUEST_PAUSE,
        REQUEST_UNPAUSE
    }

    /// <summary>
    /// All Pause events
    /// </summary>
    public enum GamePauseEvent
    {
        PAUSE,
        UNPAUSE
    }

    /// <summary>
    /// All Grid events
    /// </summary>
    public enum GameGridEvent
    {
        SHOW_GRID,
        HIDE_GRID
    }

    /// <summary>
    /// All Menu events
    /// </summary>
    public enum GameMenuEvent
    {
        ON_SHOW_POPUP,
        ON_HIDE_POPUP
    }

    /// <summary>
    /// Events for different manipulator type
    /// </summary>
    public enum GameManipulatorEvent
    {
        ROTATE,
        ROTATE_AND_SCALE,
        SCALE
    }

    public enum GameStateEvent
    {
        EXIT_TO_MENU,
        EXIT_TO_PLAY_MODE,
        EXIT_RESTART,
        EXIT_NEXT
    }

    public enum GameSaveEvent
    {
        /// <summary>
        /// SAVE_TO_MEM_ONLY is a separate value so that in-memory saves are distinct from file
        /// writes.
        /// </summary>
        SAVE_TO_FILE,
        SAVE_TO_MEM_ONLY,
        LOAD
    }
    #endregion
}
