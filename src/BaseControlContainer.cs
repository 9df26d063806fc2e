/// <summary>
/// A control made of several graphics (its children), shown and hidden together.
/// </summary>
public class BaseControlContainer : BaseGraphicControl
{
}
