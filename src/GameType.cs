using System.Xml.Serialization;

/// <summary>
/// Defines the different "modes" a game can have.
/// </summary>
public enum GameType
{
	/// <summary>
	/// UNSPECIFIED is 0, the value of any unassigned GameType field.
	/// </summary>
	UNSPECIFIED,
	BUILDER,
	TUTORIAL_CREATE,
	TUTORIAL_PLAY
}
