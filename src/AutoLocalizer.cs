/*
 * Replaces the attached UI Text with its localized version: Awake saves the authored text as the
 * key, and Start swaps it in.
 */
using UnityEngine;
using UnityEngine.UI;

public class AutoLocalizer : MonoBehaviour {
	
	string originalText;
	Text uiText;

	void Awake()
	{
		uiText = GetComponent<Text>();
		if(uiText != null)
			originalText = uiText.text;
	}
	
	void Start () {

		if(uiText == null)
		{
			Debug.LogError("No Text component found error!");
			return;
		}

		uiText.text = SWHelper.GetLocalizedString(originalText);
	}

}
