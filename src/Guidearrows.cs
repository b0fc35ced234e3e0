/*
 * Cycles the attached sprite through three frame names, advancing one frame each time the
 * accumulated frame time reaches m_FPS seconds and wrapping after the third.
 */
using UnityEngine;

public class Guidearrows : MonoBehaviour {
	float m_time;
	int m_count = 0;
	string[] m_name = new string[]{"ANI003_001","ANI003_001a","ANI003_001b"};
	public float m_FPS = 0.2f;
	UISprite m_Arraws;
	void OnEnable() {
		m_Arraws = GetComponent<UISprite>();
		m_Arraws.spriteName = m_name[m_count];
	}
	
	void Update () {
		m_time+=Time.deltaTime;
		if(m_time >= m_FPS) {
			m_time = 0;
			m_count++;
			if(m_count == 3) {
				m_count = 0;
			}
			m_Arraws.spriteName = m_name[m_count];
		}
	}
}
