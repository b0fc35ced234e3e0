/// <summary>
/// Start and end scale of a text tween and its duration.
/// </summary>
public class TextScaleTween {

	public float from, to;
	public float duration;

	public TextScaleTween(float from, float to, float duration){
		this.from = from;
		this.to = to;
		this.duration = duration;
	}
}
