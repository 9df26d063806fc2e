/// <summary>
/// What a stylus device reports when polled.
/// </summary>
public class StylusState
{
}
