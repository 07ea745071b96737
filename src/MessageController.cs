/*
 * Shows localized banner messages one at a time, sliding the banner in from an offset position,
 * holding it, then sliding it back out. AddMessage queues a message and starts the cycle if none
 * is showing. Each finished slide-out calls ShowMessage for the next message. When the queue is
 * empty, ShowMessage clears isShowing and posts the delayed achievements.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class MessageController : MonoBehaviour {
	public Text textMessage;

	public Vector3 onscreenOffset;
	public Vector3 offscreenOffset;
	
	RectTransform rTransform;
	
	ArrayList listMessages = new ArrayList();
	
	bool isShowing;
	
	public static MessageController Instance {
		get { 
			if (_instance == null) { 
				_instance = FindObjectOfType (typeof(MessageController)) as MessageController;
			}
			return _instance;
		}
	}
	
	static MessageController _instance = null;
	
	// Use this for initialization
	void Awake () {
		_instance = this;
		rTransform = this.rectTransform ();
		onscreenOffset = rTransform.anchoredPosition3D;
		// The hidden position is the resting position moved up by the rect's own height, and the
		// banner starts there.
		offscreenOffset = rTransform.anchoredPosition3D + (Vector3.up * rTransform.sizeDelta.y);
		rTransform.anchoredPosition3D = offscreenOffset;
	}
	
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public static bool IsShowingMessage ()
	{
		return Instance.isShowing;
	}
	
	public static void AddMessage(string message)
	{
		Instance.listMessages.Add (message);
		// At this point _instance has already been filled by the Instance getter on the line
		// above.
		if (!_instance.isShowing) {
			_instance.ShowMessage ();
		}
	}
	
	void ShowMessage()
	{
		if (listMessages.Count > 0) {
			isShowing = true;
			string msgToShow = (string)listMessages [0];
			listMessages.RemoveAt (0);
			textMessage.text = SWHelper.GetLocalizedString(msgToShow);
			
			// Stops any slide still running so the two tweens do not fight over the position.
			Go.killAllTweensWithTarget (rTransform);
			
			// Slides in over one second, waits two seconds, slides out over one second, then
			// recurses to show the next queued message.
			Go.to(rTransform, 1f, new GoTweenConfig().setEaseType(GoEaseType.QuadOut).vector3Prop("anchoredPosition3D", onscreenOffset, false).onComplete(a => {
				Go.to(rTransform, 1f, new GoTweenConfig().setDelay(2f).setEaseType(GoEaseType.QuadIn).vector3Prop("anchoredPosition3D", offscreenOffset, false).onComplete(b => {
					ShowMessage();
				}));
			}));
			
		} else {
			isShowing = false;
			SocialManager.PostAllDelayedAchievements ();
		}
	}
	
}
