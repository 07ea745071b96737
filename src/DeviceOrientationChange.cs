/*
 * Polls the device orientation each frame and notifies static subscribers once per change.
 * GameHost's rotate command sets the value that this picks up on its next Update.
 */
using UnityEngine;

/// <summary>
/// Raises OnOrientationChange when Input.deviceOrientation changes.
/// </summary>
public class DeviceOrientationChange : MonoBehaviour
{
	public static event System.Action<DeviceOrientation> OnOrientationChange;

	private DeviceOrientation lastOrientation;

	void Awake()
	{
		// Seeding in Awake means the orientation already set at startup raises no event.
		lastOrientation = Input.deviceOrientation;
	}

	void Update()
	{
		DeviceOrientation orientation = Input.deviceOrientation;
		if(orientation != lastOrientation)
		{
			lastOrientation = orientation;
			SWDebug.Log("Orientation changed: " + orientation);

			if(OnOrientationChange != null)
			{
				OnOrientationChange(orientation);
			}
		}
	}
}
