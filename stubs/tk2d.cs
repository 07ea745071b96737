// Stand-in for 2D Toolkit (the sprite and text renderer): tk2dSprite and tk2dTextMesh keep what they
// would draw (sprite, colour, text) and draw nothing. Sprite names get ids from one stand-in
// collection, in the order they are first named. Their state lies in [SerializeField] fields, so
// Instantiate copies it.
using System.Collections.Generic;
using UnityEngine;

public class tk2dSprite : MonoBehaviour
{
	static Dictionary<string, int> spriteIds = new Dictionary<string, int>();
	static List<string> spriteNames = new List<string>();

	[SerializeField] int _spriteId = -1;
	[SerializeField] Color _color = Color.white;

	// The collection's id of a sprite name (a new name gets the next id).
	public static int GetSpriteIdByName(string spriteName)
	{
		int id;
		if(!spriteIds.TryGetValue(spriteName, out id))
		{
			id = spriteNames.Count;
			spriteNames.Add(spriteName);
			spriteIds[spriteName] = id;
		}
		return id;
	}

	// The name of a sprite id; null for none.
	public static string GetSpriteName(int id)
	{
		return id >= 0 && id < spriteNames.Count ? spriteNames[id] : null;
	}

	public int spriteId
	{
		get { return _spriteId; }
	}

	public void SetSprite(string spriteName)
	{
		SetSprite(GetSpriteIdByName(spriteName));
	}

	public void SetSprite(int newSpriteId)
	{
		if(GetSpriteName(newSpriteId) == null)
		{
			Debug.LogError("tk2dSprite: no sprite with id " + newSpriteId);
			return;
		}
		// A change of a sprite already shown is printed; the first one is set-up.
		if(_spriteId >= 0 && _spriteId != newSpriteId)
			Debug.Log("Sprite: " + PathName(transform) + " " + GetSpriteName(newSpriteId));
		_spriteId = newSpriteId;
	}

	// Nothing reads the scale back: it is taken and ignored.
	public Vector3 scale
	{
		set { }
	}

	public Color color
	{
		get { return _color; }
		set { _color = value; }
	}

	internal static string PathName(Transform t)
	{
		return t.parent != null ? t.parent.name + "/" + t.name : t.name;
	}
}

public class tk2dTextMesh : MonoBehaviour
{
	[SerializeField] string _text = "";
	[SerializeField] Color _color = Color.white;

	public string text
	{
		get { return _text; }
		set
		{
			if(_text != value)
				Debug.Log("Text mesh: " + tk2dSprite.PathName(transform) + " \"" + value + "\"");
			_text = value;
		}
	}

	public Color color
	{
		get { return _color; }
		set { _color = value; }
	}
}
