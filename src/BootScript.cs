using UnityEngine;

public class BootScript : MonoBehaviour 
{

	// Use this for initialization
	private void Awake ()
	{
		SelectLanguage();

		// Caps the frame rate at 30 on every device; the language is picked first so it is set
		// before the game scene loads in Start.
		Application.targetFrameRate = 30;
	}

	private void Start()
	{
		// Load the game scene
		Application.LoadLevel("GameScene");
	}

	// Update is called once per frame
	private void Update () 
	{
	
	}

	public void SelectLanguage()
	{
		Lang.selectedLanguage = Lang.GetOSLanguageCode() ;
		
		switch(Lang.selectedLanguage) 
		{
	    	case Lang.LanguageCode.DE:
		    case Lang.LanguageCode.EN:
		    case Lang.LanguageCode.ES:
		    case Lang.LanguageCode.IT:
		    case Lang.LanguageCode.JA:
		    case Lang.LanguageCode.PL:
		    case Lang.LanguageCode.PT:
		    case Lang.LanguageCode.AR:
		    case Lang.LanguageCode.FR:
		    case Lang.LanguageCode.KO:
		    case Lang.LanguageCode.RU : //Russian
		    case Lang.LanguageCode.SK:
		    case Lang.LanguageCode.TR:
		    case Lang.LanguageCode.ZH:
				//Use current selected device language
				break;

			// Ukrainian has no translation of its own and falls back to Russian rather than to
			// English.
			case Lang.LanguageCode.UK:
				//Use Russian as substitute
				Lang.selectedLanguage = Lang.LanguageCode.RU;
				break;
			// Any code not listed above, including an unrecognized one, ends up as English, so
			// selectedLanguage always holds a supported language after this runs.
			default:
				//All other languages switch to English as default
				SWDebug.Log("Switch To Default Language: English");
				Lang.selectedLanguage = Lang.LanguageCode.EN;
				break;
		}
	}
	
}
