/*
 * On wake, shows only the Google share image and hides the Apple and Windows images.
 */
using UnityEngine;

public class ShareButtonController : MonoBehaviour {

    public UnityEngine.UI.Image imageApple;
    public UnityEngine.UI.Image imageGoogle;
    public UnityEngine.UI.Image imageWindows;

    void Awake () {
        imageApple.gameObject.SetActive(false);
        imageGoogle.gameObject.SetActive(true);
        imageWindows.gameObject.SetActive(false);
    }

    void Start () {
	
    }

    void Update () {
	
    }
}
