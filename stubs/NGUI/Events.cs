// Stand-in for the NGUI library: touch delivery (UICamera), event listeners, buttons and delegates by method name.
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

public class EventDelegate
{
	// an argument set in the inspector
	public class Parameter
	{
		public Object obj;
		public Parameter(Object obj) { this.obj = obj; }
	}

	public MonoBehaviour target;
	public string methodName { get; set; }
	public Parameter[] parameters = new Parameter[0];

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		this.target = target;
		this.methodName = methodName;
	}

	public static void Execute(List<EventDelegate> list)
	{
		// NGUI passes a delegate's method every parameter it declares; this stub sends only the
		// first parameter's object, or null when none is set.
		foreach (EventDelegate d in list.ToArray())
			if (d.target != null) Engine.Send(d.target, d.methodName, d.parameters.Length > 0 ? d.parameters[0].obj : null);
	}
}

public class UIButton : MonoBehaviour
{
	public List<EventDelegate> onClick = new List<EventDelegate>();
	void OnClick() { EventDelegate.Execute(onClick); }
}

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public delegate void BoolDelegate(GameObject go, bool state);

	public VoidDelegate onClick;
	public BoolDelegate onPress;

	void OnClick() { if (onClick != null) onClick(gameObject); }
	void OnPress(bool pressed) { if (onPress != null) onPress(gameObject, pressed); }

	public static UIEventListener Get(GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		return listener != null ? listener : go.AddComponent<UIEventListener>();
	}
}

public static class NGUIText
{
	static readonly Regex s_Symbols = new Regex(@"\[(?:[0-9A-Fa-f]{6}(?:[0-9A-Fa-f]{2})?|-|/?[biusc]|/?su[bp]|url=[^\]]*|/url)\]");
	public static string StripSymbols(string text) { return text == null ? null : s_Symbols.Replace(text, string.Empty); }
}

// What NGUI's camera delivers for a touch on an object that is shown and whose collider (if any) is enabled.
public static class UICamera
{
	static bool CanTouch(GameObject go)
	{
		Collider c = go.GetComponent<Collider>();
		return go.activeInHierarchy && (c == null || c.enabled);
	}

	public static bool Press(GameObject go, bool pressed)
	{
		if (pressed && !CanTouch(go)) return false;
		go.SendMessage("OnPress", pressed);
		return true;
	}

	public static bool Tap(GameObject go)
	{
		if (!Press(go, true)) return false;
		go.SendMessage("OnPress", false);
		if (go.activeInHierarchy) go.SendMessage("OnClick");
		return true;
	}

	public static bool Drag(GameObject go, Vector2 delta)
	{
		if (!Press(go, true)) return false;
		go.SendMessage("OnDrag", delta);
		go.SendMessage("OnPress", false);
		return true;
	}
}
