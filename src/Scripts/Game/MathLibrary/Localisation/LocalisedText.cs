using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Localised text, à attacher à un text
/// Doit récupérer la classe en singleton
/// </summary>
[RequireComponent(typeof(Text))]
public class LocalisedText : MonoBehaviour
{
	public LocalisedString text; 
	private Text t; 
	private void Update()
	{
		if(t == null)
		{
			t = GetComponent<Text>(); 
		}
		if(t.text != text.ToString())
		{
			t.text = text; 
		}
	}
}
