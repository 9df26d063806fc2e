/// <summary>
/// What a popup window is opened with; every window fades in over FadeTime seconds.
/// </summary>
public class PopupParams
{
	public readonly float FadeTime;

	public PopupParams(float fadeTime)
	{
		FadeTime = fadeTime;
	}
}
