/*
 * A text popup: Init sets the text and position, and StartEffect tweens it up by length over time
 * seconds and then destroys it.
 */
using UnityEngine;

public class FloatingText : MonoBehaviour 
{
	public tk2dTextMesh textMesh;
	public float speed = 1f;
	public float length = 2f;
	public float time = 3f;

	void Start () 
	{
	}
	
	void Update () 
	{
	}

	public void StartEffect()
	{
		Go.to(transform,time, new GoTweenConfig().vector3Prop("position",Vector3.up*length,true).onComplete(a=>
		{
			Destroy(gameObject);
		}));
		
		// Fades alpha to zero during the second half of the rise.
		Go.to(textMesh,time*.5f,new GoTweenConfig().setDelay(time*.5f).colorProp("color",new Color(1,1,1,0),false));

	}

	public string text
	{
		get
		{
			return textMesh.text;
		}
		set
		{
			textMesh.text = value;
		}
	}

	public void Init(string message,Vector3 pos,bool startImmediately = true)
	{
		text = message;
		transform.position = pos;

		if(startImmediately)
			StartEffect();
	}
}
