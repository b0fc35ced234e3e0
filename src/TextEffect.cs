/*
 * Drives two labels from a single instance. Notice shows a message for two seconds; PlayAndForget
 * runs a TextEffectPackage's color, scale and position tweens on the effect label. Update hides
 * the notice when its time is up and steps the tweens each frame; Release hides both and drops the
 * package.
 */
using UnityEngine;

public class TextEffect : MonoBehaviour {

	public UILabel noticeLabel;
	public UILabel effectLabel;

	static TextEffect instance;
	float m_NoticeEnd;
	TextEffectPackage m_Package;
	float m_Time;

	void Awake(){
		instance = this;
		// instance is set first because Release reads it, so both labels start hidden.
		Release();
	}

	public static void Notice(string text){
		instance.noticeLabel.text = text;
		instance.noticeLabel.SetActive(true);
		// Unscaled time lets the notice still hide while timeScale is 0.
		instance.m_NoticeEnd = Time.unscaledTime + 2f;
	}

	public static void PlayAndForget(string text, int fontSize, Vector3 position, TextEffectPackage package){
		instance.effectLabel.text = text;
		instance.effectLabel.fontSize = fontSize;
		instance.effectLabel.transform.localPosition = position;
		instance.effectLabel.SetActive(true);
		instance.m_Package = package;
		instance.m_Time = 0;
	}

	public static void Release(){
		instance.noticeLabel.SetActive(false);
		instance.effectLabel.SetActive(false);
		instance.m_Package = null;
	}

	void Update(){
		if(noticeLabel.gameObject.activeSelf && Time.unscaledTime >= m_NoticeEnd)
			noticeLabel.SetActive(false);
		if(m_Package == null)
			return;
		m_Time += Time.deltaTime;
		TextColorTween c = m_Package.color;
		TextScaleTween s = m_Package.scale;
		TextPositionTween p = m_Package.position;
		// Each tween runs over its own duration and Lerp clamps to its end. With color over 0.5 s
		// and scale over 1 s, at 0.75 s the color is final and the scale is three quarters along.
		float scale = Mathf.Lerp(s.from, s.to, m_Time / s.duration);
		effectLabel.color = Color.Lerp(c.from, c.to, m_Time / c.duration);
		effectLabel.transform.localScale = new Vector3(scale, scale, scale);
		effectLabel.transform.localPosition = Vector3.Lerp(p.from, p.to, m_Time / p.duration);
		// The effect ends only when the longest of the three tweens has finished.
		if(m_Time >= Mathf.Max(c.duration, Mathf.Max(s.duration, p.duration))){
			effectLabel.SetActive(false);
			m_Package = null;
		}
	}
}
