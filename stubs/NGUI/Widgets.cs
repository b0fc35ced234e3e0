// Stand-in for the NGUI library: widgets keep their values; nothing is rendered.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color { get; set; } = Color.white;
	public float alpha { get { return color.a; } set { Color c = color; c.a = value; color = c; } }
	public int depth { get; set; }
	public int width { get; set; } = 100;
	public int height { get; set; } = 100;
}

public class UISprite : UIWidget
{
	public string spriteName { get; set; }
	public bool applyGradient;
}

public class UILabel : UIWidget
{
	public string text { get; set; } = string.Empty;
	public int fontSize { get; set; }
	public Color effectColor { get; set; }
	public Vector2 effectDistance;
}

public class UITexture : UIWidget
{
	public Texture mainTexture { get; set; }
}

public class UIPanel : MonoBehaviour
{
	public Vector2 clipOffset { get; set; }
	public Vector4 baseClipRegion = new Vector4(0, 0, 100, 100);
}

public class UIScrollView : MonoBehaviour
{
	// the width of one item: the list snaps to the nearest item after a scroll, as a UICenterOnChild would
	public float itemWidth;

	public void Scroll(float delta)
	{
		UIPanel panel = GetComponent<UIPanel>();
		float x = panel.clipOffset.x + delta * 100f;
		if (itemWidth > 0) x = Mathf.RoundToInt(x / itemWidth) * itemWidth;
		// the content stays within the panel: the list stops at its first and last shown item
		float first = float.MaxValue, last = float.MinValue;
		for (int i = 0; i < transform.childCount; i++)
		{
			if (!transform.GetChild(i).gameObject.activeSelf) continue;
			first = Mathf.Min(first, transform.GetChild(i).localPosition.x);
			last = Mathf.Max(last, transform.GetChild(i).localPosition.x);
		}
		if (first <= last) x = Mathf.Max(first, Mathf.Min(last, x));
		panel.clipOffset = new Vector2(x, panel.clipOffset.y);
	}

	// a drag moves the panel and its clip region the other way, so the content moves under a fixed window
	public void MoveRelative(Vector3 relative)
	{
		UIPanel panel = GetComponent<UIPanel>();
		transform.localPosition += relative;
		panel.clipOffset -= new Vector2(relative.x, relative.y);
	}
}

public class UIToggle : MonoBehaviour
{
	public bool value;
	public void Set(bool state) { value = state; }
	void OnClick() { value = true; }
}

public class UISlider : MonoBehaviour
{
	public float value;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	// the player drags the thumb
	public void Drag(float value)
	{
		this.value = value;
		EventDelegate.Execute(onChange);
	}
}

public class UIInput : MonoBehaviour
{
	public string value { get; set; } = string.Empty;
	public bool isSelected { get; set; }
	public List<EventDelegate> onChange = new List<EventDelegate>();
	public List<EventDelegate> onSubmit = new List<EventDelegate>();

	// the player types: the field gets the new text and its onChange delegates run
	public void Type(string text)
	{
		value = text;
		EventDelegate.Execute(onChange);
	}

	public void Submit() { EventDelegate.Execute(onSubmit); }
}

public class UITextList : MonoBehaviour
{
	public readonly List<string> paragraphs = new List<string>();
	public void Add(string text) { paragraphs.Add(text); }
	public void Clear() { paragraphs.Clear(); }
}

public class UITooltip : MonoBehaviour
{
	public static string shownText;
	public static void Show(string text) { shownText = text; }
	public static void Hide() { shownText = null; }
}
