// Stand-in for 2D Toolkit (tk2d): not tk2d. Sprites keep their sprite name (art is a blank placeholder, nothing is drawn),
// text meshes keep their text, and a UI item's tap is raised by the host through SimulateClick.
using System;
using System.Linq;
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour
{
	public string text = "";
	public Color color = Color.white;
	public void Commit() { }
}

[RequireComponent(typeof(Renderer))]
public class tk2dBaseSprite : MonoBehaviour
{
	public string sprite_name = "";
	public Color color = Color.white;
	public void SetSprite(string name) { sprite_name = name; }
}

public class tk2dSprite : tk2dBaseSprite { }

public class tk2dSlicedSprite : tk2dBaseSprite { }

public class tk2dUIItem : MonoBehaviour
{
	public event Action<tk2dUIItem> OnClickUIItem;
	public event Action OnClick;

	public void SimulateClick()
	{
		if (OnClickUIItem != null) OnClickUIItem(this);
		if (OnClick != null) OnClick();
	}
}

public class tk2dUIScrollableArea : MonoBehaviour
{
	public float ContentLength;

	// the height that the renderers below this area span
	public float MeasureContentLength()
	{
		var bounds = GetComponentsInChildren<Renderer>().Select(r => r.bounds).ToList();
		return bounds.Count == 0 ? 0 : bounds.Max(b => b.max.y) - bounds.Min(b => b.min.y);
	}
}
