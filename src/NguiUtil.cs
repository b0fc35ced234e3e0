/*
 * Small helpers that set a color on one or several widgets, or a sprite's name.
 */
using UnityEngine;

public static class NguiUtil {

	public static void SetColor(UIWidget widget, Color color){
		widget.color = color;
	}

	public static void SetColor(UIWidget[] widgets, Color color){
		foreach(UIWidget w in widgets)
			w.color = color;
	}

	public static void SetSprite(UISprite sprite, string spriteName){
		sprite.spriteName = spriteName;
	}
}
