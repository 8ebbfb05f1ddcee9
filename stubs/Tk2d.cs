// Stand-in for 2D Toolkit (tk2d): not the library; only what the game's scripts call. Sprites are
// blank unit quads that remember their collection, sprite name, colour and scale.
using UnityEngine;

/// <summary>A placeholder atlas: only its sprite names, which the host sets.</summary>
public class tk2dSpriteCollectionData : MonoBehaviour {
	public string[] spriteNames = new string[0];
}

public class tk2dBaseSprite : MonoBehaviour {
	public tk2dSpriteCollectionData Collection;
	/// <summary>The current sprite's name (for the host).</summary>
	public string spriteName;
	public Color color = Color.white;
	public Vector3 scale = Vector3.one;

	/// <summary>By name in the current collection; an unknown name logs and changes nothing.</summary>
	public bool SetSprite(string name) {
		if (Collection == null || System.Array.IndexOf(Collection.spriteNames, name) < 0) {
			Debug.Log("SetSprite - Sprite not found in collection: " + name);
			return false;
		}
		spriteName = name;
		return true;
	}

	public bool SetSprite(tk2dSpriteCollectionData newCollection, string name) {
		Collection = newCollection;
		return SetSprite(name);
	}

	/// <summary>Local bounds of the blank unit quad (-0.5..0.5) times scale.</summary>
	public Bounds GetBounds() => new Bounds(Vector3.zero, new Vector3(Mathf.Abs(scale.x), Mathf.Abs(scale.y), 0f));
}

public class tk2dSprite : tk2dBaseSprite { }

public class tk2dTextMesh : MonoBehaviour {
	public string text = "";
	public Color color = Color.white;
	public Vector3 scale = Vector3.one;
}

/// <summary>Sits on the object with the scene's Camera; extents are that camera's view in world units.</summary>
public class tk2dCamera : MonoBehaviour {
	public static tk2dCamera Instance { get; private set; }

	void Awake() { Instance = this; }

	public Rect ScreenExtents {
		get {
			Camera c = GetComponent<Camera>();
			float h = 2f * c.orthographicSize, w = h * c.aspect;
			return new Rect(-w / 2f, -h / 2f, w, h);
		}
	}
	public Rect NativeScreenExtents => ScreenExtents;
}

public class tk2dCameraAnchor : MonoBehaviour {
	public Camera AnchorCamera { get; set; }
}
