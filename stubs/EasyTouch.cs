// Stand-in for EasyTouch (touch input from the device): the drag events that Card listens to, and the
// Gesture they carry. There is no touch screen here, so the start raises what a finger does through
// Press, Move, Release, PressSecondFinger and Cancel2Fingers (stand-in only).
using System.Globalization;
using UnityEngine;

public class Gesture
{
	public GameObject pickedObject;
	public Vector2 position;

	// The touch's screen point turned into the world through the main camera, at the depth of p.
	public Vector3 GetTouchToWorldPoint(Vector3 p)
	{
		Camera cam = Camera.main;
		return cam.ScreenToWorldPoint(new Vector3(position.x, position.y, p.z - cam.transform.position.z));
	}
}

public static class EasyTouch
{
	public delegate void DragStartHandler(Gesture gesture);
	public delegate void DragHandler(Gesture gesture);
	public delegate void DragEndHandler(Gesture gesture);
	public delegate void Cancel2FingersHandler(Gesture gesture);
	public delegate void DragStart2FingersHandler(Gesture gesture);
	public delegate void DragEnd2FingersHandler(Gesture gesture);
	public delegate void TouchCancelHandler(Gesture gesture);

	public static event DragStartHandler On_DragStart;
	public static event DragHandler On_Drag;
	public static event DragEndHandler On_DragEnd;
	public static event Cancel2FingersHandler On_Cancel2Fingers;
	public static event DragStart2FingersHandler On_DragStart2Fingers;
	public static event DragEnd2FingersHandler On_DragEnd2Fingers;
#pragma warning disable 0067 // no system interrupt cancels a touch here
	public static event TouchCancelHandler On_Cancel;
#pragma warning restore 0067

	static bool fingerDown;
	static GameObject firstPicked;
	static Vector2 firstPosition;

	// Finger 1 goes down on an object: the drag starts.
	public static void Press(GameObject picked, Vector2 screenPosition)
	{
		fingerDown = true;
		firstPicked = picked;
		firstPosition = screenPosition;
		Debug.Log("Touch: press " + NameOf(picked) + " at " + Format(screenPosition));
		Raise(On_DragStart, MakeGesture(picked, screenPosition));
	}

	// Finger 1 moves: the pressed object is dragged.
	public static void Move(Vector2 screenPosition)
	{
		if(!fingerDown)
		{
			Debug.LogWarning("Touch: move without a finger down");
			return;
		}
		firstPosition = screenPosition;
		Debug.Log("Touch: move to " + Format(screenPosition));
		Raise(On_Drag, MakeGesture(firstPicked, screenPosition));
	}

	// Finger 1 goes up: the drag ends.
	public static void Release()
	{
		if(!fingerDown)
		{
			Debug.LogWarning("Touch: release without a finger down");
			return;
		}
		Debug.Log("Touch: release " + NameOf(firstPicked));
		Gesture gesture = MakeGesture(firstPicked, firstPosition);
		fingerDown = false;
		firstPicked = null;
		Raise(On_DragEnd, gesture);
	}

	// A second finger goes down on another object while finger 1 is down.
	public static void PressSecondFinger(GameObject picked, Vector2 screenPosition)
	{
		if(!fingerDown)
		{
			Debug.LogWarning("Touch: second finger without a first one");
			return;
		}
		Debug.Log("Touch: second finger on " + NameOf(picked) + " at " + Format(screenPosition));
		Raise(On_DragStart, MakeGesture(picked, screenPosition));
		Raise(On_DragStart2Fingers, MakeGesture(firstPicked, firstPosition));
	}

	// The two-finger gesture is cancelled; both fingers are up afterwards.
	public static void Cancel2Fingers()
	{
		Debug.Log("Touch: two-finger cancel");
		Gesture gesture = MakeGesture(firstPicked, firstPosition);
		fingerDown = false;
		firstPicked = null;
		Raise(On_Cancel2Fingers, gesture);
		Raise(On_DragEnd2Fingers, gesture);
	}

	static Gesture MakeGesture(GameObject picked, Vector2 screenPosition)
	{
		Gesture gesture = new Gesture();
		gesture.pickedObject = picked;
		gesture.position = screenPosition;
		return gesture;
	}

	// A handler of a destroyed behaviour hears no more touches.
	static void Raise(System.Delegate handlers, Gesture gesture)
	{
		if(handlers == null)
			return;
		foreach(System.Delegate handler in handlers.GetInvocationList())
		{
			UnityEngine.Object owner = handler.Target as UnityEngine.Object;
			if(handler.Target is UnityEngine.Object && owner == null)
				continue;
			try
			{
				handler.DynamicInvoke(gesture);
			}
			catch(System.Reflection.TargetInvocationException e)
			{
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
		}
	}

	static string NameOf(GameObject go)
	{
		return go == null ? "nothing" : go.name;
	}

	static string Format(Vector2 v)
	{
		return string.Format(CultureInfo.InvariantCulture, "({0:0.#}, {1:0.#})", v.x, v.y);
	}
}
