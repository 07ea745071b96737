// Stand-in for GoKit (tweening library): Go.to moves a named property of its target (Transform.position,
// RectTransform.anchoredPosition3D, tk2dTextMesh.color) from its value when the tween starts toward
// the end value, eased, over the duration after the delay, then calls onComplete once. A hidden
// behaviour on the object "GoKit" (kept through level loads, made anew when destroyed) advances the
// tweens each frame by Time.deltaTime; a tween whose target was destroyed stops.
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Only five ease types. GoKit's GoEaseType has more, such as SineInOut and QuadInOut, which this
/// stub cannot be asked for.
/// </summary>
public enum GoEaseType
{
	Linear,
	QuadIn,
	QuadOut,
	SineIn,
	SineOut
}

public class GoTweenConfig
{
	internal class Prop
	{
		public string name;
		public bool isColor;
		public bool isRelative;
		public Vector3 vector;
		public Color color;
		public Vector3 startVector;
		public Vector3 endVector;
		public Color startColor;
		public Color endColor;
	}

	internal List<Prop> props = new List<Prop>();
	internal float delay;
	internal GoEaseType easeType = GoEaseType.Linear;
	internal System.Action<AbstractGoTween> onCompleteHandler;

	public GoTweenConfig vector3Prop(string propertyName, Vector3 endValue, bool isRelative = false)
	{
		Prop prop = new Prop();
		prop.name = propertyName;
		prop.vector = endValue;
		prop.isRelative = isRelative;
		props.Add(prop);
		return this;
	}

	public GoTweenConfig colorProp(string propertyName, Color endValue, bool isRelative = false)
	{
		Prop prop = new Prop();
		prop.name = propertyName;
		prop.isColor = true;
		prop.color = endValue;
		prop.isRelative = isRelative;
		props.Add(prop);
		return this;
	}

	public GoTweenConfig setDelay(float seconds)
	{
		delay = seconds;
		return this;
	}

	public GoTweenConfig setEaseType(GoEaseType type)
	{
		easeType = type;
		return this;
	}

	public GoTweenConfig onComplete(System.Action<AbstractGoTween> handler)
	{
		onCompleteHandler = handler;
		return this;
	}
}

public abstract class AbstractGoTween
{
	public object target;
	public float duration;
	internal bool killed;

	// Moves the tween on by deltaTime; true when it is done.
	internal abstract bool Advance(float deltaTime);
}

public class GoTween : AbstractGoTween
{
	GoTweenConfig config;
	float elapsed;
	bool started;

	public GoTween(object target, float duration, GoTweenConfig config)
	{
		this.target = target;
		this.duration = duration;
		this.config = config;
	}

	internal override bool Advance(float deltaTime)
	{
		UnityEngine.Object unityTarget = target as UnityEngine.Object;
		if(killed || target == null || (target is UnityEngine.Object && unityTarget == null))
			return true;

		elapsed += deltaTime;
		if(elapsed < config.delay)
			return false;

		if(!started)
		{
			started = true;
			foreach(GoTweenConfig.Prop prop in config.props)
			{
				if(prop.isColor)
				{
					prop.startColor = (Color)GetValue(prop.name);
					Color c = prop.color;
					prop.endColor = prop.isRelative ? new Color(prop.startColor.r + c.r, prop.startColor.g + c.g, prop.startColor.b + c.b, prop.startColor.a + c.a) : c;
				}
				else
				{
					prop.startVector = (Vector3)GetValue(prop.name);
					prop.endVector = prop.isRelative ? prop.startVector + prop.vector : prop.vector;
				}
			}
		}

		double t = duration > 0f ? (elapsed - config.delay) / duration : 1.0;
		if(t > 0.9999)
			t = 1.0; // summed frame times fall a hair short of the duration
		float f = (float)Ease(config.easeType, t);
		foreach(GoTweenConfig.Prop prop in config.props)
		{
			if(prop.isColor)
			{
				Color a = prop.startColor;
				Color b = prop.endColor;
				SetValue(prop.name, new Color(a.r + (b.r - a.r) * f, a.g + (b.g - a.g) * f, a.b + (b.b - a.b) * f, a.a + (b.a - a.a) * f));
			}
			else
			{
				SetValue(prop.name, prop.startVector + (prop.endVector - prop.startVector) * f);
			}
		}

		if(t < 1.0)
			return false;
		if(config.onCompleteHandler != null)
			config.onCompleteHandler(this);
		return true;
	}

	static double Ease(GoEaseType type, double t)
	{
		switch(type)
		{
			case GoEaseType.QuadIn: return t * t;
			case GoEaseType.QuadOut: return 1.0 - (1.0 - t) * (1.0 - t);
			case GoEaseType.SineIn: return 1.0 - System.Math.Cos(t * System.Math.PI / 2.0);
			case GoEaseType.SineOut: return System.Math.Sin(t * System.Math.PI / 2.0);
			default: return t;
		}
	}

	object GetValue(string name)
	{
		PropertyInfo property = target.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
		if(property != null)
			return property.GetValue(target, null);
		return target.GetType().GetField(name, BindingFlags.Public | BindingFlags.Instance).GetValue(target);
	}

	void SetValue(string name, object value)
	{
		PropertyInfo property = target.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
		if(property != null)
			property.SetValue(target, value, null);
		else
			target.GetType().GetField(name, BindingFlags.Public | BindingFlags.Instance).SetValue(target, value);
	}

	internal string Describe()
	{
		UnityEngine.Object unityTarget = target as UnityEngine.Object;
		string text = "Tween: " + (unityTarget != null ? unityTarget.name : target.GetType().Name);
		foreach(GoTweenConfig.Prop prop in config.props)
		{
			text += " " + prop.name + (prop.isRelative ? " by " : " to ");
			if(prop.isColor)
				text += string.Format(CultureInfo.InvariantCulture, "RGBA({0:0.###}, {1:0.###}, {2:0.###}, {3:0.###})", prop.color.r, prop.color.g, prop.color.b, prop.color.a);
			else
				text += string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##})", prop.vector.x, prop.vector.y, prop.vector.z);
		}
		text += string.Format(CultureInfo.InvariantCulture, " in {0:0.##}s", duration);
		if(config.delay > 0f)
			text += string.Format(CultureInfo.InvariantCulture, " after {0:0.##}s", config.delay);
		return text + " " + config.easeType;
	}
}

public static class Go
{
	static List<AbstractGoTween> tweens = new List<AbstractGoTween>();
	static GoKitDriver driver;

	public static GoTween to(object target, float duration, GoTweenConfig config)
	{
		if(driver == null)
		{
			// The first tween, or the driver went with an Engine.Reset: tweens of the old world end too.
			tweens.Clear();
			GameObject go = new GameObject("GoKit");
			UnityEngine.Object.DontDestroyOnLoad(go);
			driver = go.AddComponent<GoKitDriver>();
		}
		GoTween tween = new GoTween(target, duration, config);
		tweens.Add(tween);
		// Unlike GoKit, every new tween is logged with its target, properties, duration, delay and
		// ease.
		Debug.Log(tween.Describe());
		return tween;
	}

	public static void killAllTweensWithTarget(object target)
	{
		foreach(AbstractGoTween tween in tweens)
		{
			if(ReferenceEquals(tween.target, target))
				tween.killed = true;
		}
		tweens.RemoveAll(t => t.killed);
	}

	internal static void Advance(float deltaTime)
	{
		// onComplete may start or kill tweens, so the frame works on a copy.
		foreach(AbstractGoTween tween in tweens.ToArray())
		{
			if(tween.killed)
				continue;
			if(tween.Advance(deltaTime))
			{
				tween.killed = true;
				tweens.Remove(tween);
			}
		}
	}
}

class GoKitDriver : MonoBehaviour
{
	void Update()
	{
		Go.Advance(Time.deltaTime);
	}
}
