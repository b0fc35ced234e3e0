/*
 * Drives one value box: it sets the box's look for a value and plays its scale and move animations
 * as coroutines. Build shows a box at full size at once. Create pops it in from half size. Change
 * swaps in a new value with a brief enlarge, and Eat slides the box toward another one and hides
 * it. Clicking a box while GameControl is in the IsEliminateItem state runs a chain of callbacks:
 * a connection check, a server gem spend, a local gem payment and a cost raise, then a shrink that
 * ends by calling GameControl.EliminateBox with m_nowX and m_nowY. Texture mode, size, colour
 * tables and the gem cost are all read from GameControl.instance.
 */
using System.Collections;
using UnityEngine;
using GameSecurity;
using DarkTonic.MasterAudio;
using ZallaDexLogin;
using System.Collections.Generic;
using ASM;

public class Box:MBehaviour
{
	/// <summary>
	/// Held as long so Change can store any value, while Build and Create take an int.
	/// </summary>
	public long m_Value;
	/// <summary>
	/// Coordinates handed to GameControl.EliminateBox once the elimination shrink finishes; nothing
	/// in this class sets them.
	/// </summary>
	public safeInt m_nowX;
	public safeInt m_nowY;
	
	public UILabel m_ValueTxt;
	public UISprite m_QuesSpr;
	
	public UISprite m_ChangeSpr;
	public UILabel m_ChangeValue;

	void Start()
	{
		UIEventListener.Get(gameObject).onClick = OnClickEliminate;
	}
	
	void OnClickEliminate(GameObject go)
	{
		// Clicks do nothing outside the IsEliminateItem state; otherwise the connection test's
		// result arrives in CheckOnline.
		if (GameControl.instance.m_State != GameControl.GameState.IsEliminateItem)
			return;

		GameServer.Internetconnection(CheckOnline);
	}
	
	void CheckOnline(string err, string message)
	{
		// If the eliminate panel (the parent of its close button) was closed while the connection
		// check ran, the reply is dropped and nothing is spent.
		if(!GameControl.instance.m_EliminateCloseBtn.transform.parent.gameObject.activeInHierarchy)
			return;
		
		//無法連線
		if(err != null)	
		{
			TextEffect.Notice(TextLocalization.Language.text("confirmResumeGame"));
		}	else
		{	
			// Asks the server to spend the current gem cost; gems are charged locally only after
			// CheckServer sees success.
			GameServer.statsQuery(new StatsQuery(StatsAction.spend, "gem", (int)GameControl.instance.m_CostGem2), CheckServer);
		}
			
	}
	
	void CheckServer(string err, string message)
	{
		if (err != null)
		{
			TextEffect.Notice (TextLocalization.Language.text ("confirmResumeGame"));
		}	else
		{
			MasterAudio.PlaySoundAndForget("EliminateBox");
			
			// After the server accepts, the same amount is charged locally and the next
			// elimination costs more. The localized "item11" string is the multiplier, taken as 1
			// when the lookup returns the key itself; a cost of 10 with "item11" set to "2"
			// becomes 20.
			P7ASave.pay(InGameCurrency.gem, (int)GameControl.instance.m_CostGem2);
			
			int eliminateCost = TextLocalization.Language.text("item11") == "item11" ? 1 : int.Parse(TextLocalization.Language.text("item11"));
			GameControl.instance.m_CostGem2 = (safeInt)((int)GameControl.instance.m_CostGem2 * eliminateCost);
			
			GameControl.instance.m_UIControl.m_EliminateBoxTxt.text = GameControl.instance.m_CostGem2.ToString();
			
			// The box is removed from play at the end of EliminateShow, not here.
			StartCoroutine(EliminateShow());
		}
	}
	
	/// <summary>
	/// Shows the box at full size straight away, unlike Create, which starts at half size and
	/// grows.
	/// </summary>
	public void Build(int _Value, bool _isQues = false)
	{	
		m_Value = _Value;
		
		// A texture value of zero or less means plain numbers: the label is shown, or the question
		// sprite for a hidden box. A positive value hides the label and shows a sprite named by
		// the texture's string form followed by the value, with the value label over it.
		if((int)GameControl.instance.m_PlayTexture<=0)
		{
			m_ValueTxt.SetActive(!_isQues);
			m_QuesSpr.SetActive(_isQues);
			
			m_ChangeSpr.SetActive(false);
			m_ChangeValue.SetActive(false);
		}
		else
		{
			m_ValueTxt.SetActive(false);
			m_QuesSpr.SetActive(_isQues);
			
			m_ChangeSpr.SetActive(!_isQues);
			m_ChangeSpr.spriteName = GameControl.instance.m_PlayTexture.ToString() + m_Value.ToString();
			m_ChangeValue.SetActive(!_isQues);
		}
		
		// Depths 3 to 5 keep the background under the content and the value label on top; Eat
		// drops them all to 2 so an eaten box draws beneath the others.
		transform.GetComponent<UISprite>().depth = 3;
		m_ValueTxt.depth = 4;
		m_QuesSpr.depth = 4;
		m_ChangeSpr.depth = 4;
		m_ChangeValue.depth = 5;
		
		SetSize();
		if(_isQues)
		{
			// Hidden boxes get one fixed background colour instead of a value-based one.
			transform.GetComponent<UISprite>().SetColor(new Color(0.231f, 0.569f, 0.565f));
		}
		else
		{
			// The colour index is round(log2(value)) - 1, capped at 15: 2 maps to 0, 8 to 2, and
			// 65536 or more to 15.
			transform.GetComponent<UISprite>().SetColor(GameControl.instance.m_BoxColor[Mathf.RoundToInt(Mathf.Log(_Value, 2f) - 1) > 15 ? 15 : Mathf.RoundToInt(Mathf.Log(_Value, 2f) - 1)]);
			m_ValueTxt.text = _Value.ToString();
			m_ChangeValue.text = _Value.ToString();
			
		}
		
		// Values of 4 or less use text colour 0; larger ones use colour 1.
		m_ValueTxt.SetColor(GameControl.instance.m_BoxValueColor[_Value <= 4 ? 0 : 1]);
		m_ValueTxt.effectColor = GameControl.instance.m_BoxValueColor[_Value <= 4 ? 0 : 1];
	
		
		// The Lokki texture gets a fixed label colour with a wider white outline; every other mode
		// reuses the value colour with a thin outline.
		if(GameControl.instance.m_PlayTexture == (int)GameControl.TextureState.Lokki)
		{
			m_ChangeValue.SetColor(new Color(0.921f, 0.38f, 0f));
			m_ChangeValue.effectColor = Color.white;
			m_ChangeValue.effectDistance = new Vector2(1.5f, 1.5f);
		}
		else
		{
			m_ChangeValue.SetColor(GameControl.instance.m_BoxValueColor[_Value <= 4 ? 0 : 1]);
			m_ChangeValue.effectColor = GameControl.instance.m_BoxValueColor[_Value <= 4 ? 0 : 1];
			m_ChangeValue.effectDistance = new Vector2(0.5f, 0.5f);
		}

		transform.localScale = new Vector3(1f, 1f, 1f);
		gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Same setup as Build, but the box starts at half scale and Show grows it.
	/// </summary>
	public void Create(int _Value, bool _isQues = false)
	{
		m_Value = _Value;
		if((int)GameControl.instance.m_PlayTexture<=0)
		{
			m_ValueTxt.SetActive(!_isQues);
			m_QuesSpr.SetActive(_isQues);
			
			m_ChangeSpr.SetActive(false);
			m_ChangeValue.SetActive(false);
		}
		else
		{
			m_ValueTxt.SetActive(false);
			m_QuesSpr.SetActive(_isQues);
			
			m_ChangeSpr.SetActive(!_isQues);
			m_ChangeSpr.spriteName = GameControl.instance.m_PlayTexture.ToString() + m_Value.ToString();
			m_ChangeValue.SetActive(!_isQues);
		}
		
		transform.GetComponent<UISprite>().depth = 3;
		m_ValueTxt.depth = 4;
		m_QuesSpr.depth = 4;
		m_ChangeSpr.depth = 4;
		m_ChangeValue.depth = 5;
		
		SetSize();
		if(_isQues)
		{
			transform.GetComponent<UISprite>().SetColor(new Color(0.231f, 0.569f, 0.565f));
		}
		else
		{
			transform.GetComponent<UISprite>().SetColor(GameControl.instance.m_BoxColor[Mathf.RoundToInt(Mathf.Log(_Value, 2f) - 1) > 15 ? 15 : Mathf.RoundToInt(Mathf.Log(_Value, 2f) - 1)]);
			m_ValueTxt.text = _Value.ToString();
			m_ChangeValue.text = _Value.ToString();
			
		}
		
		m_ValueTxt.SetColor(GameControl.instance.m_BoxValueColor[_Value <= 4 ? 0 : 1]);
		m_ValueTxt.effectColor = GameControl.instance.m_BoxValueColor[_Value <= 4 ? 0 : 1];
	
		
		if(GameControl.instance.m_PlayTexture == (int)GameControl.TextureState.Lokki)
		{
			m_ChangeValue.SetColor(new Color(0.921f, 0.38f, 0f));
			m_ChangeValue.effectColor = Color.white;
			m_ChangeValue.effectDistance = new Vector2(1.5f, 1.5f);
		}
		else
		{
			m_ChangeValue.SetColor(GameControl.instance.m_BoxValueColor[_Value <= 4 ? 0 : 1]);
			m_ChangeValue.effectColor = GameControl.instance.m_BoxValueColor[_Value <= 4 ? 0 : 1];
			m_ChangeValue.effectDistance = new Vector2(0.5f, 0.5f);
		}

		transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
		gameObject.SetActive(true);
		StartCoroutine(Show());
	}
	
	/// <summary>
	/// Gives the box a new value with no hidden case, so the question sprite is always turned off;
	/// it starts at 1.2 scale and NewShow shrinks it back to 1.
	/// </summary>
	public void Change(long _Value)
	{
		m_Value = _Value;
		
		if((int)GameControl.instance.m_PlayTexture<=0)
		{
			m_ValueTxt.SetActive(true);
			m_QuesSpr.SetActive(false);
			
			m_ChangeSpr.SetActive(false);
			m_ChangeValue.SetActive(false);
		}
		else
		{
			m_ValueTxt.SetActive(false);
			m_QuesSpr.SetActive(false);
			
			m_ChangeSpr.SetActive(true);
			m_ChangeSpr.spriteName = GameControl.instance.m_PlayTexture.ToString() + m_Value.ToString();
			m_ChangeValue.SetActive(true);
		}
		
		transform.GetComponent<UISprite>().SetColor(GameControl.instance.m_BoxColor[Mathf.RoundToInt(Mathf.Log(_Value, 2f) - 1) > 15 ? 15 : Mathf.RoundToInt(Mathf.Log(_Value, 2f) - 1)]);
		m_ValueTxt.text = _Value.ToString();
		m_ChangeValue.text = _Value.ToString();
		

		m_ValueTxt.SetColor(GameControl.instance.m_BoxValueColor[_Value <= 4 ? 0 : 1]);
		m_ValueTxt.effectColor = GameControl.instance.m_BoxValueColor[_Value <= 4 ? 0 : 1];

		if(GameControl.instance.m_PlayTexture == (int)GameControl.TextureState.Lokki)
		{
			m_ChangeValue.SetColor(new Color(0.921f, 0.38f, 0f));
			m_ChangeValue.effectColor = Color.white;
			m_ChangeValue.effectDistance = new Vector2(1.5f, 1.5f);
		}
		else
		{
			m_ChangeValue.SetColor(GameControl.instance.m_BoxValueColor[_Value <= 4 ? 0 : 1]);
			m_ChangeValue.effectColor = GameControl.instance.m_BoxValueColor[_Value <= 4 ? 0 : 1];
			m_ChangeValue.effectDistance = new Vector2(0.5f, 0.5f);
		}
		
		transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
		StartCoroutine(NewShow());
	}

	/// <summary>
	/// Moves the box halfway toward _EatBoxPos at once, then EatShow carries it the rest of the way
	/// and hides it.
	/// </summary>
	public void Eat(Vector3 _EatBoxPos)
	{
		transform.GetComponent<UISprite>().depth = 2;
		m_ValueTxt.depth = 2;
		m_QuesSpr.depth = 2;
		m_ChangeSpr.depth = 2;
		m_ChangeValue.depth = 2;

		transform.localPosition = Vector3.Lerp(transform.localPosition, _EatBoxPos, 0.5f);
		StartCoroutine(EatShow(_EatBoxPos));
	}
	
	public void Close()
	{
		gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Scale rises by 3 per second of fixed time, clamped at 1, so going from 0.5 to 1 takes about
	/// a sixth of a second.
	/// </summary>
	IEnumerator Show()
	{
		float _scale = 0.5f;
		while(transform.localScale.x < 1f)
		{
			_scale += 3f * Time.fixedDeltaTime;
			transform.localScale = new Vector3(Mathf.Min(1f, _scale), Mathf.Min(1f, _scale), Mathf.Min(1f, _scale));

			yield return new WaitForFixedUpdate();
		}
	}

	/// <summary>
	/// Scale falls by 3 per second of fixed time, floored at 1, so going from 1.2 to 1 takes about
	/// 0.07 seconds.
	/// </summary>
	IEnumerator NewShow()
	{
		float _scale = 1.2f;
		while(transform.localScale.x > 1f)
		{
			_scale -= 3f * Time.fixedDeltaTime;
			transform.localScale = new Vector3(Mathf.Max(_scale, 1f), Mathf.Max(_scale, 1f), Mathf.Max(_scale, 1f));
			
			yield return new WaitForFixedUpdate();
		}
	}
	
	/// <summary>
	/// Each step lerps toward _Pos by a fraction that starts at one frame's deltaTime and grows by
	/// 3 × deltaTime, so the box closes in faster each step. Once the fraction passes 0.6, about
	/// 0.2 seconds, the box is hidden.
	/// </summary>
	IEnumerator EatShow(Vector3 _Pos)
	{
		float _speed = Time.deltaTime;
		while(_speed <= 0.6f)
		{
			transform.localPosition = Vector3.Lerp(transform.localPosition, _Pos, _speed);
			_speed += 3f * Time.deltaTime;
			
			yield return new WaitForFixedUpdate();
		}
		Close();
	}
	
	/// <summary>
	/// Shrinks from 1 to 0 at 3 per second, about a third of a second, then hides the box and asks
	/// GameControl to remove it at m_nowX, m_nowY.
	/// </summary>
	IEnumerator EliminateShow()
	{
		float _scale = 1f;
		while(transform.localScale.x > 0f)
		{
			_scale -= 3f * Time.fixedDeltaTime;
			transform.localScale = new Vector3(Mathf.Max(_scale, 0f), Mathf.Max(_scale, 0f), Mathf.Max(_scale, 0f));
			
			yield return new WaitForFixedUpdate();
		}
		
		Close();
		GameControl.instance.EliminateBox((int)m_nowX, (int)m_nowY);
	}
	
	/// <summary>
	/// m_Size values 0, 1 and 2 give squares of 150, 130 and 110; any other value gives 85.
	/// </summary>
	void SetSize()
	{
		switch(GameControl.instance.m_Size)
		{
		case 0:
			transform.GetComponent<UISprite>().width = 150;
			transform.GetComponent<UISprite>().height = 150;
			break;
		case 1:
			transform.GetComponent<UISprite>().width = 130;
			transform.GetComponent<UISprite>().height = 130;
			break;
		case 2:
			transform.GetComponent<UISprite>().width = 110;
			transform.GetComponent<UISprite>().height = 110;
			break;
		default:
			transform.GetComponent<UISprite>().width = 85;
			transform.GetComponent<UISprite>().height = 85;
			break;
		}
	}
}
