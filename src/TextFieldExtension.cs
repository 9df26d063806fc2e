using UnityEngine;

/// <summary>
/// A label: it sets its text mesh's text, looked up through the TextManager unless told not to.
/// </summary>
public class TextFieldExtension : MonoBehaviour
{
	public string Text { get; private set; }

	public void SetTextOnLabel(string text, bool commit, bool skipLocalization, bool skipGetText, bool upperCase)
	{
		if (!skipLocalization && !skipGetText)
		{
			text = Singleton.TextManager.GetText(text);
		}
		if (upperCase)
		{
			text = text.ToUpperInvariant();
		}
		Text = text;
		tk2dTextMesh mesh = GetComponent<tk2dTextMesh>();
		if (mesh != null)
		{
			mesh.text = text;
			if (commit)
			{
				mesh.Commit();
			}
		}
	}
}
