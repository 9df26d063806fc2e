/// <summary>
/// Plays the sounds that game events call for while a level runs. No event of this version asks
/// for a sound, so it plays none.
/// </summary>
public class AudioEventHandler
{
	public void Initialize()
	{
	}

	public void Deinitialize()
	{
	}

	public void Update()
	{
	}
}
