/*
 * Start and end colours of a text tween and its length.
 */
using UnityEngine;

public class TextColorTween {

	public Color from, to;
	public float duration;

	public TextColorTween(Color from, Color to, float duration){
		this.from = from;
		this.to = to;
		this.duration = duration;
	}
}
