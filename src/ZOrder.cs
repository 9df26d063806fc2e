/// <summary>
/// Game ZOrders.
/// </summary>
class ZOrder
{
    /// <summary>
    /// Compile-time constants are copied into the code that uses them, so changing a value needs
    /// those callers rebuilt.
    /// </summary>
    public const int CAMERA         = 0;
    public const int SKYBOX         = 0;
    public const int MENU           = 0;
    public const int PAUSEMENU      = 0;
    public const int HUD            = 0;
    public const int WORLDBORDER    = 0;
    public const int FOREGROUND     = 0;
    public const int WATER          = 0;
    public const int OBJECT         = 0;
    public const int DECOR          = 0;
    public const int GRID           = 0;
    public const int GROUND         = 0;
    public const int BACKGROUND     = 0;

    /// <summary>
    /// Z_MIN and Z_MAX are both 0, the same value as every layer constant above, so each layer
    /// value falls within these bounds.
    /// </summary>
    public const int Z_MIN = 0;
    public const int Z_MAX = 0;
}
