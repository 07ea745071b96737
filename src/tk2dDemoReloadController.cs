/*
 * Reloads the currently loaded level by its index when Reload is called.
 */
using UnityEngine;

[AddComponentMenu("2D Toolkit/Demo/tk2dDemoReloadController")]
public class tk2dDemoReloadController : MonoBehaviour
{
	void Reload()
	{
		// Cheap reload of level
		Application.LoadLevel(Application.loadedLevel);
	}
}
