// Stand-in for 2D Toolkit (tk2d), a third-party Unity asset (not its code): sprites by name from a collection,
// animated sprites that remember their clip, and text meshes. Nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

/// A sprite collection: the names of its sprites (the id is the index) and, where given, their sizes.
public class tk2dSpriteCollectionData : MonoBehaviour {
	public List<string> spriteNames = new List<string> ();
	public List<Vector2> spriteSizes = new List<Vector2> ();
	public int GetSpriteIdByName (string name) { return spriteNames.IndexOf (name); }
	internal Vector2 size (int id) { return id >= 0 && id < spriteSizes.Count ? spriteSizes[id] : new Vector2 (1, 1); }
}

public class tk2dBaseSprite : MonoBehaviour {
	[SerializeField] Color _color = Color.white;
	[SerializeField] Vector3 _scale = Vector3.one;
	[SerializeField] int _spriteId;
	public tk2dSpriteCollectionData Collection;
	public Color color { get { return _color; } set { _color = value; } }
	public Vector3 scale { get { return _scale; } set { _scale = value; } }
	public int spriteId { get { return _spriteId; } set { _spriteId = value; } }
	public int GetSpriteIdByName (string name) { return Collection != null ? Collection.GetSpriteIdByName (name) : -1; }
	public void SetSprite (int id) { spriteId = id; }
	public void SetSprite (string name) {
		int id = GetSpriteIdByName (name);
		if (id < 0) Debug.LogError ("SetSprite - Sprite not found in collection: " + name);
		else spriteId = id;
	}
	public Bounds GetBounds () {
		Vector2 s = Collection != null ? Collection.size (spriteId) : new Vector2 (1, 1);
		return new Bounds (Vector3.zero, Vector3.Scale (new Vector3 (s.x, s.y, 0), scale));
	}
	public Bounds GetUntrimmedBounds () { return GetBounds (); }
}

public class tk2dSprite : tk2dBaseSprite {
	public static tk2dSprite AddComponent (GameObject go, tk2dSpriteCollectionData collection, int spriteId) {
		var sprite = go.AddComponent<tk2dSprite> ();
		sprite.Collection = collection;
		sprite.spriteId = spriteId;
		return sprite;
	}
}

public class tk2dAnimatedSprite : tk2dSprite {
	public string defaultClip = "";
	/// The clip it plays now, "" before the first Play.
	public string playingClip { get; private set; } = "";
	public void Play () { Play (defaultClip); }
	public void Play (string clip) { playingClip = clip; }
}

public class tk2dFontData : MonoBehaviour {
	public float largestWidth = 1;
}

public class tk2dTextMesh : MonoBehaviour {
	[SerializeField] string _text = "";
	public tk2dFontData font;
	public TextAnchor anchor = TextAnchor.UpperLeft;
	public Color color = Color.white;
	public string text { get { return _text; } set { _text = value; } }
	// the mesh would be rebuilt here; nothing is drawn
	public void Commit () {}
}
