/// <summary>
/// Bundles one colour, one scale and one position tween for a single text effect.
/// </summary>
public class TextEffectPackage {

	public TextColorTween color;
	public TextScaleTween scale;
	public TextPositionTween position;

	public TextEffectPackage(TextColorTween color, TextScaleTween scale, TextPositionTween position){
		this.color = color;
		this.scale = scale;
		this.position = position;
	}
}
