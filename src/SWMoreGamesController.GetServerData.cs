using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PrinoroMiniJSON;

public partial class SWMoreGamesController
{
	/// <summary>
	/// Loads the game list ({"games":[{"name":..,"storeUrl":..}]}) and adds one entry per game,
	/// cloned from baseEntry. On an error the entries already present stay.
	/// </summary>
	private IEnumerator GetServerData()
	{
		www = new WWW(SWProjectSettings.swgm_dataUrl);
		yield return www;

		if(!string.IsNullOrEmpty(www.error))
		{
			SWDebug.LogError("SWGM: loading " + SWProjectSettings.swgm_dataUrl + " failed: " + www.error);
			yield break;
		}

		Dictionary<string, object> data = Json.Deserialize(www.text) as Dictionary<string, object>;
		List<object> games = null;
		if(data != null && data.ContainsKey("games"))
		{
			games = data["games"] as List<object>;
		}

		if(games == null)
		{
			SWDebug.LogError("SWGM: no game list in " + SWProjectSettings.swgm_dataUrl);
			yield break;
		}

		foreach(object game in games)
		{
			Dictionary<string, object> gameData = game as Dictionary<string, object>;
			if(gameData == null || !gameData.ContainsKey("name") || !gameData.ContainsKey("storeUrl"))
			{
				SWDebug.LogWarning("SWGM: skipping an incomplete game entry");
				continue;
			}

			string gameName = gameData["name"] as string;

			SWGameEntry entry = Instantiate(baseEntry);
			entry.transform.SetParent(baseEntry.transform.parent, false);
			entry.name = gameName;
			if(entry.textName != null)
			{
				entry.textName.text = gameName;
			}
			entry.storeUrl = gameData["storeUrl"] as string;
			entry.gameObject.SetActive(false);

			entries.Add(entry);
		}

		SWDebug.Log("SWGM: " + entries.Count + " games loaded");

		// the teaser may already be on screen without an entry
		if(currentEntry == null)
		{
			ChangeEntry();
		}
	}
}
