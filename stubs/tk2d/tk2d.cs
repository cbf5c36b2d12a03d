// Stand-in for the 2D Toolkit plug-in's sprites, text meshes and buttons; nothing is drawn; not the real plug-in.
using UnityEngine;

[RequireComponent(typeof(Renderer))]
public class tk2dBaseSprite : MonoBehaviour
{
	public string spriteName = string.Empty;
	public Vector3 scale = Vector3.one;
	/// <summary>The blank art's size in units, which a scene may set.</summary>
	public Vector2 artSize = new Vector2(1f, 1f);

	public void SetSprite(string name) { spriteName = name; }
	public Bounds GetBounds() { return new Bounds(Vector3.zero, new Vector3(artSize.x * scale.x, artSize.y * scale.y, 0f)); }
}

public class tk2dSprite : tk2dBaseSprite { }

public class tk2dSlicedSprite : tk2dBaseSprite { }

[RequireComponent(typeof(Renderer))]
public class tk2dTextMesh : MonoBehaviour
{
	public string text = string.Empty;
	public Color color = Color.white;
	public void Commit() { }
}

public class tk2dUIItem : MonoBehaviour
{
	public GameObject sendMessageTarget;
	public string SendMessageOnClickMethodName = string.Empty;

	/// <summary>A tap: sends the click method to the target unless the item's object is inactive or its collider is disabled.</summary>
	public void SimulateClick()
	{
		if (!gameObject.activeInHierarchy || (collider != null && !collider.enabled)) return;
		if (sendMessageTarget != null && !string.IsNullOrEmpty(SendMessageOnClickMethodName))
			sendMessageTarget.SendMessage(SendMessageOnClickMethodName);
	}
}
