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
	private Text textComponent; 
	private void Update()
	{
		if(textComponent == null)
		{
			textComponent = GetComponent<Text>(); 
		}
		// Checked every frame, so a change of language or of text shows without an explicit
		// refresh.
		if(textComponent.text != text.ToString())
		{
			textComponent.text = text; 
		}
	}
}
