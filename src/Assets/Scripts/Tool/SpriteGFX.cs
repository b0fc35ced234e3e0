/*
 * Plays a one-shot fade and scale on a sprite each time the object is enabled. Both curves are
 * read at the normalised time timer/duration, and both are applied to the sprite's colour alpha
 * and to its starting scale. For example, with a duration of 0.5, a timer of 0.25 reads both
 * curves at 0.5.
 */
using UnityEngine;

public class SpriteGFX : MBehaviour 
{
	public float duration = 1f;
	public AnimationCurve alphaCurve;
	public AnimationCurve scaleCurve;
	public bool ignoreTimeScale;

	private SpriteRenderer sprite;
	private Vector3 startSize;
	private float inverse;
	private float timer;

	private void Awake()
	{
		this.sprite = base.GetComponent<SpriteRenderer>();
		this.startSize = base.transform.localScale;
		this.inverse = 1f / this.duration;
	}
	
	private void OnEnable()
	{
		this.timer = 0f;
	}
	
	private void Update()
	{
		if (this.timer >= this.duration)
		{
			return;
		}
		this.timer += ((!this.ignoreTimeScale) ? Time.deltaTime : Time.unscaledDeltaTime);
		// Sets the colour to white with the curve's alpha, which replaces any tint. On the last
		// frame the normalised time can go slightly past 1.
		this.sprite.color = new Color(1f, 1f, 1f, this.alphaCurve.Evaluate(this.timer * this.inverse));
		base.transform.localScale = this.startSize * this.scaleCurve.Evaluate(this.timer * this.inverse);
	}
}
