/*
 * Shows a short-lived popup with a box's value and background colour at a given position, and sets
 * the menu state to Open while it is visible. Show fills the popup and activates it. Update counts
 * life down from lifeTime and, at zero, hides the popup and sets the menu state back to Close.
 */
using UnityEngine;
using DarkTonic.MasterAudio;
public class FX : MonoBehaviour
{
	public float lifeTime;
	public UISprite BoxBG;
	public UISprite BoxIcon;
	public UILabel BoxValue;
	public UILabel BoxIconValue;
	
	private float life;
	
	void OnEnable()
	{
		// Resetting life here as well as in Show gives each activation the full lifeTime.
		life = lifeTime;
	}
	
	void Update()
	{
		life -= Time.deltaTime;
		
		if(life <= 0)
		{
			gameObject.SetActive(false);
			GameStates.m_Menu = GameStates.MenuState.Close;
		}
	}
	
	public void Show(Vector3 i_Position, long i_Value, int i_PlayTexture)
	{
		GameStates.m_Menu = GameStates.MenuState.Open;
		life = lifeTime;
		transform.position = i_Position;
		
		// A positive texture value shows an icon named by texture and value, with its own label;
		// zero or less shows the plain number.
		BoxIcon.SetActive(i_PlayTexture>0);
		BoxIconValue.SetActive(i_PlayTexture>0);
		BoxValue.SetActive(i_PlayTexture<=0);
		
		BoxValue.text = i_Value.ToString();
		BoxIconValue.text = i_Value.ToString();
		if(i_PlayTexture>0)
			BoxIcon.spriteName = i_PlayTexture.ToString() + i_Value.ToString();
		
		BoxValue.SetColor(GameControl.instance.m_BoxValueColor[1]);
		BoxValue.effectColor = GameControl.instance.m_BoxValueColor[1];
		
		if(i_PlayTexture == (int)GameControl.TextureState.Lokki)
		{
			BoxIconValue.SetColor(new Color(0.921f, 0.38f, 0f));
			BoxIconValue.effectColor = Color.white;
			BoxIconValue.effectDistance = new Vector2(1.5f, 1.5f);
		}
		else
		{
			BoxIconValue.SetColor(GameControl.instance.m_BoxValueColor[1]);
			BoxIconValue.effectColor = GameControl.instance.m_BoxValueColor[1];
			BoxIconValue.effectDistance = new Vector2(0.5f, 0.5f);
		}
		
		// Uses the same background index as Box: round(log2(value)) - 1, capped at 15.
		BoxBG.SetColor(GameControl.instance.m_BoxColor[Mathf.RoundToInt(Mathf.Log(i_Value, 2f) - 1) > 15 ? 15 : Mathf.RoundToInt(Mathf.Log(i_Value, 2f) - 1)]);
		BoxBG.SetActive(true);

		MasterAudio.PlaySoundAndForget("BoxEffectShow");

		gameObject.SetActive(true);
	}
}
