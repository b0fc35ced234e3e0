/*
 * Lets any component switch its game object on or off and set a widget's colour.
 */
using UnityEngine;

public static class ComponentExtensions {

	public static void SetActive(this Component c, bool value){
		c.gameObject.SetActive(value);
	}

	public static void SetColor(this UIWidget w, Color color){
		w.color = color;
	}
}
