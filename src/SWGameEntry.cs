using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One game of the more-games teaser, filled in by SWMoreGamesController.GetServerData.
/// </summary>
public class SWGameEntry : MonoBehaviour
{
	public Text textName;
	public string storeUrl;

	public void OpenStoreLink()
	{
		SWDebug.Log("SWGM: open store link " + storeUrl);
		Application.OpenURL(storeUrl);
	}
}
