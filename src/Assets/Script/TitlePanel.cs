/*
 * Builds one TitleSprite per key in MjConfig.Instance.titleBack, except TLE00000, on the first
 * enable. Each later enable refreshes every sprite with its title. Init needs at least one title,
 * since the template fills slot 0.
 */
using UnityEngine;
using System.Collections.Generic;

public class TitlePanel : MBehaviour {

	public TitleSprite template;
	private TitleSprite[] spriteList;

	private List<string> titles;
	private bool toInit = true;
	
	void OnEnable(){
		if (toInit) {
			Init ();
			toInit = false;
		}
		int i = 0;
		foreach(string title in titles){
			spriteList[i].Setup(title);
			i++;
		}
	}

	void Init(){
		titles = new List<string> (MjConfig.Instance.titleBack.Keys);
		titles.Remove ("TLE00000");
		int count = titles.Count;

		spriteList = new TitleSprite[ count ];
		spriteList[0] = template;
		for(int i=1; i<count; i++){
			spriteList[i] = GameObject.Instantiate(template);
			spriteList[i].transform.parent = template.transform.parent;
			spriteList[i].transform.localScale = template.transform.localScale;
			// Lays out four columns; e.g. i = 5 gives x = -288 + 192*1 = -96 and y = 200 - 70*1 =
			// 130. Slot 0 stays where the template sits.
			spriteList[i].transform.localPosition = new Vector3(-288+192*(i%4), 200-70*(i/4),0);
		}

	}
	
	void OnDisable(){
		UITooltip.Hide ();
	}

}
