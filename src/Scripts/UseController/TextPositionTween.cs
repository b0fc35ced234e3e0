/*
 * Start and end positions of a text tween and its duration.
 */
using UnityEngine;

public class TextPositionTween {

	public Vector3 from, to;
	public float duration;

	public TextPositionTween(Vector3 from, Vector3 to, float duration){
		this.from = from;
		this.to = to;
		this.duration = duration;
	}
}
