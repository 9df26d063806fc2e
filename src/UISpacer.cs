/*
 * Places a category label: Start moves it down by half the configured spacer height and applies
 * the configured scale, while setText writes the text and moves the label back to its parent's
 * origin.
 */
using UnityEngine;

public class UISpacer : MonoBehaviour
{
	public enum Alignement
	{
		Left,
		Right
	};
	      
	public void setText(string value)
	{
		Label.SetTextOnLabel( value, true, false, false, false );
        Vector3 newPos = Vector3.zero;
		Label.transform.localPosition = newPos;
	}
	
	public TextFieldExtension Label;
    public Alignement align = Alignement.Right;
	
	void Awake()
	{
		
	}
	
	// Use this for initialization
	void Start ()
	{		
		Vector3 localPos = Label.transform.localPosition;
		localPos.y = -Singleton.DataManager.DeviceConfigManager.Data.InventoryCategorySpacerHeight / 2f;
			
		Usefull.SetLocalPosition(Label.transform, localPos);
		
		Label.transform.localScale = Singleton.DataManager.DeviceConfigManager.Data.InventoryCategoryLabelScale;
	}
}
