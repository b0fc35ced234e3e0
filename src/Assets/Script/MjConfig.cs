/*
 * Maps title ids to TitleBack names, with several ids sharing one, and exposes the last instance
 * to wake through Instance.
 */
using System.Collections.Generic;
using UnityEngine;

public class MjConfig : MonoBehaviour
{
	public static MjConfig Instance;

	public Dictionary<string, string> titleBack = new Dictionary<string, string>
	{
		{ "TLE00000", "TitleBack0" },
		{ "TLE00001", "TitleBack1" },
		{ "TLE00002", "TitleBack1" },
		{ "TLE00003", "TitleBack2" },
		{ "TLE00004", "TitleBack3" },
	};

	void Awake()
	{
		Instance = this;
	}
}
